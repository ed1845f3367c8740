/*
 * Runs the same rent flow for weapon skins: purchased and DefaultDoubleBarrel types are skipped,
 * entries are reloaded so expired records clear, and the matching entry gets the current start
 * time while SkinManager_Weapon switches to it. Time left and rented state come from the
 * PlayerPrefs-backed entries, and Reset deletes every record.
 */
using UnityEngine;

public class WeaponRentManager : RentManager
{
    [System.Serializable]
    public class WeaponRentInfo : RentInfo
    {
        public WeaponSkinType weaponType;
    }

    public static WeaponRentManager instance = null;

    public WeaponRentInfo[] rentedWeapons;

    void Awake()
    {
        CreateSingleton();
    }

    void CreateSingleton()
    {
        instance = this;
    }

    public override void Rent(WeaponSkinType weaponType, TimePeriodTime timePeriod)
    {
        if (IsWeaponPurchased(weaponType))
        {
            return;
        }

        if (IsWeaponDefault(weaponType))
        {
            return;
        }

        // Reloading first deletes any expired records before the new start is saved.
        ReloadInfo(rentedWeapons);

        WeaponRentInfo info = FindWeaponInfo(weaponType);

        if (info == null)
        {
            // Types with no rentedWeapons entry end here, after FindWeaponInfo has logged the
            // miss.
            return;
        }

        info.SetRentStartTime(System.DateTime.Now, timePeriod);
        SkinManager_Weapon.instance.Switch(weaponType);
        Logger.Log(isDebug, "weapon " + weaponType + " was rented on period: " + timePeriod);
    }

    private bool IsWeaponPurchased(WeaponSkinType weaponType)
    {
        return ShopBase.instance.IsWeaponPurchased(weaponType);
    }

    private bool IsWeaponDefault(WeaponSkinType weaponType)
    {
        return weaponType == WeaponSkinType.DefaultDoubleBarrel;
    }

    private WeaponRentInfo FindWeaponInfo(WeaponSkinType weaponType)
    {
        foreach (var item in rentedWeapons)
        {
            if (item.weaponType == weaponType)
            {
                return item;
            }
        }

        Debug.Log("Can not find rent weapon of type: " + weaponType);

        return null;
    }

    public override int GetRentTimeLeft(WeaponSkinType weaponType)
    {
        WeaponRentInfo rentInfo = FindWeaponInfo(weaponType);

        if (rentInfo == null)
        {
            return 0;
        }

        // Load refreshes from PlayerPrefs, so a rent that has just run out gives 0 instead of a
        // stale value.
        rentInfo.Load();

        if (IsNotRentNow(rentInfo))
        {
            return 0;
        }

        int left = GetSecondsLeftFromInfo(rentInfo);

        return left;
    }

    bool IsNotRentNow(WeaponRentInfo rentInfo)
    {
        return rentInfo.isRentNow == false;
    }

    /// <summary>
    /// For a period converting to 1800 s that started 1799.6 s ago, elapsed truncates to 1799,
    /// leaving 1.
    /// </summary>
    int GetSecondsLeftFromInfo(WeaponRentInfo info)
    {
        System.DateTime now = System.DateTime.Now;
        System.DateTime rentStartTime = info.GetRentStartTime();

        System.TimeSpan difference = now - rentStartTime;

        int rentSeconds = ScrOb_DailyReward.ConvertToSeconds(info.rentPeriod);

        int left = rentSeconds - (int)difference.TotalSeconds;

        return left;
    }

    public override bool IsRented(WeaponSkinType weaponType)
    {
        WeaponRentInfo info = FindWeaponInfo(weaponType);

        if (info == null)
        {
            return false;
        }

        // Cached state; Load runs only on this entry's first read.
        return info.isRentNow;
    }

    public override void Reset()
    {
        // A null array leaves nothing to clear.
        if (rentedWeapons == null)
        {
            return;
        }

        foreach (var item in rentedWeapons)
        {
            item.Clear();
        }
    }
}
