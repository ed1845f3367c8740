/*
 * Moves the Slytherin underground in a straight line for a random distance, then hands control to
 * the showing state. PlayState picks an unblocked direction from Directions.EightDirections.
 * Update then advances the rigidbody each frame while a looping sound plays, and DistanceTooFar
 * ends the walk once the travelled total reaches the chosen distance.
 */
using UnityEngine;

public class SlytherinState_WalkingUnderground : SlytherinState
{
	[Space(6)]
	public AudioClip moveUndegroundSFX;
	public float undgrnSpeed = 7f;
	public float minUndgrndDistance = 5f;
	public float maxUndgrndDistance = 8f;

	private float undgrDistance;
	private float curUndgrDistance;
	private Vector3 direction;
	private EnemySFX sfx;


	protected override void Initialize()
	{
		// Init
		sfx = slytherin.GetComponentInChildren<EnemySFX>();
	}

	public override void PlayState()
	{
		Reset();
		StartWalking();
	}

	private void Reset()
	{
		curUndgrDistance = 0;
	}

	private void StartWalking()
	{
		direction = GetRandomDirectionUndgrnd();

        if (direction == Vector3.zero)
        {
			Debug.LogError("Walls is everywhere! O_O");
        }
	}

	public Vector3 GetRandomDirectionUndgrnd()
	{
		// The distance is drawn before the wall probes because each probe must clear this full
		// length.
		undgrDistance = UnityEngine.Random.Range(minUndgrndDistance, maxUndgrndDistance);

		Vector3[] dirs = Directions.EightDirections;
		var noWallDir = new System.Collections.Generic.List<Vector3>();

		for (int i = 0; i < dirs.Length; i++)
		{
			if (NoWallThere(dirs[i], undgrDistance))
			{
				noWallDir.Add(dirs[i]);
			}
		}

		// Если везде есть стены...
		if (noWallDir.Count == 0)
		{
			return Vector3.zero;
		}

		int r = Random.Range(0, noWallDir.Count);

		return noWallDir[r];
	}

	private bool NoWallThere(Vector3 dir, float distance)
	{
		// The extra unit keeps a margin so the walk does not end right against a wall.
		return !Physics.Raycast(rb.position, dir, distance + 1f, slytherin.wallMask.value);
	}

	private void Update()
	{
		WalkingUnderground();
	}

	private void WalkingUnderground()
	{
		float step = undgrnSpeed * Time.deltaTime;

		// Distance is counted before the move, so the frame that reaches the limit does not move.
		// With a zero direction the state still counts out its distance and ends.
		if (DistanceTooFar(step))
		{
			return;
		}

		rb.position += (direction.normalized * step);

		TurnOnSFX();
	}

	private bool DistanceTooFar(float step)
	{
		curUndgrDistance += step;

		if (curUndgrDistance >= undgrDistance)
		{
			sfx.Stop();
			slytherin.SetShowingState();

			return true;
		}

		return false;
	}

	private void TurnOnSFX()
	{
		if (sfx.loop == false)
		{
			sfx.PlayLoop(moveUndegroundSFX);
		}
	}

	protected override void StopState()
	{
		curUndgrDistance = 0;
	}
}
