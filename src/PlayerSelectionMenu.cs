/*
 * Tracks which child player slots are ready. When every slot is ready, it runs a timer that fills
 * the loading slider, and once timeNeededToLoadMenu passes, it takes input control away from the
 * slots. Slots report through NotifyOfReady and DismissReadyStatus, and any dismissal stops the
 * timer and clears the slider. MainMenuManager hands control in with SetIsInControll(true).
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerSelectionMenu : MonoBehaviour
{
    [SerializeField] private bool isInControll = false;
    [SerializeField] private MainMenuManager mainMenuManager;
    [SerializeField] private List<SelectablePlayerUI> selectablePlayers;
    [SerializeField] private Slider loadingSlider;
    [SerializeField] private float acumulatedTime;
    [SerializeField] private float timeNeededToLoadMenu;
    [SerializeField] private List<SelectablePlayerUI> playersReady;
    [SerializeField] private bool isReadyToLoad;

    public void SetIsInControll(bool _value)
    {
        isInControll = _value;
    }

    public bool GetIsInControll()
    {
        return isInControll;
    }

    void Awake()
    {
        // Found children are appended to whatever the list already holds, and CheckIfAllReady
        // compares against the list's total count.
        selectablePlayers.AddRange(GetComponentsInChildren<SelectablePlayerUI>());   
    }

    internal void NotifyOfReady(SelectablePlayerUI _selectablePlayerUI)
    {
        // Duplicates are ignored, so the ready count grows only once per slot.
        if (!playersReady.Contains(_selectablePlayerUI))
        {
            playersReady.Add(_selectablePlayerUI);
            CheckIfAllReady();
        }
    }

    private void CheckIfAllReady()
    {
        if(playersReady.Count == selectablePlayers.Count)
        {
            SetPlayersReady(true);
        }
    }

    internal void DismissReadyStatus(SelectablePlayerUI _selectablePlayerUI)
    {
        if (playersReady.Contains(_selectablePlayerUI))
        {
            playersReady.Remove(_selectablePlayerUI);
            SetPlayersReady(false);
        }
    }

    public void SetPlayersReady(bool _isEnabled)
    {
        isReadyToLoad = _isEnabled;
        Debug.LogWarning("Now you are active");
        if (!isReadyToLoad)
        {
            loadingSlider.value = 0;
            acumulatedTime = 0;
        }
    }

    void Update()
    {
        if (isReadyToLoad)
        {
            // Reaching the time removes control but leaves isReadyToLoad true, so the timer starts
            // again from zero on the following frames.
            if(acumulatedTime >= timeNeededToLoadMenu)
            {
                acumulatedTime = 0;
                loadingSlider.value = 0;
                SetIsInControll(false);
            }
            acumulatedTime += Time.deltaTime;
            // Each frame adds acumulatedTime / 100, so the slider's steps grow as time passes
            // instead of tracking elapsed time linearly.
            loadingSlider.value += acumulatedTime / 100;
        }
    }
}
