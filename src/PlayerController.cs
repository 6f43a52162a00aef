/*
 * Drives one player from the gamepad at position playerIndex in Gamepad.all. Each frame it sets
 * walking and carrying animations and turns toward the stick. It also handles the A button for
 * pick-up or release, and moves a CharacterController when CanMove allows. Carrying, read from the
 * child PickupSystem, halves speed.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class PlayerController : MonoBehaviour
{
    public int playerIndex;
    private Gamepad gamepad;
    private Vector2 move;
    [HideInInspector]
    public bool CanMove;
    [SerializeField]
    private float maxSpeed;
    private float speed;
    private CharacterController controller;
    private Animator anim;
    [HideInInspector]
    public PickupSystem PickupSystem;
    private AudioSource steps;

    // Awake is called when the script instance is being loaded.
    void Awake()
    {
        steps = GetComponent<AudioSource>();
        PickupSystem = GetComponentInChildren<PickupSystem>();
        anim = GetComponentInChildren<Animator>();
        // playerIndex must be below the number of gamepads connected when Awake runs.
        gamepad = Gamepad.all[playerIndex];
        speed = maxSpeed;
    }

    // Start is called before the first frame update
    void Start()
    {
        controller = GetComponent<CharacterController>();
    }

    // Update is called once per frame
    void Update()
    {
        if (PickupSystem.IsCarrying)
        {
            anim.SetBool("IsCarrying", true);
            // Example: a maxSpeed of 6 drops to 3 while a piece is held.
            speed = maxSpeed / 2;
        }
        else
        {
            anim.SetBool("IsCarrying", false);
            speed = maxSpeed;
        }
        
        
        if (gamepad == null)
            return;

        move = gamepad.leftStick.ReadValue();
        Vector3 direction = new Vector3(move.x, 0, move.y);
        if (direction != Vector3.zero)
        {
            Move(direction);
            steps.enabled = true;
        }
        else
        {
            anim.SetBool("IsWalking", false);
            steps.enabled = false;
        }


        // Turning, animation and the A button work even while CanMove is false. Only the
        // displacement below is blocked.
        if (gamepad.aButton.wasPressedThisFrame)
        {
            Action();
        }

        if (!CanMove)
            return;

        // A downward push is added before scaling. At 0.02 s per frame y becomes -4, which is then
        // multiplied by 0.02 and speed like the horizontal part.
        direction.y -= 200.0f * Time.deltaTime;

        controller.Move(direction * Time.deltaTime * speed );
    }

    void Move(Vector3 direction)
    {
        anim.SetBool("IsWalking", true);
        // Atan2 of x over y gives a yaw of 0 degrees for stick up and 90 for stick right.
        transform.eulerAngles = new Vector3(0, Mathf.Atan2(move.x, move.y) * Mathf.Rad2Deg, 0);
    }

    void Action()
    {
        if (!PickupSystem.IsCarrying)
        {
            PickupSystem.TryPick();
            return;
        }

        PickupSystem.Release();
    }

}
