/*
 * Shows one player's slot in the selection menu. The debug key, or the gamepad whose index equals
 * playerId, toggles readiness, but only while the parent PlayerSelectionMenu has control. A toggle
 * dims or brightens the button and avatar images, shows or hides the name, and reports to the menu
 * so it can count ready slots.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class SelectablePlayerUI : MonoBehaviour
{
    [SerializeField] private PlayerSelectionMenu playerSelectionMenu;
    public Image playerAvatarImage;
    public Image buttonImage;
    public CanvasGroup playerNameCanvasGroup;
    private bool isPlayerReady;
    public KeyCode debugKey;
    public float activeAlphaValue = 1;
    public float innactiveAlphaValue = 0.5f;
    public Gamepad gamepad;
    public int playerId;
    void Awake()
    {
        playerSelectionMenu = GetComponentInParent<PlayerSelectionMenu>();
        if (Gamepad.all.Count > playerId)
        {
            // playerId selects the gamepad; a slot with no pad of its own is left without one.
            gamepad = Gamepad.all[playerId];
        }
    }

    void Update()
    {
        // Both inputs toggle, so pressing the key and the pad button in the same frame cancels
        // out.
        if (Input.GetKeyUp(debugKey) && playerSelectionMenu.GetIsInControll())
        {
            SetPlayerReady(!isPlayerReady);
        }

        if(playerSelectionMenu.GetIsInControll() && gamepad != null)
        {
            if (gamepad.aButton.wasPressedThisFrame)
            {
                SetPlayerReady(!isPlayerReady);
            }
        }
    }

    public void SetPlayerReady(bool _newStatus)
    {
        isPlayerReady = _newStatus;
        if (isPlayerReady)
        {
            // When ready, the button fades to innactiveAlphaValue (0.5 by default) and the avatar
            // shows at full alpha; not ready reverses this.
            SetImageAlpha(buttonImage, innactiveAlphaValue);
            SetImageAlpha(playerAvatarImage, activeAlphaValue);
            playerNameCanvasGroup.alpha = 1;
            playerSelectionMenu.NotifyOfReady(this);
        }
        else
        {
            SetImageAlpha(buttonImage, activeAlphaValue);
            SetImageAlpha(playerAvatarImage, innactiveAlphaValue);
            playerNameCanvasGroup.alpha = 0;
            playerSelectionMenu.DismissReadyStatus(this);
        }
    }

    private void SetImageAlpha(Image _targetedImage, float _newAlphaValue)
    {
        // Color is a struct, so it is copied, changed and assigned back for the change to take
        // effect.
        var tempColor = _targetedImage.color;
        tempColor.a = _newAlphaValue;
        _targetedImage.color = tempColor;
    }
}
