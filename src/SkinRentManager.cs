/*
 * Gives timed access to character skins: Rent skips purchased and default skins, reloads every
 * entry so expired records are dropped, stamps the matching entry with the current time and
 * switches the character to that skin. GetRentTimeLeft and IsRented read the same
 * PlayerPrefs-backed entries, and Reset deletes them all.
 */
using UnityEngine;

public class SkinRentManager : RentManager
{
    [System.Serializable]
    public class SkinRentInfo : RentInfo
    {
        public CharacterSkinType skinType;
    }


    public static SkinRentManager instance = null;

    public SkinRentInfo[] rentedSkins;

    void Awake()
    {
        CreateSingleton();
    }

    void CreateSingleton()
    {
        instance = this;
    }

    public override void Rent(CharacterSkinType skinType, TimePeriodTime timePeriod)
    {
        // A purchased skin returns without switching and without writing a rent record.
        if (IsSkinPurchased(skinType))
        {
            return;
        }

        if (IsSkinDefault(skinType))
        {
            return;
        }

        ReloadInfo(rentedSkins);

        SkinRentInfo info = FindSkinInfo(skinType);

        if (info == null)
        {
            // A type with no entry in rentedSkins returns silently, since this finder logs
            // nothing.
            return;
        }

        info.SetRentStartTime(System.DateTime.Now, timePeriod);
        SkinManager_Character.instance.Switch(skinType);
        Logger.Log(isDebug, "skin " + skinType + " was rented on period: " + timePeriod);
    }

    private bool IsSkinPurchased(CharacterSkinType skinType)
    {
        return ShopBase.instance.IsClothesPurchased(skinType);
    }

    private bool IsSkinDefault(CharacterSkinType skinType)
    {
        return skinType == CharacterSkinType.Default;
    }

    private SkinRentInfo FindSkinInfo(CharacterSkinType skinType)
    {
        foreach (var item in rentedSkins)
        {
            if (item.skinType == skinType)
            {
                return item;
            }
        }

        return null;
    }

    public override int GetRentTimeLeft(CharacterSkinType skinType)
    {
        SkinRentInfo rentInfo = FindSkinInfo(skinType);

        if (rentInfo == null)
        {
            return 0;
        }

        // A fresh Load makes an expired rent read as 0 seconds.
        rentInfo.Load();

        if (IsNotRentNow(rentInfo))
        {
            return 0;
        }

        int left = GetSecondsLeftFromInfo(rentInfo);

        return left;
    }

    bool IsNotRentNow(SkinRentInfo rentInfo)
    {
        return rentInfo.isRentNow == false;
    }

    /// <summary>
    /// Period seconds minus whole elapsed seconds: a period of 86400 s that started 3600 s ago
    /// leaves 82800.
    /// </summary>
    int GetSecondsLeftFromInfo(SkinRentInfo info)
    {
        System.DateTime now = System.DateTime.Now;
        System.DateTime rentStartTime = info.GetRentStartTime();

        System.TimeSpan difference = now - rentStartTime;

        int rentSeconds = ScrOb_DailyReward.ConvertToSeconds(info.rentPeriod);

        int left = rentSeconds - (int)difference.TotalSeconds;

        return left;
    }

    public override bool IsRented(CharacterSkinType skinType)
    {
        SkinRentInfo info = FindSkinInfo(skinType);

        if (info == null)
        {
            return false;
        }

        // Uses the cached state, loading only if this entry has never been loaded.
        return info.isRentNow;
    }

    public override void Reset()
    {
        // A null array means there is nothing to delete.
        if (rentedSkins == null)
        {
            return;
        }

        foreach (var item in rentedSkins)
        {
            item.Clear();
        }
    }
}
