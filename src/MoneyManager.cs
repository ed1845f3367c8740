/*
 * Tracks two currencies, KMF and NK, each as a saved permanent balance plus a session balance
 * earned during a run. Permanent values load from PlayerPrefs on Start, and every permanent change
 * is written back at once. Session money becomes permanent only through ConvertSessionToPermanent.
 * The _ForEnd totals record what the run earned and survive ResetSession until ResetAllSessionInfo
 * clears them.
 */
using UnityEngine;

public class MoneyManager : MonoBehaviour
{
    // Singleton Pattern
    public static MoneyManager instance = null;

    // Debug
    [Space(3 * 2)]
    public bool isDebug = false;

    private const string PREF_KEY_KMF = "KMF";
    private const string PREF_KEY_NK = "NK";

	#region PROPERTIES

	public static bool isInitialized
	{
		get { return instance != null; }
	}

    public static int KMF { get; private set; }
    public static int NK { get; private set; }

    public static int KMFsession { get; private set; }
    public static int NKsession { get; private set; }

    public static int KMFTotal
    {
        get { return GetTotalKMF(); }
    }

    public static int NKtotal
    {
        get { return GetTotalNK(); }
    }

    public static int KMF_ForEnd { get; private set; }
    public static int NK_ForEnd { get; private set; }

    #endregion

    // money for starting on pro version
    public int proVersionNK = 100;

    private void Awake()
    {
        CreateSingleton();
    }

    void CreateSingleton()
    {
        // Overwrites any earlier instance, so the newest MoneyManager wins.
        instance = this;
    }

    private void Start()
    {
        Load();
    }

    private void Load()
    {
        int premiumStarterNK = 0;

        // Runs from Start, after the Awake of objects loaded with the scene, so GameManager's
        // edition is readable here.
        if (GameManager.isProVersion)
        {
            // Pro editions pass proVersionNK to the loader as the starting NK value.
            premiumStarterNK = proVersionNK;
        }
        
        NK = Loader.LoadInteger(PREF_KEY_NK, premiumStarterNK);
        KMF = Loader.LoadInteger(PREF_KEY_KMF, 0);
    }

    public void AddKMF(int value)
    {
        KMF += value;
        Save();
    }

    public void AddNK(int value)
    {
        NK += value;
        Save();
    }

    public void SpendKMF(int value)
    {
        KMF -= value;
        // Spending clamps at zero, so spending 30 from 20 leaves 0 rather than -10.
        KMF = Mathf.Max(0, KMF);
        Save();
    }

    public void SpendNK(int value)
    {
        NK -= value;
        NK = Mathf.Max(0, NK);
        Save();
    }

    #region SESSION

    public void AddSessionKMF(int value)
    {
        KMFsession += value;
        // The _ForEnd totals grow alongside the session totals but ResetSession leaves them alone,
        // so they still show the run's earnings after conversion.
        KMF_ForEnd += value;
    }

    public void AddSessionNK(int value)
    {
        NKsession += value;
        NK_ForEnd += value;
    }

    public void ConvertSessionToPermanent()
    {
        Debug.Log("Money converted;");
        // Goes through AddKMF and AddNK so the new totals are saved; ResetSession then zeroes the
        // session so the same money cannot be converted twice.
        AddKMF(KMFsession);
        AddNK(NKsession);
        ResetSession();
    }

    // during the session

    public void ResetSession()
    {
        KMFsession = 0;
        NKsession = 0;
    }

    #endregion

    public bool SpendKMFForSave(int price)
    {
        // Affordability counts session plus permanent KMF; for example, 30 in session and 50
        // permanent cover a price of 70.
        if (KMF + KMFsession < price)
        {
            Log("Dont have enough money!");
            return false;
        }

        // pay up from session balance
        if (KMFsession >= price)
        {
            KMFsession -= price;
            // Paying only from session money changes nothing saved, so no Save is needed.
            return true;
        }

        // if price > than session balance - spend permanent money also
        int subPrice = price - KMFsession;
        KMFsession = 0;
        KMF -= subPrice;
        Save();

        return true;
    }

    private void Save()
    {
        PlayerPrefs.SetInt(PREF_KEY_KMF, KMF);
        PlayerPrefs.SetInt(PREF_KEY_NK, NK);
    }

    // --------------------------------------------------------------------

    private static int GetTotalKMF()
    {
        Debug.Log("KMF: " + KMF + ", KMFSession: " + KMFsession);
        return KMF + KMFsession;
    }

    private static int GetTotalNK()
    {
        return NK + NKsession;
    }

    [ContextMenu("Delete keys")]
    public void Reset()
    {
        PlayerPrefs.DeleteKey(PREF_KEY_NK);
        PlayerPrefs.DeleteKey(PREF_KEY_KMF);
        Debug.Log("Money info was deleted");
    }

    void Log(string line)
    {
        if (isDebug)
        {
            Debug.Log(line);
        }
    }

    public void DoubleMoneySession()
    {
        // Doubling also overwrites the _ForEnd totals with the doubled session values; for
        // example, 25 session KMF becomes 50 in both.
        KMFsession *= 2;
        NKsession *= 2;
        KMF_ForEnd = KMFsession;
        NK_ForEnd = NKsession;
    }

    public void ResetAllSessionInfo()
    {
        ResetSession();
        KMF_ForEnd = 0;
        NK_ForEnd = 0;
    }

}
