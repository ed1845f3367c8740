/*
 * Relays enemies entering and leaving a sphere trigger to the owning Sweety, whose AddEnemy and
 * RemoveEnemy keep the list it uses to stay away from other enemies.
 */
using UnityEngine;

public class EnemyRadarSweety : MonoBehaviour
{
	public Sweety baseSweety;

	public float raduis;
	private SphereCollider col;

	private void Awake()
	{
		col = GetComponent<SphereCollider>();
		// The collider radius is set once in Awake, so changing raduis later has no effect.
		col.radius = raduis;
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Enemy") == false) { return; }
		var en = other.GetComponentInParent<Enemy>();
		if (en == null) { return; }
		baseSweety.AddEnemy(en.transform);
	}

	private void OnTriggerExit(Collider other)
	{
		if (other.CompareTag("Enemy") == false) { return; }
		var en = other.GetComponentInParent<Enemy>();
		if (en == null) { return; }
		baseSweety.RemoveEnemy(en.transform);
	}
}
