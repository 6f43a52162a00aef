/*
 * When enabled, destroys any object tagged Piece that enters its trigger unless a player holds it;
 * DestroyPiece also lowers the manager's count.
 */
using UnityEngine;

public class PiecesRemover : MonoBehaviour
{
    private CollectablePiece detectedPiece;
    [SerializeField] private bool isEnabled = false;

    private void OnTriggerEnter(Collider other)
    {
        if(isEnabled && other.CompareTag("Piece"))
        {
            // Every object tagged Piece needs a CollectablePiece component, because its held state
            // is read right away.
            detectedPiece = other.GetComponent<CollectablePiece>();
            if (!detectedPiece.GetIsHeld())
            {
                detectedPiece.DestroyPiece();
            }
        }
    }
}
