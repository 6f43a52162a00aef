/*
 * Counts the pieces currently in the scene against a cap: spawners ask CheckIfSpawnable, then
 * increase the count, and each piece decreases it when destroyed.
 */
using UnityEngine;

public class PiecesManager : MonoBehaviour
{
    [SerializeField, Range(1,100)] private int maxPiecesInScene;
    [SerializeField] private int spawnedPieces = 0;



    public bool CheckIfSpawnable()
    {
        if(spawnedPieces < maxPiecesInScene)
        {
            return true;
        }
        return false;
    }

    public void IncreaseSpawnedPieces(int _delta = 1)
    {
        spawnedPieces += _delta;
    }
    public void DecreaseSpawnedPieces(int _delta = 1)
    {
        spawnedPieces -= _delta;
    }
}
