/*
 * Scene singleton that wires game state together. It maps pause events to Time.timeScale and
 * drives level startup: the player stays hidden until LevelGenerator finishes, then is placed in
 * the main room. It tracks the current room through tunnel events and offers reset and restart
 * entry points that call the other managers. Static properties report whether an instance exists
 * and which edition is configured.
 */
using System;

using UnityEngine;

public class GameManager : MonoBehaviour
{
    // Singleton

    public static GameManager instance = null;

    // Initializing

    public const string HOME_SCENE_NAME = "04 HOME";
    public const string GAME_SCENE_NAME = "game";
    public const string MENU_SCENE_NAME = "menu";
    public const string TUTORIAL_SCENE_NAME = "Tutorial";

    public GameObject player;

    public Room currentRoom;

    [Space(3 * 2)]
    [SerializeField] private GameVersion m_gameVersion;

    #region PROPERTIES

    public static bool isInitialized
    {
        get { return instance != null; }
    }

    public static GameVersion gameVersion
    {
        // Falls back to Trial when no instance exists, so isProVersion reads false before Awake or
        // after destruction.
        get { return isInitialized ? instance.m_gameVersion : GameVersion.Trial; }
    }

    public static bool isProVersion
    {
        get { return gameVersion.Equals(GameVersion.Pro); }
    }

    #endregion

    #region MONO BEHAVIOUR

    private void Awake()
    {
        CreateSingleton();
        PauseManager.pausedEvent += onPauseChangeState;
    }

    private void OnDestroy()
    {
        PauseManager.pausedEvent -= onPauseChangeState;
        instance = null;
    }

    void CreateSingleton()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this);
        }
    }

    private void Start()
    {
        // Without a level generator the player is left as it is and no generation starts.
        if (LevelGenerator.inst == null)
        {
            return;
        }
        player.SetActive(false);

        // Subscribing before load() means a generator that finishes synchronously still reaches
        // onFinishedLevelGen.
        LevelGenerator.finishedGenerationEvent += onFinishedLevelGen;
        LevelGenerator.inst.load();
    }
    
    private void onFinishedLevelGen()
    {
        // Unsubscribes at once so a later generation run does not re-place the player through this
        // handler.
        LevelGenerator.finishedGenerationEvent -= onFinishedLevelGen;
        MainRoom.inst.lightUp();
        
        // Spawns the player half a unit above the main room's origin.
        player.transform.position = MainRoom.inst.transform.position + Vector3.up * 0.5f;
        player.SetActive(true);
        currentRoom = MainRoom.inst.GetRoom;
        MainRoom.inst.enter();
    }

    public void onPauseChangeState(bool state)
    {
        if (state)
        {
            // A timeScale of 0 freezes time-scaled updates and physics; 1 restores normal speed.
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    private void OnEnable()
    {
        // Subscribed in OnEnable rather than Awake, so a disabled manager ignores tunnel moves.
        Control.plDoneTunnel += onPlayerDoneTunnel;
    }

    private void OnDisable()
    {
        Control.plDoneTunnel -= onPlayerDoneTunnel;
    }

    private void onPlayerDoneTunnel(Door toDoor)
    {
        currentRoom = toDoor.OwnerRoom;
    }

    #endregion

    /// <summary>
    /// Resets saved progress across managers and returns both skins to their defaults; each
    /// singleton called here must already exist.
    /// </summary>
    public void ResetEverything()
    {
        DailyRewardLoader.instance.Reset();
        LevelConfigMan.instance.resetLevelAndFloor();
        MoneyManager.instance.Reset();
        ShopBase.instance.Reset();
        BoosterManager.instance.Reset();
        SkinManager_Character.instance.Switch(CharacterSkinType.Default);
        SkinManager_Weapon.instance.Switch(WeaponSkinType.DefaultDoubleBarrel);
        Control.instance.ResetLifeProperties();
    }

	/// <summary>
	/// Clears session earnings and lives, and unpauses so timeScale is back to 1 before the game
	/// scene reloads.
	/// </summary>
	public void RestartFloor()
	{
        SaveMeSystem.instance.Reset();
        Control.ResetLifes();
        SFXManager.instance.PlayClickSFX();
        MoneyManager.instance.ResetSession();
        PauseManager.unpause();
        LoadingScreen.instance.LoadScene(GAME_SCENE_NAME);
	}

    /// <summary>
    /// Clears every session money counter, including the end-of-run totals.
    /// </summary>
    public void LevelStarted()
    {
        GameData.SetupWhenLevelStarted();
        MoneyManager.instance.ResetAllSessionInfo();
    }
}
