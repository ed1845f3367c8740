/*
 * Rate-me popup whose latest instance is kept in a static field for other scripts to reach.
 */
using UnityEngine;

public class RateMePopUp : UiScreen
{
    public static RateMePopUp inst;

    #region monobehaviours
    void Awake()
    {
        inst = this;
    }
    #endregion

    #region buttonReactions
    public void laterBtnClick()
    {

    }
    public void rateBtnClick()
    {
    }
    #endregion
}
