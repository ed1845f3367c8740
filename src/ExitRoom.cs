/*
 * Runs the exit sequence when the exit is activated on a cleared floor. A normal floor clicks the
 * exit button. A boss floor, marked by a negative floor number, shows the win popup; when the
 * popup closes the sucker pulls the player in, session money is banked, the home scene loads and
 * the next level is saved. isActivated blocks repeats until the object is enabled again.
 */
using UnityEngine;

public class ExitRoom : ActivatedItemPaused
{
    public ExitRoomBtn exitRoomBtn;
    public SpriteRenderer floorTileThing;
    public Sucker outSucker;

    [Space(6)]
    public Color froorCleaned;
    public Color floorNotCleaned;

    protected bool isActivated = false;

    void OnEnable()
    {
        // Re-enabling the exit makes it usable again.
        isActivated = false;
    }

    public override void Activate()
    {
        if (isActivated) return;

        if (LevelFloor.inst.IsClear)
        {
            TryToTransitNextFloor();
        }
    }

    protected virtual void TryToTransitNextFloor()
    {
        isActivated = true;
        SFXManager.instance.PlayInteractSFX();

        if (IsItBossRoom())
        {
            ShowWinPopup();
        }
        else
        {
            exitRoomBtn.click();
        }
    }
    
    bool IsItBossRoom()
    {
        int currentFloor = LevelConfigMan.instance.getLevelFloor();
        // For example, floor -1 counts as a boss floor; 0 and above do not.
        return currentFloor < 0;
    }

    void ShowWinPopup()
    {
        WinPopUp.inst.open();
        // WinPopupClosed unsubscribes itself, so one win runs the handler once.
        WinPopUp.OnWinPopupClosed += WinPopupClosed;
    }

    void WinPopupClosed()
    {
        WinPopUp.OnWinPopupClosed -= WinPopupClosed;

        outSucker.goneInEvent += OnSuckerIn;
        outSucker.makeIn();
    }

    void OnSuckerIn()
    {
        UnsubscribeOnSuckerInEvent();

        // Money is converted before the scene load is requested, and the level is saved after it.
        SaveMoney();
        LoadHomeScene();
        NextLevel();
    }

    protected void UnsubscribeOnSuckerInEvent()
    {
        outSucker.goneInEvent -= OnSuckerIn;
    }
    protected void SaveMoney()
    {
        MoneyManager.instance.ConvertSessionToPermanent();
    }
    protected void LoadHomeScene()
    {
        LoadingScreen.instance.LoadScene("04 HOME");
    }

    void NextLevel()
    {
        int currentLevel = LevelConfigMan.instance.getLevel();
        // For example, level 3 is saved as 4, with the floor reset to 1.
        int nextLevel = currentLevel + 1;

        SaveLevel(nextLevel);
        Debug.Log("This is a boss floor. setting next level: " + nextLevel);
    }
    void SaveLevel(int nextLevel)
    {
        LevelConfigMan.instance.setLevel(nextLevel);
        LevelConfigMan.instance.saveLevel(nextLevel);

        LevelConfigMan.instance.setLevelFloor(1);
        LevelConfigMan.instance.saveLevelFloor(1);
    }
    void SetFirstLevel()
    {
        SaveLevel(1);
    }

    protected virtual void FixedUpdate()
    {
        // Checked every physics step, so the tile switches to the cleaned color as soon as the
        // floor reports clear.
        floorTileThing.color = LevelFloor.inst.IsClear ? froorCleaned : floorNotCleaned;
    }
}
