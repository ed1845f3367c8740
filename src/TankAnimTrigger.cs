/*
 * Forwards a ShotNow call to the tank's Shot, which fires its bullet burst.
 */
using UnityEngine;

public class TankAnimTrigger : MonoBehaviour
{
	public Tank tank;

	public void ShotNow()
	{
		tank.Shot();
	}
}
