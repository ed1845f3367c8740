/*
 * An exit that fades its sprite in on Show and opens the win popup on first activation. When the
 * popup closes, the sucker goes in; once it is in, the home scene loads and the next level is
 * saved with floor 1. Each handler unsubscribes itself when it runs.
 */
using UnityEngine;
using System.Collections;

public class WinGameExit : ActivatedItemPaused
{
	public Sucker outSucker;
	public float fadeDuration = 1f; // Длительность анимации
	
	private SpriteRenderer sprite;
	private Color originalColor;			// Исходный цвет.
	private Color transparent;				// Прозрачный белый.
	private const int bossLevelFloorNumber = -1;
	private bool isUsed = false;
	private const string HOME_SCENE_NAME = "04_HOME";

	void Awake()
	{
		sprite = GetComponentInChildren<SpriteRenderer>();
		originalColor = sprite.color;
		transparent = new Color(originalColor.r, originalColor.g, originalColor.b, 0f);
		// Starts fully transparent; Show fades from here to the color the sprite had in the scene.
		sprite.color = transparent;
	}

	void OnDisable()
	{
		StopAllCoroutines ();
	}

	public void Show()
	{
		StopAllCoroutines ();
		StartCoroutine ("ShowAsync");
	}

	IEnumerator ShowAsync ()
	{
		float timer = 0f;
		while (timer <= 1f)
		{
			// Dividing by fadeDuration takes timer from 0 to 1 over that many seconds, e.g. it
			// gains 0.5 per second with a duration of 2.
			timer += Time.deltaTime / fadeDuration;
			sprite.color = Color.Lerp (transparent, originalColor, timer);
			yield return null;
		}
		sprite.color = originalColor;
	}


	///Попытка выйти
	public override void Activate()
	{
		if(isUsed)
		{
			return;
		}

		WinPopUp.inst.open ();
		// Set so a second activation neither reopens the popup nor subscribes the handler again.
		isUsed = true;

		WinPopUp.OnWinPopupClosed += WinPopupClosed;
	}
	
	void WinPopupClosed()
	{
		WinPopUp.OnWinPopupClosed -= WinPopupClosed;
		outSucker.goneInEvent += OnSuckerIn;
		outSucker.makeIn ();
	}

	void OnSuckerIn()
	{
		outSucker.goneInEvent -= OnSuckerIn;

		LoadingScreen.instance.LoadScene("04 HOME");
		NextLevel ();
	}

	void NextLevel()
	{
		int nextLevel = LevelConfigMan.instance.getLevel () + 1;
		Debug.Log ("This is a boss floor. setting next level: " + nextLevel);
		LevelConfigMan.instance.setLevel (nextLevel);
		LevelConfigMan.instance.saveLevel (nextLevel);
		LevelConfigMan.instance.setLevelFloor (1);
		LevelConfigMan.instance.saveLevelFloor (1);
	}

	void SetFirstLevel()
	{
		int firstLevel = 1;
		LevelConfigMan.instance.setLevel (firstLevel);
		LevelConfigMan.instance.saveLevel (firstLevel);
		LevelConfigMan.instance.setLevelFloor (1);
		LevelConfigMan.instance.saveLevelFloor (1);
	}
}
