/*
 * Turns the gate about its local z axis 0.5 degrees per physics step: RotatingDown turns it
 * positive, RotatingUp negative, each starting 4.5 seconds late if the opposite swing is flagged.
 * While any mainCar or AiCar is inside this object's trigger, the swing pauses and keeps its
 * angle.
 */
using UnityEngine;

//for main car pass the gate

public class ShipGateMoving : MonoBehaviour
{

	float rotatingAngleSum;

	private int directionFactor = -1; // this is for another direction of movement 
	// Use this for initialization
	void Start()
	{

		rotatingAngleSum = 0f;
	}

	public bool isRotatingDn;
	public bool isRotatingUp;
	void RotateDown()
	{
		isRotatingDn = true;
	}


	public void RotatingDown()
	{

		//while moving the gate, rotating it to 90'
		if (isRotatingUp) 
		{
			Invoke("RotateDown",4.5f);
		} 
		else 
		{
			RotateDown ();
		}
	}

	void RotateUp()
	{
		isRotatingUp = true;
	}

	public void RotatingUp()
	{

		//while moving the gate, rotating it to 0'
		if (isRotatingDn) 
		{
			Invoke("RotateUp",4.5f);
		} else 
		{
			RotateUp ();
		}

	}

	void FixedUpdate()
	{
		if (isRotationAllowed) 
		{
			if (isRotatingDn)
			{
				transform.Rotate (new Vector3 (0f, 0f, 0.5f));
				rotatingAngleSum = rotatingAngleSum + 0.5f;
				// The sum first exceeds 90 after 181 steps, so each swing turns 90.5 degrees
				// before its flag and sum reset.
				if (rotatingAngleSum > 90f)
				{
					isRotatingDn = false;
					rotatingAngleSum = 0f;
				}
			}


			if (isRotatingUp) 
			{
				transform.Rotate (new Vector3 (0f, 0f, -0.5f));
				rotatingAngleSum = rotatingAngleSum + (-0.5f);
				if (rotatingAngleSum < -90f) {
					isRotatingUp = false;
					rotatingAngleSum = 0f;
				}
			}

		}

	}


	bool isRotationAllowed = true;
	int carsInside;
	void AllowRotationOnTime()
	{
		isRotationAllowed = true;
	}
	private void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "mainCar" || other.gameObject.tag == "AiCar") 
		{
			carsInside++;
			isRotationAllowed = false;
		}
	}
	private void OnTriggerExit(Collider other)
	{
		if(other.gameObject.tag =="mainCar" || other.gameObject.tag == "AiCar") 
		{
			carsInside--;
			// Rotation resumes only when the count of cars inside returns to zero.
			isRotationAllowed = carsInside == 0;
		}
	}

}
