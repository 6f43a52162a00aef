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
        // targetedWaypoint is never changed here, so the submarine heads toward the first waypoint
        // only.
        vectorToTarget = waypoints[targetedWaypoint].position - transform.position;
        direction = Vector3.Normalize(vectorToTarget);
        // Only x and z move; newPos.y stays at its default 0, so the submarine is pinned to height
        // 0.
        newPos.x = transform.position.x + direction.x * speed * Time.deltaTime;
        newPos.z = transform.position.z + direction.z * speed * Time.deltaTime;
        transform.position = newPos;
    }
}
