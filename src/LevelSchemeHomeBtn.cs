/*
 * Home cell of the level scheme. It toggles its checkpoint marker and forwards clicks to the
 * popup's singleton handler.
 */
using UnityEngine;

public class LevelSchemeHomeBtn : MonoBehaviour
{
    public GameObject checkPoint;

	public void SetActiveCheckPoint(bool isActive)
    {
        checkPoint.SetActive(isActive);
    }
    public void OnHomeBtnClick()
    {
        LevelSchemePopup.instance.OnHomeBtnClick();
    }
}
