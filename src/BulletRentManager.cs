/*
 * Gives timed access to bullet types: Rent skips the default type, reloads every entry so expired
 * records clear, stamps the matching entry with the current time and enables the bullet in
 * BulletProperties. GetRentTimeLeft and IsRented read the same PlayerPrefs-backed entries, and
 * Reset deletes them.
 */
using UnityEngine;

public class BulletRentManager : RentManager
{
    [System.Serializable]
    public class BulletRentInfo : RentInfo
    {
        public BulletType bulletType;
    }

    public static BulletRentManager instance = null;

    public BulletRentInfo[] rentedBullets;

    void Awake()
    {
        CreateSingleton();
    }

    void CreateSingleton()
    {
        instance = this;
    }

    public override void Rent(BulletType bulletType, TimePeriodTime timePeriod)
    {
        // A purchased bullet is enabled straight away, and no rent record is written for it.
        if (IsBulletPurchased(bulletType))
        {
            BulletProperties.instance.SetBulletOfType(bulletType, true);
            return;
        }

        if (IsBulletDefault(bulletType))
        {
            return;
        }

        // Loading first deletes expired records before the new start time is saved.
        ReloadInfo(rentedBullets);

        BulletRentInfo info = FindBulletInfo(bulletType);

        if (info == null)
        {
            // A type with no rentedBullets entry ends here, after FindBulletInfo has logged the
            // miss.
            return;
        }

        info.SetRentStartTime(System.DateTime.Now, timePeriod);
        BulletProperties.instance.SetBulletOfType(bulletType, true);

        Logger.Log(isDebug, "Bullet " + bulletType + " was rented on period: " + timePeriod);
    }

    private bool IsBulletPurchased(BulletType bulletType)
    {
        return ShopBase.instance.IsBulletPurchased(bulletType);
    }

    private bool IsBulletDefault(BulletType bulletType)
    {
        return bulletType == BulletType.Base;
    }

    private BulletRentInfo FindBulletInfo(BulletType bulletType)
    {
        foreach (var item in rentedBullets)
        {
            Debug.Log("Lets compare bullet types. OUtside: " + bulletType + " = outside: " + item.bulletType);
            if (item.bulletType == bulletType)
            {
                return item;
            }
        }

        Debug.Log("Can not find rent bullet of type: " + bulletType);

        return null;
    }

    public override int GetRentTimeLeft(BulletType bulletType)
    {
        BulletRentInfo rentInfo = FindBulletInfo(bulletType);

        if (rentInfo == null)
        {
            return 0;
        }

        // A fresh Load makes an expired rent read as 0 rather than a cached value.
        rentInfo.Load();

        if (IsNotRentNow(rentInfo))
        {
            return 0;
        }

        return GetSecondsLeftFromInfo(rentInfo);
    }

    bool IsNotRentNow(BulletRentInfo rentInfo)
    {
        return rentInfo.isRentNow == false;
    }

    /// <summary>
    /// Period seconds minus elapsed seconds: a period converting to 3600 s that started 600.7 s ago
    /// truncates elapsed to 600 and returns 3000.
    /// </summary>
    int GetSecondsLeftFromInfo(BulletRentInfo info)
    {
        System.DateTime now = System.DateTime.Now;
        System.DateTime rentStartTime = info.GetRentStartTime();

        System.TimeSpan difference = now - rentStartTime;

        int rentSeconds = ScrOb_DailyReward.ConvertToSeconds(info.rentPeriod);

        return rentSeconds - (int)difference.TotalSeconds;
    }

    public override bool IsRented(BulletType bulletType)
    {
        // Reads the cached isRentNow, so Load runs only on this entry's first read, unlike
        // GetRentTimeLeft.
        BulletRentInfo info = FindBulletInfo(bulletType);

        if (info == null)
        {
            return false;
        }

        return info.isRentNow;
    }

    public override void Reset()
    {
        if (rentedBullets == null)
        {
            return;
        }

        foreach (var item in rentedBullets)
        {
            item.Clear();
        }
    }
}
