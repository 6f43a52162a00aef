/*
 * Toggles a pause panel when any connected gamepad presses Start, slowing time rather than
 * stopping it.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class GamePauser : MonoBehaviour
{
    [SerializeField]
    private GameObject pausePanel;
    /// <summary>
    /// Restored on unpause, so a raised scale such as 1.5 survives a pause.
    /// </summary>
    private float timeScaleBeforePause = 1;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        foreach (var item in Gamepad.all)
        {
            if (item.startButton.wasPressedThisFrame)
            {
                EnableOrDisable();
            }
        }
    }

    private void EnableOrDisable()
    {
        if (!pausePanel.activeInHierarchy)
        {
            pausePanel.SetActive(true);
            timeScaleBeforePause = Time.timeScale;
            // Near zero rather than zero, so scaled time still creeps forward.
            Time.timeScale = 0.015f;
            return;
        }

        pausePanel.SetActive(false);
        Time.timeScale = timeScaleBeforePause;
    }
}
