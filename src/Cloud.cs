/*
 * Moves the object every frame along a set direction at a set speed and wraps it between two
 * margin transforms on the x axis, so it scrolls endlessly; in the editor its velocity is drawn as
 * a ray.
 */
using UnityEngine;

public class Cloud : MonoBehaviour
{
    [SerializeField] private Transform leftMargin;
    [SerializeField] private Transform rightMargin;
    [SerializeField] private float speed;
    [SerializeField] private Vector3 direction;

    private Vector3 newPos;
    void Update()
    {
        newPos = new Vector3(transform.position.x + direction.x * speed * Time.deltaTime, transform.position.y + direction.y * speed * Time.deltaTime, transform.position.z + direction.z * speed * Time.deltaTime);
        transform.position = newPos;
        // Crossing a margin moves the object to the other margin's full position, so its y and z
        // also snap to that margin.
        if (transform.position.x < leftMargin.position.x)
        {
            transform.position = rightMargin.position;
        }
        else if (transform.position.x > rightMargin.position.x)
        {
            transform.position = leftMargin.position;
        }
    }



    private void OnDrawGizmos()
    {
        Gizmos.DrawRay(transform.position, direction * speed);
    }
}
