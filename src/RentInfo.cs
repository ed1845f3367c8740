/*
 * Persists one rent in PlayerPrefs under prefsKey as RentData JSON and caches whether it is
 * active. Load reads the record, deletes it once the period has elapsed, and fills the cached
 * fields; isRentNow and GetRentStartTime call Load lazily, only on first use.
 */
using UnityEngine;

[System.Serializable]
public class RentInfo
{
    public string prefsKey;

    public System.DateTime startRentTime { get; private set; }
    public TimePeriodTime rentPeriod { get; private set; }

    bool _isRentNow = false;
    public bool isRentNow { get { return IsRentNow(); } }
    bool isNotLoaded { get { return !isLoaded; } }

    bool isLoaded = false;



    bool IsRentNow()
    {
        if (isNotLoaded)
        {
            Load();
        }

        return _isRentNow;
    }

    public void Load()
    {
        if (CheckAndSetupIfEmptyInfo())
        {
            return;
        }

        string rawData = PlayerPrefs.GetString(prefsKey);

        RentData data = JsonUtility.FromJson(rawData, typeof(RentData)) as RentData;

        // A period converting to 3600 s that started 4000 s ago is not relevant, so the key is
        // deleted and the rent reads as inactive.
        bool isRelevant = IsRentRelevant(System.DateTime.Parse(data.startRentTime), data.rentPeriod);

        if (isRelevant == false)
        {
            Clear();
            LoadedEmptyInfo();
            return;
        }

        startRentTime = System.DateTime.Parse(data.startRentTime);
        rentPeriod = data.rentPeriod;
        isLoaded = true;
        _isRentNow = true;
    }

    private bool CheckAndSetupIfEmptyInfo()
    {
        if (PlayerPrefs.HasKey(prefsKey))
        {
            return false;
        }

        LoadedEmptyInfo();
        return true;
    }

    private void LoadedEmptyInfo()
    {
        isLoaded = true;
        _isRentNow = false;
    }

    bool IsRentRelevant(System.DateTime startRent, TimePeriodTime rentTime)
    {
        System.DateTime now = System.DateTime.Now;
        int seconds = ScrOb_DailyReward.ConvertToSeconds(rentTime);

        // Elapsed time equal to the period already counts as expired.
        if ((now - startRent).TotalSeconds >= seconds)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Removes only the saved key; the cached fields keep their values until the next Load.
    /// </summary>
    public void Clear()
    {
        PlayerPrefs.DeleteKey(prefsKey);
    }

    public System.DateTime GetRentStartTime()
    {
        if (isNotLoaded)
        {
            Load();
        }

        return startRentTime;
    }

    public void SetRentStartTime(System.DateTime dateTime, TimePeriodTime period)
    {
        // Sets the cache directly but leaves isLoaded as it was, so a later lazy Load rereads the
        // record just written.
        _isRentNow = true;
        startRentTime = dateTime;
        rentPeriod = period;
        RentData data = new RentData();
        data.startRentTime = dateTime.ToString();
        data.rentPeriod = period;

        string raw = JsonUtility.ToJson(data);

        PlayerPrefs.SetString(prefsKey, raw);
    }
}
