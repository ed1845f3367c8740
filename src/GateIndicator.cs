using UnityEngine;

public class GateIndicator : MonoBehaviour
{
    public Material gateIndicatorMaterial;

    /// <summary>
    /// Texture offset in U. 0 selects the red half and 0.5 the green half.
    /// </summary>
    private const float RED_INDICATOR_OFFSET_X = 0.0f;
    private const float GREEN_INDICATOR_OFFSET_X = 0.5f;

    public void OpenDoor()
    {
        SetIndicatorDoorOpened(true);
    }

    public void CloseDoor()
    {
        SetIndicatorDoorOpened(false);
    }

    private void SetIndicatorDoorOpened(bool isOpened)
    {
        float offsetX = RED_INDICATOR_OFFSET_X;
        if(isOpened)
        {
            offsetX = GREEN_INDICATOR_OFFSET_X;
        }

        // Changes the material asset itself, which affects every user of that material.
        gateIndicatorMaterial.mainTextureOffset = new Vector2(offsetX, 0);
    }
}
