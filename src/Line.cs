using UnityEngine;

/// <summary>
/// Holds two end points only and has no behaviour of its own.
/// </summary>
public class Line : MonoBehaviour
{
	public Vector3 p0;
	public Vector3 p1;
}
