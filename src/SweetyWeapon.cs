/*
 * Aims a sprite gun at the target each frame. The direction is flattened to the ground plane and
 * the muzzle's right axis is pointed along it. The gun pivot is then rotated in its own plane and
 * flipped vertically when aiming left.
 */
using UnityEngine;

public class SweetyWeapon : MonoBehaviour
{
	public Transform characterModel;
	public Transform gunRotatePivot;
	public Transform separateMuzzle;
	public SpriteRenderer gunSprite;

	private Transform target;

	public void SetTarget(Transform _target)
	{
		target = _target;
	}

	void Update()
	{
		if (target == null) { return; }

		// Rotate weapon
		RotateMuzzle((target.position - gunRotatePivot.position).normalized);
	}

	void RotateWeapon(Vector3 dir)
	{
		// World x and z map onto the sprite's x and y, and clearing local x rotation keeps it in
		// its plane.
		Vector3 vec = new Vector3(dir.x, dir.z, 0);

		gunRotatePivot.right = vec;

		vec = gunRotatePivot.localEulerAngles;
		vec.x = 0;
		gunRotatePivot.localEulerAngles = vec;

		// Flip weapon:
		if (dir.x >= 0)
		{
			gunSprite.flipY = false;
		}
		else
		{
			gunSprite.flipY = true;
		}
	}

	void RotateMuzzle(Vector3 dir)
	{
		Vector3 tdir = dir;
		tdir.y = 0;
		separateMuzzle.right = tdir.normalized;

		RotateWeapon(tdir);
	}
}
