using UnityEngine;

/// <summary>
/// A route: its children, in order, are the points, and GetWayPoint gives child i's world position.
/// </summary>
public class WayPointSystem : MonoBehaviour {

    public Vector3 GetWayPoint(int wayPointIndex)
    {
        return transform.GetChild(wayPointIndex).position;
    }
}
