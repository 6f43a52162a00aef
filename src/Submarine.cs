using System.Collections.Generic;
using UnityEngine;

public class Submarine : MonoBehaviour
{
    [SerializeField] private List<Transform> waypoints;
    private int targetedWaypoint;
    [SerializeField] private float speed;
    private Vector3 vectorToTarget;
    private Vector3 direction;
    private Vector3 newPos;
    private float distanceToTarget;
    void Awake()
    {
        vectorToTarget = new Vector3();
    }
    void Update()
    {
        // Within a step of its waypoint, seen from above, the submarine heads for the next one,
        // and after the last for the first again.
        vectorToTarget = waypoints[targetedWaypoint].position - transform.position;
        vectorToTarget.y = 0;
        distanceToTarget = vectorToTarget.magnitude;
        if (distanceToTarget <= speed * Time.deltaTime)
            targetedWaypoint = (targetedWaypoint + 1) % waypoints.Count;
        direction = Vector3.Normalize(vectorToTarget);
        // Only x and z move; the submarine keeps its height.
        newPos.y = transform.position.y;
        newPos.x = transform.position.x + direction.x * speed * Time.deltaTime;
        newPos.z = transform.position.z + direction.z * speed * Time.deltaTime;
        transform.position = newPos;
    }
}
