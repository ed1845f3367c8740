/*
 * Tutorial exit: activation skips the floor-clear check and the boss branch. It always pulls the
 * player in through the sucker, then banks money, loads home and records tutorial completion in
 * PlayerPrefs.
 */
using UnityEngine;

public class ExitRoomTutorial : ExitRoom
{
    public override void Activate()
    {
        if (isActivated) return;

        TryToTransitNextFloor();
    }

    protected override void TryToTransitNextFloor()
    {
        isActivated = true;
        SFXManager.instance.PlayInteractSFX();

        MakeInSucker();
    }

    void MakeInSucker()
    {
        outSucker.gameObject.SetActive(true);
        outSucker.goneInEvent += OnSuckerIn;
        outSucker.makeIn();
    }

    void OnSuckerIn()
    {
        outSucker.goneInEvent -= OnSuckerIn;

        SaveMoney();
        LoadHomeScene();
        SaveTutorialInfo();
    }

    void SaveTutorialInfo()
    {
        PlayerPrefs.SetInt("TUTOR_COMPLETE", 1);
    }

    /// <summary>
    /// The empty override keeps the tile color from following floor-clear state.
    /// </summary>
    protected override void FixedUpdate()
    {
        // empty
    }
}
