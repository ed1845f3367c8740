/*
 * Asset describing one day's reward. At most one item reward is tried, in the priority bullet, gun
 * skin, character skin. If no flag is set, or the chosen item reward finds nothing unowned, the
 * nkReward and kmfReward currency amounts are paid instead.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "DailyReward", menuName = "ScrObjects/DailyReward")]
public class ScrOb_DailyReward : ScriptableObject
{
    public int nkReward;
    public int kmfReward;

    public bool includeBullet;
    public DailyRewardNamespace.DailyRewardBullet bulletReward;

    public bool includeGunSkin;
    public DailyRewardNamespace.DailyRewardWeapon weaponReward;

    public bool includeCharacterSkin;
    public DailyRewardNamespace.DailyRewardClothes skinReward;

    /// <summary>
    /// Worked values: 12 hours is 12 × 3600 = 43200 seconds, and 3 days is 3 × 86400 = 259200. Any
    /// other period gives 0.
    /// </summary>
    public static int ConvertToSeconds(TimePeriodTime time)
    {
        switch (time)
        {
            case TimePeriodTime._12Hours:
                return 43200;
            case TimePeriodTime._3Days:
                return 259200;
            default:
                return 0;
        }
    }

    public void ApplyReward()
    {
        // Only the first enabled flag counts: with both includeBullet and includeGunSkin set, only
        // the bullet is tried.
        if (includeBullet)
        {
            TryReward(bulletReward);
        }
        else if (includeGunSkin)
        {
            TryReward(weaponReward);
        }
        else if (includeCharacterSkin)
        {
            TryReward(skinReward);
        }
        else
        {
            ApplyMoneyReward();
        }
    }

    private void TryReward(DailyRewardNamespace.DailyReward dailyReward)
    {
        // CanReward picks the item that Apply then rents, so the order matters.
        if (dailyReward.CanReward())
        {
            dailyReward.Apply();
        }
        else
        {
            ApplyMoneyReward();
        }
    }

    private void ApplyMoneyReward()
    {
        MoneyManager.instance.AddNK(nkReward);
        MoneyManager.instance.AddKMF(kmfReward);
    }
}
