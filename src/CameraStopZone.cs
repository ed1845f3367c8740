using UnityEngine;

/// <summary>
/// Trigger zone that locks the camera's X and/or Z axis while the player is inside.
/// </summary>
public class CameraStopZone : MonoBehaviour
{
	public bool freezeX;
	public bool freezeZ;

	private void OnTriggerEnter (Collider other)
	{
		if (other.CompareTag ("Player")) {
			CameraFollow.instance.Freeze (freezeX, freezeZ);
		}
	}

	private void OnTriggerExit (Collider other)
	{
		if (other.CompareTag ("Player")) {
			// Leaving any zone unfreezes both axes, even if the player is still inside another,
			// overlapping zone.
			CameraFollow.instance.Freeze (false, false);
		}
	}
}
