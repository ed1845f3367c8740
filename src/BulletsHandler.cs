/*
 * Each frame maps the bullet count to two icons: zero or less hides both, exactly one shows only
 * bullet2, and two or more shows both.
 */
using UnityEngine;

public class BulletsHandler : MonoBehaviour {

	public Transform bullet1;
	public Transform bullet2;


	void Update () {
		if (BulletProperties.instance.Amount <= 0)
		{
			bullet1.gameObject.SetActive(false);
			bullet2.gameObject.SetActive(false);
		}
		else if (BulletProperties.instance.Amount == 1)
		{
			bullet1.gameObject.SetActive(false);
			bullet2.gameObject.SetActive(true);
		}
		else if (BulletProperties.instance.Amount >= 2) 
		{
			bullet1.gameObject.SetActive(true);
			bullet2.gameObject.SetActive(true);
		}
	}
}
