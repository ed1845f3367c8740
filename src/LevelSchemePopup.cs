/*
 * Builds and shows the level scheme while the game is paused. Each open clears the container, then
 * adds a home button, one tile per floor and a boss tile in that order, recording them in
 * createdBlocks. The checkpoint found while building sets currentBlockNumb, and the slider is then
 * asked to bring that block into view. Closing unpauses and returns to the game screen, and
 * Continue also starts the level and loads the game scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelSchemePopup : UiScreen
{
    public static LevelSchemePopup instance;

    public LevelSchemeContainer container;

    [Space(6)]
    public LevelSchemeHomeBtn homeBtnPref;
    public GameObject bossTilePref;
    public FloorTile floorTilePref;

    [Space(6)]
    public Text levelField;

    [Space(6)]
    public LevelSchemeSlider schemeSlider;

    /// <summary>
    /// Mirrors the new children in order: index 0 is home, floor n is at index n, and the boss tile
    /// is at index floorsCount + 1.
    /// </summary>
    private List<GameObject> createdBlocks;
    /// <summary>
    /// Index into createdBlocks of the block the slider moves to. It is only assigned while the
    /// blocks are being built.
    /// </summary>
    private int currentBlockNumb;

    private void Awake()
    {
        CreateSingleton();
        Initialize();
    }
    private void CreateSingleton()
    {
        instance = this;
    }
    private void Initialize()
    {
        createdBlocks = new List<GameObject>();
    }

    /// <summary>
    /// PauseManager.pause runs before the rebuild. TryToMoveContainer has to come after
    /// SetupScreen, because it reads the freshly filled createdBlocks.
    /// </summary>
    public override void open()
    {
        base.open();
        PauseManager.pause();

        SetupScreen();
        TryToMoveContainer();
    }
    private void SetupScreen()
    {
        createdBlocks.Clear();
        container.ClearContainer();

        SetupLevelField();
        CreateHomeBtn();
        CreateFloorTiles();
        CreateBossTile();
    }
    private void SetupLevelField()
    {
        int level = LevelConfigMan.instance.getLevel();
        levelField.text = LocalizationDictionary.GetWords("ID_LEVEL") + " " + level;
    }
    private void CreateHomeBtn()
    {
        LevelSchemeHomeBtn homeBtn = Instantiate(homeBtnPref, container.transform);
        // On floor 1 the checkpoint marker sits on the home button, and block 1, the first floor
        // tile, becomes the target.
        bool showCheckPoint = LevelConfigMan.instance.getLevelFloor() == 1;
        homeBtn.SetActiveCheckPoint(showCheckPoint);
        createdBlocks.Add(homeBtn.gameObject);

        if(showCheckPoint)
        {
            currentBlockNumb = 1;
        }
    }
    private void CreateFloorTiles()
    {
        int levelFloor = LevelConfigMan.instance.getLevelFloor();
        int levelFloorsCount = LevelConfigMan.instance.GetLevelFloorsCount();

        // Нумерация этажей начинается не с 0, а с 1
        for (int i = 1; i <= levelFloorsCount; i++)
        {
            bool isCheckPoint = IsCheckPoint(levelFloor, i, levelFloorsCount);
            CreateFloorTile(i, isCheckPoint);

            if(isCheckPoint)
            {
                // Floor tile i sits at list index i because home is index 0; i + 1 picks the block
                // after it, e.g. checkpoint on floor 3 gives index 4.
                currentBlockNumb = i + 1;
            }
        }
    }
    /// <summary>
    /// Marks the floor just before the current one, or the last floor when the current floor is
    /// below 1. Example with 5 floors: current floor 4 marks floor 3; current floor 0 marks floor
    /// 5, so currentBlockNumb becomes 6, the boss tile; current floor 1 marks none.
    /// </summary>
    private bool IsCheckPoint(int currentLevelFloor, int floorNumb, int levelFloorsCount)
    {
        bool isCheckPoint;

        if (currentLevelFloor < 1)
        {
            isCheckPoint = floorNumb == levelFloorsCount;
        }
        else
        {
            isCheckPoint = (currentLevelFloor - 1) == floorNumb;
        }

        return isCheckPoint;
    }
    private void CreateFloorTile(int floorNumb, bool isCheckPoint)
    {
        FloorTile tile = Instantiate(floorTilePref, container.transform);

        // Setting fields on an unconstructed local only compiles for a struct, so all three fields
        // must be assigned before Setup receives it.
        FloorTileInfo info;
        info.isCompletedFloor = LevelConfigMan.instance.IsFloorComplete(floorNumb);
        info.isCheckPoint = isCheckPoint;
        info.title = LocalizationDictionary.GetWords("ID_FLOOR") + " " + floorNumb.ToString();

        tile.Setup(info);
        createdBlocks.Add(tile.gameObject);
    }
    private void CreateBossTile()
    {
        GameObject bossTile = Instantiate(bossTilePref, container.transform);
        createdBlocks.Add(bossTile);
    }

    private void TryToMoveContainer()
    {
        GameObject homeBtn = createdBlocks[0];
        GameObject currentFloor = createdBlocks[currentBlockNumb];
        schemeSlider.TryToMove(homeBtn, currentFloor);
    }

    public override void close()
    {
        base.close();
        PauseManager.unpause();
        GameScreen.inst.open();
    }

    /// <summary>
    /// Closes first, which unpauses and reopens the game screen, then starts the level, updates
    /// settings and loads the game scene.
    /// </summary>
    public void OnContinueBtnClick()
    {
        close();
        GameManager.instance.LevelStarted();
        LevelConfigMan.instance.UpdateSetting();
        LoadingScreen.instance.LoadScene("game");
        SFXManager.instance.PlayContinueGameSFX();
    }
    /// <summary>
    /// Only returns to the game screen; nothing is reloaded here.
    /// </summary>
    public void OnHomeBtnClick()
    {
        close();
        SFXManager.instance.PlayClickSFX();
    }
}
