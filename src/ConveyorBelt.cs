/*
 * Holds an ordered list of waypoint transforms and, in the editor, draws each one as a small red
 * sphere.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConveyorBelt : MonoBehaviour
{
    [SerializeField] private List<Transform> waypoints;

    private void OnDrawGizmos()
    {
        foreach (Transform waypoint in waypoints)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawSphere(waypoint.position, 0.25f);
            Gizmos.color = Color.white;
        }
    }
}
