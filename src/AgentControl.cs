/*
 * Sends this object's NavMeshAgent toward the home transform's position once, at scene start.
 */
using UnityEngine;

public class AgentControl : MonoBehaviour {


	public Transform home;
	UnityEngine.AI.NavMeshAgent agent;

	// Use this for initialization
	void Start () {

		agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
		agent.SetDestination(home.position);

	}

}
