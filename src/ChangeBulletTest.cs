/*
 * Each click applies the next bullet type, cycling through 1, 2 up to 7, and then back to 0.
 */
using UnityEngine;


public class ChangeBulletTest : MonoBehaviour 
{
	private int currBulletType;


	void Start () 
	{
		currBulletType = 0;
	}
	
	public void click () 
	{
		currBulletType = (currBulletType + 1) % 8;
		BulletProperties.instance.SetBulletOfType((BulletType)currBulletType, true);
	}
}
