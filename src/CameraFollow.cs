using UnityEngine;

/// <summary>
/// Singleton camera that smoothly follows a target on XZ, clamped to the current room's bounds.
/// </summary>
public class CameraFollow : MonoBehaviour
{
	public static CameraFollow instance = null;
	public static bool isInitialized;

	public Camera cam;
	public Transform target;
	[Range(0, 1)]
	public float smoothing = 0.1f;

	private Transform myTransform;
	private Vector3 newPosition;
	private Vector2 velocity;
	private bool useLimits = true;
	private Vector3 lastPosition;
	private bool freezeX;
	private bool freezeZ;

	private Room currRoom;
	private Vector3 leftBottomLimit;
	private Vector3 rightTopLimit;

	private void Awake ()
	{
		CreateSingleton ();
		myTransform = transform;
		// Room limits apply only in the "game" scene, where they wait for level generation; "04
		// HOME" also uses limits, set through UpdateLimitsForHomeRoom.
		useLimits = UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name.Equals ("game");
		if (useLimits) {
			LevelGenerator.finishedGenerationEvent += onDoneGenerating;
		}

		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name.Equals ("04 HOME")) {
			useLimits = true;
		}
	}

	private void CreateSingleton ()
	{
		if (instance == null) {
			instance = this;
		} else {
			// Removes only this component and leaves the duplicate GameObject in place.
			Destroy (this);
		}
	}

	private void OnDestroy ()
	{
		LevelGenerator.finishedGenerationEvent -= onDoneGenerating;
		if (instance == this) {
			instance = null;
			isInitialized = false;
		}
	}

	private void Start ()
	{
		freezeX = false;
		freezeZ = false;
	}

	private void onDoneGenerating ()
	{
		if (useLimits) {
			// Unsubscribes on the first call, so limits come from the main room only once; after
			// that, room changes arrive through plDoneTunnel.
			LevelGenerator.finishedGenerationEvent -= onDoneGenerating;
			currRoom = MainRoom.inst.GetRoom;
			UpdateLimitsForCurrentRoom ();
		}
	}

	private void UpdateLimitsForCurrentRoom ()
	{
		// Without a room yet (home, or before the floor is generated) the limits stay as they are.
		if (target == null || !useLimits || currRoom == null) {
			return;
		}

		Vector3 dirToTarget = target.position - cam.transform.position;
		// Gets the visible ground extent at the target's distance, so the room edges stay close to
		// the screen edges.
		float fHeight = GetFrustumHeight (dirToTarget.magnitude);
		float fWidth = fHeight * cam.aspect;

		Vector3 roomSize = currRoom.TemplateSize;
		Vector3 roomPos = currRoom.transform.position - new Vector3 (1, 0, 1) * 0.5f;
		// Pulls the limits inward by 30% of the view width and 40% of the height, so the camera
		// stops before it shows beyond the walls.
		leftBottomLimit = roomPos + new Vector3 (-roomSize.x / 2 + fWidth * 0.3f, 0, -roomSize.z / 2 + fHeight * 0.4f);
		rightTopLimit = roomPos + new Vector3 (roomSize.x / 2 - fWidth * 0.3f, 0, roomSize.z / 2 - fHeight * 0.4f);

		// When the room is narrower than the view, the camera is held within ±1 of the room centre
		// on that axis.
		if (roomSize.x < fWidth) {
			leftBottomLimit.x = roomPos.x - 1;
			rightTopLimit.x = roomPos.x + 1;
		}
		if (roomSize.z < fHeight) {
			leftBottomLimit.z = roomPos.z - 1;
			rightTopLimit.z = roomPos.z + 1;
		}

		Debug.DrawLine (leftBottomLimit, rightTopLimit, Color.red, 100);
		Debug.DrawLine (leftBottomLimit, new Vector3 (leftBottomLimit.x, 0, rightTopLimit.z), Color.magenta, 100);
		Debug.DrawLine (new Vector3 (leftBottomLimit.x, 0, rightTopLimit.z), rightTopLimit, Color.magenta, 100);
		Debug.DrawLine (rightTopLimit, new Vector3 (rightTopLimit.x, 0, leftBottomLimit.z), Color.magenta, 100);
		Debug.DrawLine (new Vector3 (rightTopLimit.x, 0, leftBottomLimit.z), leftBottomLimit, Color.magenta, 100);
	}

	public void UpdateLimitsForHomeRoom (Transform leftBottomCorner, Transform rightTopCorner)
	{
		leftBottomLimit = leftBottomCorner.position;
		rightTopLimit = rightTopCorner.position;
	}

	public void SetTarget (Transform _target)
	{
		target = _target;
		UpdateLimitsForCurrentRoom ();
	}

	private void FixedUpdate ()
	{
		if (target == null) {
			return;
		}

		MoveTo ();
	}

	private void MoveTo ()
	{
		Vector3 targetPosition = target.position;

		if (freezeX) {
			targetPosition.x = lastPosition.x;
		}
		if (freezeZ) {
			targetPosition.z = lastPosition.z;
		}

		if (useLimits) {
			targetPosition.x = Mathf.Clamp (targetPosition.x, leftBottomLimit.x, rightTopLimit.x);
			targetPosition.z = Mathf.Clamp (targetPosition.z, leftBottomLimit.z, rightTopLimit.z);
		}
		// X and Z keep separate velocity slots in velocity.x and velocity.y, and height is never
		// changed.
		float x = Mathf.SmoothDamp (myTransform.position.x, targetPosition.x, ref velocity.x, smoothing);
		float z = Mathf.SmoothDamp (myTransform.position.z, targetPosition.z, ref velocity.y, smoothing);
		float y = myTransform.position.y;

		newPosition = new Vector3 (x, y, z);

		myTransform.position = newPosition;
	}

	public void Freeze (bool _freezeX, bool _freezeZ)
	{
		// Remembers the target position only when nothing is frozen yet, so going from one stop
		// zone to another keeps the first frozen point.
		if (!freezeX && !freezeZ) {
			lastPosition = target.position;
		}
		freezeX = _freezeX;
		freezeZ = _freezeZ;
	}

	public float GetFrustumHeight (float distance)
	{
		// Standard frustum height: 2·d·tan(fov/2); with a 60° FOV and d=10, that is about 11.55.
		return 2.0f * distance * Mathf.Tan (cam.fieldOfView * 0.5f * Mathf.Deg2Rad);
	}

	private void OnEnable ()
	{
		Control.plDoneTunnel += onPlayerDoneTunnel;
	}

	private void OnDisable ()
	{
		Control.plDoneTunnel -= onPlayerDoneTunnel;
	}

	private void onPlayerDoneTunnel (Door toDoor)
	{
		currRoom = toDoor.OwnerRoom;
		Room.currRoomName = currRoom.gameObject.name;
		UpdateLimitsForCurrentRoom ();
	}
}
