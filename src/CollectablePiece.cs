/*
 * Defines a launched piece that a player can pick up and drop. While no one holds it, a lifetime
 * counter runs; when the counter reaches aliveTime, the piece plays a detached particle effect,
 * tells its PiecesManager that one piece fewer exists and destroys itself. A spawner calls
 * SpawnVisualPiece right after instantiating the piece; that call sets the manager used on
 * destruction and picks the child visual by index. Collect attaches the piece to the player's
 * pickup point and freezes its physics, and Release undoes this.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Values must match the order of CollectablePiece.visualPiece.
/// </summary>
public enum PieceIdentifier
{
    HEAD = 0,
    TORSO = 1,
    LEGS = 2,
}
public class CollectablePiece : MonoBehaviour
{
    [SerializeField] private PiecesManager piecesManager;
    [SerializeField] private List<GameObject> visualPiece;
    [SerializeField] private int selectedIndex;
    [HideInInspector] public PieceIdentifier PieceIdentifier;
    private bool isHeld;
    public float aliveTime = 10;
    [SerializeField] private float currentTime;
    [HideInInspector] public PlayerController Owner;
    private ParticleSystem destroyFx;
    void Awake()
    {
        destroyFx = GetComponentInChildren<ParticleSystem>();
    }

    public bool GetIsHeld()
    {
        return isHeld;
    }

    public void SetHeldStatus(bool _isHeld)
    {
        isHeld = _isHeld;
        if (isHeld)
        {
            // Clearing the counter on pickup gives the piece a full aliveTime again once it is
            // released.
            currentTime = 0;
        }
    }

    private void Update()
    {
        if (!isHeld)
        {
            // The check runs before the counter is increased, so destruction happens on the first
            // frame after the counter reaches aliveTime; the return stops further counting on an
            // object already queued for destruction.
            if(currentTime >= aliveTime)
            {
                DestroyPiece();
                return;
            }
            currentTime += Time.deltaTime;
        }
    }

    public void SpawnVisualPiece(int _index, PiecesManager _piecesManager)
    {
        piecesManager = _piecesManager;
        selectedIndex = _index;
        // The enum is a cast of the same index used for visualPiece, so an index of 1 yields TORSO
        // and the second visual.
        PieceIdentifier = (PieceIdentifier)_index;
        Debug.Log("Spawning piece at index " + _index + " " + PieceIdentifier);
        // The visual is parented to this object, so it moves and is destroyed with the piece.
        Instantiate(visualPiece[selectedIndex], this.transform.position, Quaternion.identity, transform);
    }

    public void Collect(PlayerController player)
    {
        Owner = player;
        this.transform.SetParent(player.PickupSystem.transform);
        // As a kinematic trigger, the held piece neither collides nor gets pushed by physics while
        // it follows the pickup transform at zero local offset.
        this.GetComponent<Collider>().isTrigger = true;
        this.GetComponent<Rigidbody>().isKinematic = true;
        this.transform.localPosition = Vector3.zero;
        this.transform.rotation = player.PickupSystem.transform.rotation;
        SetHeldStatus(true);
    }

    public void Release()
    {
        Owner = null;
        this.transform.parent = null;
        this.GetComponent<Collider>().isTrigger = false;
        this.GetComponent<Rigidbody>().isKinematic = false;
        SetHeldStatus(false);
    }

    internal void DestroyPiece()
    {
        // piecesManager must already be set, either through SpawnVisualPiece or in the inspector.
        piecesManager.DecreaseSpawnedPieces();
        // Unparenting the effect lets it keep playing after Destroy removes this object; the
        // identity rotation drops the orientation it carried from the piece.
        destroyFx.transform.parent = null;
        destroyFx.transform.rotation = Quaternion.identity;
        destroyFx.Play();
        Destroy(this.gameObject);
    }
}
