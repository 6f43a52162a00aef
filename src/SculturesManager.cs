/*
 * Holds three prefab stage lists. On Start and whenever a finished statue asks, it hands a
 * randomly chosen list to the Sculture on the same object and restarts that statue from stage 0.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SculturesManager : MonoBehaviour
{

    public List<GameObject> David;
    public List<GameObject> Venus;
    public List<GameObject> Libertad;

    private List<List<GameObject>> SculpurePieces = new List<List<GameObject>>(); // List with all available sculpureparts
    private Sculture sculture;
    private void Start()
    {
        SculpurePieces.Add(David); // add to the list
        SculpurePieces.Add(Venus);
        SculpurePieces.Add(Libertad);
        // Start runs after Awake on the same object, so Sculture has already found its Score
        // before initialSetup uses it.
        sculture = GetComponent<Sculture>();
        CreateSculture();
    }

    public void CreateSculture()
    {
        // random index
        sculture.buildFases = SculpurePieces.ElementAt(UnityEngine.Random.Range(0, SculpurePieces.Count));
        // The choice does not exclude the previous list, so the same statue can come up again.
        sculture.initialSetup();
    }
    
}
