/*
 * Handles one player's carrying. A trigger volume remembers a tagged piece in reach, and TryPick
 * and Release pick it up or drop it. Touching the player's own sculpture while carrying the
 * requested piece delivers it. Piece stays set while carrying so release and delivery can still
 * reach it.
 */
using UnityEngine;

public class PickupSystem : MonoBehaviour
{
    [HideInInspector]
    public bool IsCarrying;
    [HideInInspector]
    public CollectablePiece Piece;
    private PlayerController owner;
    [SerializeField]
    private AudioClip quack;
    private AudioRandomizer audioRandomizer;

    private void Awake()
    {
        audioRandomizer = GetComponent<AudioRandomizer>();
        owner = GetComponentInParent<PlayerController>();
    }
    public void TryPick()
    {
        if (Piece == null)
            return;

        // Taking a piece another player holds makes that player drop it first.
        if (Piece.Owner != null)
        {
            Piece.Owner.PickupSystem.Release();
        }

        audioRandomizer.Play(quack);
        Piece.Collect(owner);
        IsCarrying = true;
    }

    public void Release()
    {
        if (Piece == null)
            return;
        audioRandomizer.Play(quack);
        IsCarrying = false;
        Piece.Release();
        Piece = null;
    }

    private void OnTriggerStay(Collider other)
    {
        // This only fills an empty slot, so the first piece touched stays selected while several
        // overlap.
        if (other.CompareTag("Piece") && !IsCarrying && Piece == null)
        {
            Piece = other.GetComponent<CollectablePiece>();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Piece") && !IsCarrying)
        {
            Piece = null;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Sculture"))
        if (IsCarrying)
        {
            Sculture s = other.GetComponent<Sculture>();
            if (s.Owner == owner)
                if ((int)Piece.PieceIdentifier == s.PieceVisualSprite.PieceRequested)
                {
                    s.IncreaseBuildStatus(1);
                    Piece.DestroyPiece();
                    IsCarrying = false;
                }
        }
    }
}
