using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the current level and floor every frame while LevelConfigMan exists.
/// </summary>
public class LevelAndFloorShower : MonoBehaviour
{
    public Text levelText;
    public Text levelFloorText;

    private void Start()
    {
        // Removes only this component when no LevelConfigMan is present; disabled at once, since
        // Destroy waits for the frame's end, so Update never reads a null instance.
        if (LevelConfigMan.instance == null)
        {
            enabled = false;
            Destroy(this);
        }
    }

    private void Update()
    {
        levelText.text = "Level: " + LevelConfigMan.instance.getLevel();
        levelFloorText.text = "Floor: " + LevelConfigMan.instance.getLevelFloor();
    }
}
