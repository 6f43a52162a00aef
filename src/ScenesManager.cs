/*
 * Keeps the first instance alive across scene loads and destroys any later copy, using a static
 * flag shared by all instances.
 */
using UnityEngine;

public class ScenesManager : MonoBehaviour
{
    static bool isSet;
    private void Awake()
    {
        if (!isSet)
        {
            DontDestroyOnLoad(this.gameObject);
            isSet = true;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
