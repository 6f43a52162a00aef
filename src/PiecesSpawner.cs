/*
 * Fires pieces from a cannon. While switched ON, every timeBetweenSpawns seconds and only while
 * the PiecesManager is under its cap, it instantiates a piece and gives it a random visual and the
 * manager. It then pushes the piece along the line from the launch origin to the aim point and
 * counts it. In Awake, the manager from the object tagged GameController replaces the serialized
 * one when such an object exists.
 */
using System;
using UnityEngine;
using DG.Tweening;
public enum SpawnerStatus
{
    OFF = 0,
    ON = 1,
}
public class PiecesSpawner : MonoBehaviour
{
    [SerializeField] private PiecesManager piecesManager;
    [SerializeField] private CollectablePiece piecePrefab;
    [SerializeField] private float timeBetweenSpawns = 2;
    [Header("Launch")]
    [SerializeField] private Transform spawnTransform;
    [SerializeField] private Transform oringinOfLaunchTransform;
    [SerializeField] private Transform aimPointTransform;
    private Vector3 launchVector;
    [SerializeField] private float launchPower;
    [SerializeField] private float launchPowerVariation;
    [SerializeField] private SpawnerStatus currentSpawnerStatus;
    private float timeCounter;
    private ParticleSystem cannonFX;

    public void SetSpawnerStatus(SpawnerStatus _targetStatus)
    {
        currentSpawnerStatus = _targetStatus;
    }

    public SpawnerStatus GetSpawnerStatus()
    {
        return currentSpawnerStatus;
    }




    private void Awake()
    {
        cannonFX = GetComponentInChildren<ParticleSystem>();
        if (GameObject.FindGameObjectWithTag("GameController"))
        {
            piecesManager = GameObject.FindGameObjectWithTag("GameController").GetComponent<PiecesManager>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (currentSpawnerStatus == SpawnerStatus.ON)
        {
            // The counter keeps growing while the cap is reached, so a spawn happens on the first
            // frame a slot frees up; the counter resets only after a spawn.
            if(timeCounter >= timeBetweenSpawns && piecesManager.CheckIfSpawnable())
            {
                SpawnPiece();
                timeCounter = 0;
            }
            timeCounter += Time.deltaTime;
        }
    }

    public void SpawnPiece()
    {
        cannonFX.Play();
        transform.DOShakeScale(0.3f, 0.5f, 2, 90, true);
        CollectablePiece tempPiece = Instantiate<CollectablePiece>(piecePrefab, spawnTransform.position, Quaternion.identity);
        // The integer overload excludes the max, giving 0, 1 or 2, one value for each
        // PieceIdentifier.
        int selectedPiece = UnityEngine.Random.Range(0, 3);
        tempPiece.SpawnVisualPiece(selectedPiece, piecesManager);
        LaunchPiece(tempPiece);
        piecesManager.IncreaseSpawnedPieces();
    }

    private void ComputeLaunchVector()
    {
        // The vector is normalized, so the distance between the two transforms does not change the
        // launch strength.
        launchVector = Vector3.Normalize(aimPointTransform.position - oringinOfLaunchTransform.position);
    }

    public void LaunchPiece(CollectablePiece _piece)
    {
        Rigidbody tempPrefabRigidbody = _piece.GetComponent<Rigidbody>();
        ComputeLaunchVector();
        // The sign is +1 or -1 with equal chance and sets the low end of the extra power. For
        // example, a launchPowerVariation of 10 draws from 5..10 or from -5..10, and the result is
        // added to launchPower.
        int tempVariationVarianceDirection = UnityEngine.Random.Range(0, 2) == 0 ? 1 : -1;
        float tempVariationPower = UnityEngine.Random.Range(launchPowerVariation * 0.5f * tempVariationVarianceDirection, launchPowerVariation);
        tempPrefabRigidbody.AddForce(launchVector * (launchPower + tempVariationPower));
    }

    private void OnDrawGizmos()
    {

        if (spawnTransform)
        {
            Gizmos.color = Color.green;
            Gizmos.DrawWireSphere(spawnTransform.position, 0.5f);
            Gizmos.color = Color.white;
        }

        if(aimPointTransform && oringinOfLaunchTransform)
        {
            Gizmos.color = Color.magenta;
            Gizmos.DrawLine(oringinOfLaunchTransform.position, aimPointTransform.position);
            Gizmos.color = Color.white;
        }
    }
}
