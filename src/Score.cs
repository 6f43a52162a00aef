/*
 * Holds one player's score, matched to players by PlayerIndex, and animates its label on every
 * change.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class Score : MonoBehaviour
{
    public int PlayerIndex;
    public TextMeshProUGUI Text;
    [HideInInspector]
    public int ScoreQuantity;

    private void Awake()
    {
        // This replaces any inspector value with the first child label.
        Text = GetComponentInChildren<TextMeshProUGUI>();
    }
    public void UpdateScore(int value)
    {
        ScoreQuantity += value;
        Text.text = ScoreQuantity.ToString();
        Text.transform.DOPunchScale(new Vector3(1.1f, 1.1f, 1.1f), .1f, 10, 1.0f);
    }
}
