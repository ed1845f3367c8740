/*
 * Keeps its latest instance in a static field. Closing it always reopens the main menu through
 * that screen's own static instance.
 */
using UnityEngine;

public class LevelContinueScreen : UiScreen
{
    public static LevelContinueScreen inst;

    #region monobehaviours
    void Awake()
    {
        inst = this;
    }
    #endregion

    #region data
    public override void close()
    {
        base.close();
        MainMenuScreen.inst.open();
    }
    #endregion
}
