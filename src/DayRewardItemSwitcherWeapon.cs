/*
 * Swaps the tile when the random unbought weapon comes back as DefaultDoubleBarrel, which is taken
 * to mean all weapons are owned.
 */
using UnityEngine;

public class DayRewardItemSwitcherWeapon : DayRewardItemSwitcher
{
	public override bool CheckCondition()
	{
		return PlayerHasAllWeapons();
	}

	private bool PlayerHasAllWeapons()
	{
		var canBeUnlocked = ShopBase.instance.GetRandomWeapon_NotBought();
		return canBeUnlocked == WeaponSkinType.DefaultDoubleBarrel;
	}
}
