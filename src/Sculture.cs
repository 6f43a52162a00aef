/*
 * Builds a statue in stages for one player. Each stage is a prefab from buildFases that replaces
 * the previous one under this object, and each delivered piece advances one stage, adding score
 * and playing a sound. The final stage awards a bonus and, a second later, asks the
 * SculturesManager on the same object for a new statue. Awake finds the player and Score whose
 * PlayerIndex matches this one's. initialSetup must run before stages advance, because it sets
 * totalFases. Every stage change also shows a random next piece request.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using Random = UnityEngine.Random;

public class Sculture : MonoBehaviour
{
    public List<GameObject> buildFases;
    [SerializeField] private Transform statueVisualSpawnOrigin;
    [SerializeField] private GameObject currentVisualStatue;
    [SerializeField] private int buildFase;
    [SerializeField] private int totalFases;
    [SerializeField] private bool isCompleted = false;
    [SerializeField] public int PlayerIndex = 0;
    [HideInInspector] public PlayerController Owner;
    [HideInInspector] public PieceRequest PieceVisualSprite;
    [Header("Sounds")]
    [SerializeField] private AudioClip deliver;
    [SerializeField] private AudioClip completed;
    private AudioRandomizer randomAudio;

    private Score myScore;

    private void Awake()
    {
        randomAudio = GetComponentInChildren<AudioRandomizer>();
        // FirstOrDefault leaves Owner null when no player has this index, whereas a Score with
        // this PlayerIndex must exist, because its text is set right away.
        Owner = FindObjectsOfType<PlayerController>().FirstOrDefault(x => x.playerIndex == PlayerIndex);
        PieceVisualSprite = GetComponentInChildren<PieceRequest>();
        myScore = FindObjectsOfType<Score>().ToList().FirstOrDefault(x => x.PlayerIndex == PlayerIndex);
        myScore.Text.text = "0";
    }

    public void initialSetup(int _startingStatus = 0)
    {
        isCompleted = false;
        totalFases = buildFases.Count;
        SetBuildStatus(_startingStatus);
    }

    private void OnValidate()
    {

        if (buildFases != null)
        {
            // OnValidate runs in the editor and stores Count - 1; initialSetup later replaces this
            // value with Count.
            totalFases = buildFases.Count - 1;
        }
    }

    public void RequestNextPiece(int index)
    {
        PieceVisualSprite.ShowPiece(index);
    }

    public void IncreaseBuildStatus(int _delta = 1)
    {
        if (!isCompleted)
        {
            // The _delta argument is ignored; each call advances exactly one stage.
            buildFase++;
            SetBuildStatus(buildFase);
        }
        else
        {
            Debug.LogWarning("Unable to perform next stage of the statue due to being completed" + this.gameObject.name);
        }
    }

    private void SetBuildStatus(int _statusId)
    {
        transform.DOShakeScale(0.2f, 0.2f, 2, 90, true);
        if (currentVisualStatue != null)
        {
           Destroy(currentVisualStatue);
        }
        currentVisualStatue = Instantiate(buildFases[_statusId], this.transform.position, Quaternion.identity, this.transform);
        buildFase = _statusId;

        // With four stages, totalFases is 4 and completion fires at stage 3, the last index. Stage
        // 0 from initialSetup gives neither score nor sound.
        if(buildFase >= (totalFases -1))
        {
            SetAsCompleted();
        }
        else if(buildFase > 0)
        {
            myScore.UpdateScore(100);
            randomAudio.Play(deliver);
        }
        // Range(0, 3) yields 0 to 2, one value for each piece type.
        RequestNextPiece(Random.Range(0,3));
    }

    private void SetAsCompleted()
    {
        isCompleted = true;
        myScore.UpdateScore(500);
        randomAudio.Play(completed);
        // Invoke finds the method by its name string after a one-second delay.
        Invoke("AskForNewSculture", 1);
    }

    private void AskForNewSculture()
    {
        GetComponent<SculturesManager>().CreateSculture();
    }
}
