/*
 * Swaps the tile when the random unbought skin comes back as Default, which is taken to mean all
 * skins are owned.
 */
using UnityEngine;

public class DayRewardItemSwitcherSkin : DayRewardItemSwitcher
{
	public override bool CheckCondition()
	{
		return PlayerHasAllSkins();
	}

	private bool PlayerHasAllSkins()
	{
		var canBeUnlocked = ShopBase.instance.GetRandomClothes_NotBought();
		return canBeUnlocked == CharacterSkinType.Default;
	}
}
