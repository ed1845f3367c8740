using System;
using UnityEngine;

/// <summary>
/// The one place that reads the player's input: the move stick walks the player and turns the
/// gun, the fire button shoots, and the activate button works the interactable whose zone the
/// player stands in.
/// </summary>
public class InputControl : MonoBehaviour
{
    public static InputControl instance;

    // Web aims by the input only; the other types let the gun auto-aim (HandGun).
    public ControlType controlType;

    public event Action OnActivateClick;

    // Axis and button names as the input settings (and GamePadTester) name them.
    private const string HORIZONTAL_AXIS = "Horizontal";
    private const string VERTICAL_AXIS = "Vertical";
    private const string FIRE_BUTTON = "A";
    private const string ACTIVATE_BUTTON = "X";
    private const KeyCode FIRE_KEY = KeyCode.Space;
    private const KeyCode ACTIVATE_KEY = KeyCode.E;

    private bool isInActivatingZone;
    private ActivatedItemTrigger activatingTrigger;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Leaving a zone clears it only if it is the zone last entered, so overlapping zones don't
    /// cancel each other.
    /// </summary>
    public void SetActivatingZone(bool isInZone, ActivatedItemTrigger trigger)
    {
        if (isInZone)
        {
            isInActivatingZone = true;
            activatingTrigger = trigger;
        }
        else if (activatingTrigger == trigger)
        {
            isInActivatingZone = false;
            activatingTrigger = null;
        }
    }

    /// <summary>
    /// Movement goes with the physics step, so it stops while time is frozen.
    /// </summary>
    void FixedUpdate()
    {
        if (Control.instance == null) return;

        float horizontal = Input.GetAxis(HORIZONTAL_AXIS);
        float vertical = Input.GetAxis(VERTICAL_AXIS);

        Control.instance.InputControl(horizontal, vertical);

        if (Control.instance.gun != null)
        {
            Control.instance.gun.InputControlGun(horizontal, vertical);
        }
    }

    /// <summary>
    /// Button presses are read once a frame; a paused game (popups open) takes none.
    /// </summary>
    void Update()
    {
        if (PauseManager.IsPaused) return;

        if (IsActivatePressed() && isInActivatingZone && OnActivateClick != null)
        {
            OnActivateClick();
        }

        if (IsFirePressed() && DoubleBarrel.instance != null && DoubleBarrel.instance.gameObject.activeInHierarchy)
        {
            DoubleBarrel.instance.Shot();
        }
    }

    private bool IsFirePressed()
    {
        return Input.GetButtonDown(FIRE_BUTTON) || Input.GetKeyDown(FIRE_KEY);
    }

    private bool IsActivatePressed()
    {
        return Input.GetButtonDown(ACTIVATE_BUTTON) || Input.GetKeyDown(ACTIVATE_KEY);
    }
}
