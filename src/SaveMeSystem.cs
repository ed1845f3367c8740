using UnityEngine;

/// <summary>
/// Last-chance revive: it revives the player, greys the screen, and sweeps a muzzle arrow that
/// fires one shot.
/// </summary>
public class SaveMeSystem : MonoBehaviour {

	public static bool isActive { get; private set; }
	public static bool shotWasDone { get; private set; }
	public static bool alreadyUsed { get; private set; }

	public static SaveMeSystem instance = null;

	public HandGun gun;
	[Space(6)]
	public GameObject muzzleArrow;
	public Transform muzzle;
	public float rotateSpeed = 5.0f;

	void Awake ()
	{
		if (instance != null) {
			Destroy (this);
			return;
		}

		instance = this;
	}

	void Start ()
	{
		SetActive (false);
	}

	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Q)) {
			SetActive (true);
		}

		if (!isActive) {
			return;
		}

		float z = muzzle.localEulerAngles.z;
		// Lerp with Time.deltaTime as t moves the angle by about rotateSpeed·deltaTime degrees per
		// frame, so the sweep is framerate-scaled.
		z = Mathf.Lerp (z, z - rotateSpeed, Time.deltaTime);
		z = ClampAngle (z);
		muzzle.localEulerAngles = new Vector3 (0, 0, z);
		gun.InputControlGun (muzzle.right.x, muzzle.right.y);
	}

	private float ClampAngle (float angle)
	{
		if (angle > 360.0f) {
			// Wraps only magnitudes past 360; values between -360 and 360 pass unchanged.
			angle %= 360.0f;
		}
		if (angle < -360.0f) {
			angle %= 360f;
		}
		return angle;
	}

	public void SetActive (bool state)
	{
		isActive = state;
		muzzleArrow.SetActive (state);

		if (state) {
			ActivateSaveSystem ();
		} else {
			Deactivate ();
		}
	}

	void ActivateSaveSystem ()
	{
		DeathManager.instance.Rebirth ();
		BulletProperties.instance.DeactivateBullets ();
		CameraSaturationControl.instance.Fade ();
		LastChanceScreen.instance.Show ();
        SignOnTimerCompleteEvent();
    }

    private void SignOnTimerCompleteEvent()
    {
        // Subscribed on each activation, so TimerComplete must unsubscribe first to avoid multiple
        // calls on later activations.
        LastChanceScreen.OnLastChanceTimerComplete += TimerComplete;
    }

    private void TimerComplete()
    {
        UnsignOnTimerCompleteEvent();
        // Marks the chance as spent even when no shot was fired.
        alreadyUsed = true;
		SetActive(false);
		GameOverPopUp.inst.open();
    }

    private void UnsignOnTimerCompleteEvent()
    {
        LastChanceScreen.OnLastChanceTimerComplete -= TimerComplete;
    }

	void Deactivate ()
	{
		shotWasDone = false;
		CameraSaturationControl.instance.Unfade ();

		if (LastChanceScreen.isInitialized) {
			LastChanceScreen.instance.close ();
		}
	}

	public void Shot ()
	{
		// Only one shot per activation; the flag is cleared in Deactivate.
		if (shotWasDone) {
			return;
		}
		DoubleBarrel.instance.Shot (muzzle.right);
		shotWasDone = true;
		alreadyUsed = true;
	}

	public void Reset ()
	{
		alreadyUsed = false;
	}
}
