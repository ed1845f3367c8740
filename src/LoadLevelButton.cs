/*
 * Jumps to a typed level. It parses the field as an int, which throws on empty or non-numeric
 * text, stores the result as the level and loads the game scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadLevelButton : MonoBehaviour
{
    public InputField levelNumberField;

    public void click()
    {
        int level = int.Parse(levelNumberField.text);
        LevelConfigMan.instance.setLevel(level);

        LoadingScreen.instance.LoadScene("game");
    }
}
