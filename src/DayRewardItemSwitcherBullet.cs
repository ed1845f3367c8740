/*
 * Swaps the tile when the random unbought bullet comes back as Base, which is taken to mean none
 * are left.
 */
using UnityEngine;

public class DayRewardItemSwitcherBullet : DayRewardItemSwitcher
{
	public override bool CheckCondition()
	{
		return PlayerHasAllBullets();
	}

	private bool PlayerHasAllBullets()
	{
		var canBeUnlocked = ShopBase.instance.GetRandomBullet_NotBought();
		return canBeUnlocked == BulletType.Base;
	}
}
