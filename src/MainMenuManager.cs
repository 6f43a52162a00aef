/*
 * Steps through an ordered list of menu canvas groups and cross-fades the old group out and the
 * new group in. After the last group, it runs a timed loading bar and then loads the game scene by
 * build index. Space advances from any menu, while the first gamepad's A advances and B quits only
 * on the intro. Entering the player selection menu hands input control to that canvas's
 * PlayerSelectionMenu. When the last group finishes fading in, the fade coroutine advances once
 * more, which starts loading.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public enum CurrentActiveMenu
{
    INTRO = 0,
    INSTRUCTIONS = 1,
    PLAYER_SELECTION_MENU = 2,
}
public class MainMenuManager : MonoBehaviour
{
    public CurrentActiveMenu currentMenu;
    [SerializeField] private List<CanvasGroup> orderedCanvasGroups;
    [SerializeField] private CanvasGroup currentActiveCanvas;
    private CanvasGroup previousActiveCanvas;
    [SerializeField] private int gameSceneIndex;
    [SerializeField] private bool isLoading;
    public float currentElapsedTime;
    public float timeForLoadingMainLevel = 5f;
    [Header("Config")]
    public float secondsBetweenFadeIterations = 0.01f;
    public Slider tutorialSlider;
    public const int playerId = 0;
    public Gamepad mainPlayer;
    void Awake()
    {
        // Only the gamepad at index playerId (0) drives this menu; with no pad connected,
        // mainPlayer stays null and only the keyboard works.
        if(Gamepad.all.Count != 0)
        {
            mainPlayer = Gamepad.all[playerId];
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Space))
        {
            SetMenuByDeltaAddition(1);
        }

        if(currentMenu == CurrentActiveMenu.INTRO && mainPlayer != null)
        {
            if (mainPlayer.aButton.wasPressedThisFrame)
            {
                SetMenuByDeltaAddition(1);
            }
            if (mainPlayer.bButton.wasPressedThisFrame)
            {
                QuitGame();
            }
        }
    }

    public void SetMenuByDeltaAddition(int _delta)
    {
        // The old index is captured before currentMenu changes so that the right canvas fades out.
        int previousMenuIndex = (int)currentMenu;
        int targetMenuIndex = (int)currentMenu + _delta;
        // With three groups, a delta of 1 from INTRO (0) gives 1 and switches menus. From
        // PLAYER_SELECTION_MENU (2), it gives 3, which equals Count and starts loading. A target
        // of 0 fails the strict > 0 test and is logged as an error.
        if (targetMenuIndex > 0 && targetMenuIndex < orderedCanvasGroups.Count)
        {
            currentMenu = (CurrentActiveMenu)targetMenuIndex;
            currentActiveCanvas = orderedCanvasGroups[(int)currentMenu];
            previousActiveCanvas = orderedCanvasGroups[previousMenuIndex];
            // Both fades run at the same time as separate coroutines.
            StartCoroutine(FadeOutMenu(previousActiveCanvas));
            StartCoroutine(FadeInMenu(currentActiveCanvas));
            if(currentMenu == CurrentActiveMenu.PLAYER_SELECTION_MENU)
            {
                currentActiveCanvas.gameObject.GetComponent<PlayerSelectionMenu>().SetIsInControll(true);
            }
        } 
        else if(targetMenuIndex == orderedCanvasGroups.Count)
        {
            // isLoading keeps repeated advances from starting a second loading coroutine; it stays
            // true until the scene changes.
            if (!isLoading)
            {
                StartCoroutine(LoadGameLevelCorrutine(gameSceneIndex));
            }
        }
        else
        {
            Debug.LogError("Value " + targetMenuIndex + " outside of the values in use");
        }
    }

    IEnumerator FadeOutMenu(CanvasGroup _selectedCanvasGroup)
    {
        var newAlpha = _selectedCanvasGroup.alpha;
        _selectedCanvasGroup.interactable = false;
        while (newAlpha > 0)
        {
            // Alpha moves in steps of 0.1 with a wait between steps, so a full fade takes about
            // ten steps of secondsBetweenFadeIterations each.
            newAlpha -= 0.1f;
            _selectedCanvasGroup.alpha = newAlpha;
            yield return new WaitForSeconds(secondsBetweenFadeIterations);
        }
        yield return null;
    }
    IEnumerator FadeInMenu(CanvasGroup _selectedCanvasGroup)
    {
        var newAlpha = _selectedCanvasGroup.alpha;
        while (newAlpha < 1)
        {
            newAlpha += 0.1f;
            _selectedCanvasGroup.alpha = newAlpha;
            yield return new WaitForSeconds(secondsBetweenFadeIterations);
        }
        _selectedCanvasGroup.interactable = true;
        // Reaching the last group triggers one more advance; that target equals Count, so loading
        // starts without further input.
        if(_selectedCanvasGroup == orderedCanvasGroups[orderedCanvasGroups.Count - 1])
        {
            SetMenuByDeltaAddition(1);
        }

        yield return null;
    }

    IEnumerator LoadGameLevelCorrutine(int _levelToLoad)
    {
        isLoading = true;
        // The slider gets the raw elapsed seconds, so it fills exactly only if its maximum equals
        // timeForLoadingMainLevel (5 by default).
        while(currentElapsedTime < timeForLoadingMainLevel)
        {
            currentElapsedTime += Time.deltaTime;
            tutorialSlider.value = currentElapsedTime;
           yield return  null;
        }
        currentElapsedTime = 0;
        LoadSceneByIndex(_levelToLoad);
    }

    private void LoadSceneByIndex(int _index)
    {
        Debug.LogWarning("Loading loading scene " + _index);
        SceneManager.LoadScene(_index);
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
