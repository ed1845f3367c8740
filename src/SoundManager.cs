/*
 * Persistent singleton for sound settings: SFX and music volumes in the range 0..1 plus an on/off
 * switch. On Start they load from PlayerPrefs, defaulting to 0.5 and on. Changes are clamped,
 * applied to the audio sources where handled, and all three keys are saved together. The first
 * instance survives scene loads; later ones destroy their whole GameObject.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	// Singleton

	public static SoundManager instance = null;

	// Components

	[SerializeField] private AudioSource sourceSFX;
	[SerializeField] private AudioSource sourceMusic;

	// Save

	private const string PREF_KEY_SFX = "SFX_VOLUME";
	private const string PREF_KEY_MUSIC = "MUSIC_VOLUME";
	private const string PREF_KEY_SOUNDS_STATE = "SOUNDS_STATE";

	#region PROPERTIES

	public static bool isInitialized
	{
		get { return instance != null; }
	}

	public static float sfxVolume { get; private set; }
	public static float musicVolume { get; private set; }
	public static bool isActiveSounds { get; private set; }

	#endregion

	private void Awake()
	{
		CreateSingleton();
		Initialize();
	}

	void CreateSingleton()
	{
		if (instance != null)
		{
			// Removes the whole duplicate GameObject and returns before instance is set.
			Destroy(gameObject);
			return;
		}

		instance = this;
	}

	void Initialize()
	{
        DontDestroyOnLoad(gameObject);
    }

	private void Start()
	{
		Load();
	}

	private void Load()
	{
		sfxVolume = LoadValue(PREF_KEY_SFX);
		musicVolume = LoadValue(PREF_KEY_MUSIC);
		isActiveSounds = LoadState(PREF_KEY_SOUNDS_STATE);
		UpdateState();
	}

	float LoadValue(string prefKey)
	{

		if (!PlayerPrefs.HasKey(prefKey))
		{
			// On first run, writes the 0.5 default so the read below returns it.
			PlayerPrefs.SetFloat(prefKey, 0.5f);
		}

		return PlayerPrefs.GetFloat(prefKey);
	}

	bool LoadState(string prefKeyState)
	{
		if (!PlayerPrefs.HasKey(prefKeyState))
		{
			PlayerPrefs.SetInt(prefKeyState, 1);
		}

		return ConvertToBool(PlayerPrefs.GetInt(prefKeyState));
	}

	/// <summary>
	/// Any non-zero stored value counts as on.
	/// </summary>
	bool ConvertToBool(int value)
	{
		if (value == 0)
		{
			return false;
		}

		return true;
	}

	void UpdateState()
	{
		instance.sourceMusic.enabled = isActiveSounds;
		instance.sourceSFX.enabled = isActiveSounds;

		// Re-applying both volumes sets the music source's volume and saves; sfxVolume is only
		// stored, and SFXManager reads it on each play.
		SetVolumeSFX(sfxVolume);
		SetVolumeMusic(musicVolume);
	}

	public static void SetVolumeSFX(float value)
	{
		// Clamping turns 1.5 into 1 and -0.2 into 0.
		sfxVolume = Mathf.Clamp(value, 0, 1);
		instance.Save();
	}

	void Save()
	{
		PlayerPrefs.SetFloat(PREF_KEY_SFX, sfxVolume);
		PlayerPrefs.SetFloat(PREF_KEY_MUSIC, musicVolume);
		PlayerPrefs.SetInt(PREF_KEY_SOUNDS_STATE, convertToInt(isActiveSounds));
	}

	int convertToInt(bool value)
	{
		return (value) ? 1 : 0;
	}

	public static void SetVolumeMusic(float value)
	{
		musicVolume = Mathf.Clamp(value, 0, 1);
		instance.sourceMusic.volume = musicVolume;
		instance.Save();
	}

	public static void SwitchState()
	{
		isActiveSounds = !isActiveSounds;
		instance.UpdateState();

		// Music is started explicitly when sounds turn back on.
		if (isActiveSounds)
		{
			instance.sourceMusic.Play();
		}
	}

	[ContextMenu("Reset sfx")]
	void Reset()
	{
		// Clears the saved keys only; the current static values stay until the next Load.
		PlayerPrefs.DeleteKey(PREF_KEY_MUSIC);
		PlayerPrefs.DeleteKey(PREF_KEY_SFX);
		PlayerPrefs.DeleteKey(PREF_KEY_SOUNDS_STATE);
	}

}
