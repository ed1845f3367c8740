/*
 * Instantiates every screen prefab under this object in Awake. Then in Start it opens the screen
 * at index screenToOpenByDefault and calls doneOut on the rest; the default of -1 matches no
 * index, so every screen is hidden.
 */
using UnityEngine;

public class ScreenCtrl : MonoBehaviour
{
    public UiScreen[] screensInsts;

    protected UiScreen[] screens;

    public int screenToOpenByDefault = -1;

    protected virtual void Awake()
    {
        Initialize();
    }
    private void Initialize()
    {
        screens = new UiScreen[screensInsts.Length];
        for (int i = 0; i < screensInsts.Length; i++)
        {
            // Copies are placed at the world origin with no rotation and parented here. screens
            // holds these copies, not the prefabs.
            screens[i] = Instantiate(screensInsts[i], Vector3.zero, Quaternion.identity, transform);
        }
    }

    protected virtual void Start()
    {
        SetupScreens();
    }
    protected void SetupScreens()
    {
        for (int i = 0; i < screens.Length; i++)
        {
            if (i == screenToOpenByDefault)
            {
                screens[i].open();
            }
            else
            {
                screens[i].doneOut();
            }
        }
    }

    protected virtual void OnEnable()
    {
    }
    protected virtual void OnDisable()
    {
    }
}
