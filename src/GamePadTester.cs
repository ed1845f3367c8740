/*
 * Each frame logs axis and A, B, X and Y button activity to the console and a text field. An axis
 * logs every frame while it is off zero, and later checks overwrite the text, so the last match in
 * a frame wins.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePadTester : MonoBehaviour 
{
	public Text textField;
	

	void Update () 
	{
		if (Input.GetAxis("Horizontal") != 0)
		{
			Log("Horisontal axis changed");
		}
		if (Input.GetAxis("Vertical") != 0)
		{
			Log("Vertical axis changed");
		}
		if (Input.GetButtonDown("A"))
		{
			Log("Button clicked A");
		}
		if (Input.GetButtonDown("B"))
		{
			Log("Button clicked B");
		}
		if (Input.GetButtonDown("X"))
		{
			Log("Button clicked X");
		}
		if (Input.GetButtonDown("Y"))
		{
			Log("Button clicked Y");
		}
	}

	private void Log(string text)
	{
		Debug.Log(text);
		textField.text = text;
	}
}
