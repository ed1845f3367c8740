/*
 * Holds the player's equipped bullet type and the two bullet objects built from it. At start it
 * loads the saved type; in the home scene it falls back to Base if that type is neither bought nor
 * rented. It then builds two inactive bullets under a shared parent. Changing the type destroys
 * and rebuilds both bullets, raises OnBulletChanged and saves the choice. Other code asks it for
 * an inactive bullet to fire and reads how many are ready.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BulletProperties : MonoBehaviour
{
    public string bulletPrefsKey;
    public delegate void BulletChanged(BulletType newBullet);

    public static event BulletChanged OnBulletChanged;

    /// <summary>
    /// Assigned in Start, so code reading it earlier sees null.
    /// </summary>
    public static BulletProperties instance = null;

    public BulletPropertiesScrOb[] properties;
    public BulletPropertiesScrOb bulletProps { get; set; }
    [Space(10)]
    public bool isDebug;

    Bullet bulletLeft;
    Bullet bulletRight;

    Transform bulletsParent;

    void Start()
    {
        CreateSingleton();
        Load();
        SignOnTunnelExitEvent();
        // The bullets exist only after this call, and DeactivateBullets, GetAvailable and Amount
        // all dereference them.
        SetBulletOfType(bulletProps.type, false);
    }

    void CreateSingleton()
    {
        instance = this;
    }

    public void Load()
    {
        string savedType = Loader.LoadString(bulletPrefsKey, BulletType.Base.ToString());
        // Enum.Parse throws if the saved text no longer names a BulletType member.
        BulletType type = (BulletType)System.Enum.Parse(typeof(BulletType), savedType);

        if (IsItHomeScene())
        {
            if (type != BulletType.Base)
            {
                bool purchase = ShopBase.instance.IsBulletPurchased(type);
                bool rent = BulletRentManager.instance.IsRented(type);

                if (!purchase && !rent)
                {
                    Log("Bullet (" + type + ") is Purchase = " + purchase + " and is rented = " + rent + ". Switch to BASE");
                    type = BulletType.Base;
                }
            }

        }

        bulletProps = FindPropertiesOfType(type);
    }

    bool IsItHomeScene()
    {
        string sceneName = SceneManager.GetActiveScene().name;
        return sceneName == "04 HOME";
    }

    void SignOnTunnelExitEvent()
    {
        // The static event keeps a reference to this instance until OnDestroy removes the handler.
        Control.plDoneTunnel += PlayerExitedFromTunnel;
    }

    void PlayerExitedFromTunnel(Door door)
    {
        DeactivateBullets();
    }

    public void DeactivateBullets()
    {
        bulletLeft.gameObject.SetActive(false);
        bulletRight.gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        UnsignOnTunnelExitEvent();
    }

    void UnsignOnTunnelExitEvent()
    {
        Control.plDoneTunnel -= PlayerExitedFromTunnel;
    }

    public void Save()
    {
        PlayerPrefs.SetString(bulletPrefsKey, bulletProps.type.ToString());
    }

    [ContextMenu("Reset bullets")]
    void Reset()
    {
        PlayerPrefs.SetString(bulletPrefsKey, BulletType.Base.ToString());
        Load();
    }

    public void SetBulletOfType(BulletType type, bool withSFX = true)
    {
        BulletPropertiesScrOb newBullet = FindPropertiesOfType(type);
        if (newBullet == null)
            return;

        bulletProps = newBullet;

        // The old bullets are destroyed before the fields are overwritten with new ones.
        DestroyBullets();
        CreateBullets();
        NotifyAboutNewBullet(type);

        Save();
        if (withSFX)
            SFXManager.instance.PlayApplyBulletSFX();

        Debug.Log("Bullets new setup: " + type);

    }

    void NotifyAboutNewBullet(BulletType type)
    {
        if (OnBulletChanged != null)
            OnBulletChanged(type);
    }

    public BulletPropertiesScrOb FindPropertiesOfType(BulletType type)
    {
        if (properties.Length == 0)
            return null;

        for (int i = 0; i < properties.Length; i++)
        {
            if (properties[i].type == type)
            {
                return properties[i];
            }
        }

        // An unknown type falls back to the first entry, so SetBulletOfType returns early only
        // when the array is empty.
        return properties[0];
    }

    void CreateBullets()
    {
        if (!Application.isPlaying)
            return;

        SetBulletParent();
        CreateBullet(ref bulletLeft);
        CreateBullet(ref bulletRight);

        // Pointers are set up only when that UI reports it is initialized.
        if (UIBulletPointers.isInitialized)
            UIBulletPointers.instance.Setup(bulletLeft.transform, bulletRight.transform);
    }

    void CreateBullet(ref Bullet bullet)
    {
        bullet = Instantiate(bulletProps.pref, bulletsParent).GetComponent<Bullet>();
        bullet.gameObject.SetActive(false);
    }

    void DestroyBullets()
    {
        if (bulletRight != null)
            Destroy(bulletRight.gameObject);

        if (bulletLeft != null)
            Destroy(bulletLeft.gameObject);
    }

    void SetBulletParent()
    {
        GameObject bulletParentObj = GameObject.Find("BulletsParent");
        if (bulletParentObj == null)
            bulletParentObj = new GameObject("BulletsParent");

        bulletsParent = bulletParentObj.transform;
    }

    public Bullet GetAvailable()
    {
        // Left is handed out before right. Null means both bullets are in flight.
        if (!bulletLeft.gameObject.activeInHierarchy)
            return bulletLeft;

        if (!bulletRight.gameObject.activeInHierarchy)
            return bulletRight;

        return null;
    }

    public BulletType GetEquippedType()
    {
        return bulletProps.type;
    }

    /// <summary>
    /// Counts bullets that are not active in the hierarchy: 2 when both are ready, down to 0.
    /// </summary>
    public int Amount
    {
        get
        {
            if (!bulletLeft.gameObject.activeInHierarchy && !bulletRight.gameObject.activeInHierarchy)
                return 2;

            if (bulletLeft.gameObject.activeInHierarchy && bulletRight.gameObject.activeInHierarchy)
                return 0;

            return 1;
        }
    }

    void Log(string line)
    {
        if (isDebug)
            Debug.Log(line);
    }

}
