/*
 * Renders one floor cell of the level scheme from a FloorTileInfo. It sets the title text, shows a
 * checkpoint flag, and shows a completion checkbox whose state also picks one of the two base
 * sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class FloorTile : MonoBehaviour
{
    public GameObject checkPointFlag;
    public GameObject checkBoxImg;

    [Space(6)]
    public Image baseTileImg;
    public Text title;

    [Space(6)]
    public Sprite completedFloorImg;
    public Sprite notCompletedFloorImg;
    
    public void Setup(FloorTileInfo info)
    {
        bool isCompleted = info.isCompletedFloor;
        bool isCheckPoint = info.isCheckPoint;

        title.text = info.title;
        checkPointFlag.SetActive(isCheckPoint);
        checkBoxImg.SetActive(isCompleted);

        SetImage(isCompleted);
    }
    /// <summary>
    /// Completed floors get completedFloorImg and all others get notCompletedFloorImg, so the base
    /// sprite always agrees with the checkbox shown by Setup.
    /// </summary>
    private void SetImage(bool isCompleted)
    {
        if (isCompleted)
        {
            baseTileImg.sprite = completedFloorImg;
        }
        else
        {
            baseTileImg.sprite = notCompletedFloorImg;
        }
    }
}
