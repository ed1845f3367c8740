/*
 * Checkpoint popup that pauses the game while shown: open sets timeScale to 0, and doneOut
 * notifies doneShowingEvent listeners before it restores timeScale to 1.
 */
using System;
using UnityEngine;

public class SuccessfulCheckpointPopUP : UiScreen
{
    public static SuccessfulCheckpointPopUP inst;

    public event Action doneShowingEvent;

    private void Awake()
    {
        inst = this;
    }
    public override void open()
    {
        base.open();

        Time.timeScale = 0;
    }

    public override void doneOut()
    {
        if (doneShowingEvent != null)
        {
            doneShowingEvent();
        }
        Time.timeScale = 1;

        base.doneOut();
    }
}
