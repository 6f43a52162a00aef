/*
 * Spins the object about its up axis at rotationSpeed degrees per second, scaled by a direction of
 * -1, 0 or 1. Other code can flip, pause or resume the spin.
 */
using UnityEngine;

public class SpawnersPivot : MonoBehaviour
{
    private Animation animationController;
    [SerializeField] private float rotationSpeed;
    [SerializeField, Range(-1,1)] private int rotationDirection;
    private int previousRotationDirection;

    public void FlipDirection()
    {
        rotationDirection *= -1;
    }

    public void PauseRotation()
    {
        // Pause saves the current direction; pausing twice saves 0, so a later Resume would stay
        // stopped.
        previousRotationDirection = rotationDirection;
        rotationDirection = 0;
    }

    public void ResumeRotation()
    {
        rotationDirection = previousRotationDirection;
    }

    private void OnValidate()
    {
        // The inspector range already limits the value to -1..1, so in practice only 0 raises this
        // error.
        if(rotationDirection == 0 || rotationDirection > 1 || rotationDirection < -1)
        {
            Debug.LogError("Rotation direction should be a number different to 0");
        }
    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(Vector3.up, rotationSpeed * rotationDirection * Time.deltaTime);
    }

}
