/*
 * Shows which piece a sculpture wants as a sprite, and keeps its parent turned toward the main
 * camera.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PieceRequest : MonoBehaviour
{
    public List<Sprite> Pieces;
    [HideInInspector]
    public int PieceRequested;
    private Image image;
    private Transform camera;

    private void Awake()
    {
        camera = Camera.main.transform;
        image = GetComponent<Image>();
    }

    private void Update()
    {
        transform.parent.LookAt(camera);
    }

    /// <summary>
    /// index selects from Pieces and must lie within its bounds. PickupSystem checks deliveries
    /// against it.
    /// </summary>
    public void ShowPiece(int index)
    {
        PieceRequested = index;
        image.sprite = Pieces[PieceRequested];
    }
}
