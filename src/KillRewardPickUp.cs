/*
 * A dropped reward that builds its visual in Awake and parents itself to the current room. After
 * Setup gives it a target, it flies there in FixedUpdate and is collected while touching the
 * player. For bullet rewards a prefab is chosen by level rules. For clothes and weapon skins a
 * random unowned item is chosen, and the pickup destroys itself when none is left or no prefab
 * matches. Collection depends on type: life and armor apply only below their maximum, a bullet
 * opens a popup, currency is added, and skins are rented for 12 hours.
 */
using UnityEngine;

public class KillRewardPickUp : MonoBehaviour
{
    /// <summary>
    /// World units per second toward the target; each physics step moves speed times
    /// fixedDeltaTime.
    /// </summary>
    public float speed = 10f;
    public KillRewardType type;
    public bool isTutorial;

    /// <summary>
    /// With maxKMF, an inclusive range, because PickUp adds 1 to the exclusive upper bound of
    /// Random.Range.
    /// </summary>
    public int minKMF;
    public int maxKMF;
    public int NK;
    public int lifeCount;
    public int armorCount;
    /// <summary>
    /// Passed on to the pickup popup for bullet rewards.
    /// </summary>
    public bool fromBoss;

    public RewardBullet[] rewardBulletPrefs;
    public RewardClothes[] rewardClothesPrefs;
    public RewardWeapon[] rewardWeaponsPrefs;

    public AudioClip pickUpSFX;

    private Transform target;
    private Rigidbody rb;

    /// <summary>
    /// The three type fields are filled during Awake setup and read in PickUp.
    /// </summary>
    private BulletType bulletType;
    private CharacterSkinType clothesType;
    private WeaponSkinType weaponType;

    private void Awake()
    {
        rb = GetComponent<Rigidbody>();

        // Setup runs before Parenting. Unity defers Destroy to the end of the frame, so Parenting
        // still runs after a setup step has destroyed the object.
        SetupReward();
        Parenting();
    }

    private void SetupReward()
    {
        if (type == KillRewardType.Bullet)
        {
            SetupBulletReward();
        }
        else if (type == KillRewardType.ClothesSkin)
        {
            SetupClothesReward();
        }
        else if (type == KillRewardType.WeaponSkin)
        {
            SetupWeaponReward();
        }
    }

    private void SetupBulletReward()
    {
        // The level rule always runs, but a tutorial pickup replaces its result with Grenade.
        bulletType = GetBulletTypeByRules();

        if (isTutorial)
        {
            bulletType = BulletType.Grenade;
        }

        RewardBullet bulletPref = GetRewardBulletPrefByType(bulletType);
        // Spawned as a child so the visual moves with the pickup.
        Instantiate(bulletPref, transform);
    }

    private BulletType GetBulletTypeByRules()
    {
        BulletType[] bulletTypes = new BulletType[]
        {
            BulletType.Poision,
            BulletType.Carbon,
            BulletType.Fraction,
            BulletType.Electric,
            BulletType.Fire,
            BulletType.Explosive,
            BulletType.Grenade
        };

        int level = LevelConfigMan.levelFromZero;

        // Worked values: level 0 gives 2 types (Poision, Carbon), level 2 gives 4, level 3 gives
        // 5, and level 4 or higher gives all 7.
        int availableBulletsCount = level + 2;
        if (level >= 4)
        {
            availableBulletsCount = bulletTypes.Length;
        }

        // Random.Range with ints excludes the upper bound, so index 0 to availableBulletsCount -
        // 1.
        return bulletTypes[Random.Range(0, availableBulletsCount)];
    }

    private RewardBullet GetRewardBulletPrefByType(BulletType type)
    {
        // The first prefab whose type matches is used.
        foreach (var item in rewardBulletPrefs)
        {
            if (item.type.Equals(type))
            {
                return item;
            }
        }

        Debug.LogError($"Can not fine bullet reward with type: {type}");
        return null;
    }

    private void SetupClothesReward()
    {
        // This local hides the field of the same name. The field is set only at the end, after a
        // prefab was found.
        CharacterSkinType clothesType = ShopBase.instance.GetRandomClothes_NotBought();

        // Default means every clothes item is already owned, so there is nothing to drop.
        if (clothesType == CharacterSkinType.Default)
        {
            Destroy(gameObject);
            return;
        }

        RewardClothes clothes = FindClothesOfType(clothesType);

        if (clothes == null)
        {
            Destroy(gameObject);
            return;
        }

        Instantiate(clothes, transform);
        this.clothesType = clothesType;
    }

    private RewardClothes FindClothesOfType(CharacterSkinType clothesType)
    {
        for (int i = 0; i < rewardClothesPrefs.Length; i++)
        {
            if (rewardClothesPrefs[i].clothesType == clothesType)
            {
                return rewardClothesPrefs[i];
            }
        }

        return null;
    }

    private void SetupWeaponReward()
    {
        WeaponSkinType weaponType = ShopBase.instance.GetRandomWeapon_NotBought();

        // IsWeaponDefault destroys the object itself when it returns true; the caller only stops
        // here.
        if (IsWeaponDefault(weaponType))
            return;

        RewardWeapon weapon = FindWeaponOfType(weaponType);

        // RewardWeaponIsNull also destroys the object when no prefab matches.
        if (RewardWeaponIsNull(weapon))
            return;

        Instantiate(weapon, transform);
        this.weaponType = weaponType;
    }

    private bool IsWeaponDefault(WeaponSkinType weaponSkinType)
    {
        if (weaponSkinType == WeaponSkinType.DefaultDoubleBarrel)
        {
            Destroy(gameObject);
            return true;
        }

        return false;
    }

    private RewardWeapon FindWeaponOfType(WeaponSkinType weaponType)
    {
        for (int i = 0; i < rewardWeaponsPrefs.Length; i++)
        {
            if (rewardWeaponsPrefs[i].weaponType == weaponType)
            {
                return rewardWeaponsPrefs[i];
            }
        }

        return null;
    }

    private bool RewardWeaponIsNull(RewardWeapon rewardWeapon)
    {
        if (rewardWeapon == null)
        {
            Destroy(gameObject);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Same flow as SetupClothesReward, with the destroy steps moved into the two helper checks.
    /// </summary>
    private void SetupSkinReward()
    {
        CharacterSkinType skinType = ShopBase.instance.GetRandomClothes_NotBought();

        if (IsSkinDefault(skinType))
            return;

        RewardClothes skinReward = FindClothesOfType(skinType);

        if (RewardClothesIsNull(skinReward))
            return;

        Instantiate(skinReward, transform);
        clothesType = skinType;
    }

    /// <summary>
    /// Returns true after scheduling this object's destruction, so callers only need to return.
    /// </summary>
    private bool IsSkinDefault(CharacterSkinType skinType)
    {
        if (skinType == CharacterSkinType.Default)
        {
            Destroy(gameObject);
            return true;
        }

        return false;
    }

    private bool RewardClothesIsNull(RewardClothes skinReward)
    {
        if (skinReward == null)
        {
            Destroy(gameObject);
            return true;
        }

        return false;
    }

    private void Parenting()
    {
        // Without level config there is no current room to join, and the pickup stays where it is
        // in the hierarchy.
        if (LevelConfigMan.isInitialized)
        {
            Room room = Room.currentRoom;
            transform.SetParent(room.transform);
        }
    }

    public void Setup(Transform _target)
    {
        // The first target to be set wins, and later calls are ignored.
        if (target != null)
        {
            return;
        }

        // Life and armor stay untargeted while the player is at maximum. NotSetupped then stays
        // true, so a later Setup call can try again.
        bool isNeeded = true;
        switch (type)
        {
            case KillRewardType.Life:
                if (Control.MaximumLifes())
                {
                    isNeeded = false;
                }
                break;

            case KillRewardType.Armor:
                if (Control.MaximumArmor())
                {
                    isNeeded = false;
                }
                break;
        }

        if (isNeeded)
        {
            target = _target;
        }
    }

    public bool NotSetupped()
    {
        return target == null;
    }

    private void FixedUpdate()
    {
        if (target == null)
            return;

        // Example: speed 10 with fixedDeltaTime 0.02 moves 0.2 units per step along the normalized
        // direction.
        Vector3 moveDirection = (target.position - rb.position).normalized;
        Vector3 newPosition = rb.position + moveDirection * speed * Time.fixedDeltaTime;

        rb.MovePosition(newPosition);
    }

    /// <summary>
    /// Stay rather than Enter, so a life or armor pickup refused at full health is tried again on
    /// every physics step while the player remains in contact.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if (!other.CompareTag("Player"))
        {
            return;
        }

        PickUp();
    }

    private void PickUp()
    {
        // Life and armor destroy themselves only when they are actually applied, so the flag is
        // cleared for them here.
        bool destroyReward = true;
        switch (type)
        {
            case KillRewardType.Life:
                TryToPickUpLifes();
                destroyReward = false;
                break;

            case KillRewardType.Armor:
                TryToPickUpArmor();
                destroyReward = false;
                break;

            case KillRewardType.Bullet:
                BulletPropertiesScrOb bulletReward = BulletProperties.instance.FindPropertiesOfType(bulletType);
                // The popup is shown only if it exists, but the reward is destroyed in either
                // case.
                if (PickupPopUp.isInitialized)
                {
                    PickupPopUp.inst.fillUp(bulletReward, fromBoss);
                    PickupPopUp.inst.open();
                }
                break;

            case KillRewardType.KMF:
                // Example: minKMF 3 and maxKMF 5 give 3 to 5, and the money booster turns that
                // into 8 to 10.
                int rewardKMF = UnityEngine.Random.Range(minKMF, maxKMF + 1);
                if (BoosterManager.clothes_moneyBooster)
                {
                    rewardKMF += 5;
                }
                MoneyManager.instance.AddSessionKMF(rewardKMF);
                break;

            case KillRewardType.NK:
                MoneyManager.instance.AddSessionNK(NK);
                break;

            case KillRewardType.ClothesSkin:
                // The rent period is fixed at 12 hours, using the type stored in
                // SetupClothesReward.
                SkinRentManager.instance.Rent(clothesType, TimePeriodTime._12Hours);
                break;

            case KillRewardType.WeaponSkin:
                WeaponRentManager.instance.Rent(weaponType, TimePeriodTime._12Hours);
                break;
        }

        if (destroyReward)
        {
            DestroyReward();
        }
    }

    private void DestroyReward()
    {
        // Hidden at once, so no other contact before the deferred Destroy takes the reward again.
        gameObject.SetActive(false);
        Destroy(gameObject);

        if (pickUpSFX)
        {
            SFXManager.PlaySFX(pickUpSFX);
        }
    }

    private void TryToPickUpLifes()
    {
        // Compares the static life count against the booster-aware maximum. At or above the
        // maximum nothing happens and the pickup stays.
        if (Control.lifes < BoosterManager.GetMaxLifes())
        {
            Control.instance.RepairLife(lifeCount);
            DestroyReward();
        }
    }

    private void TryToPickUpArmor()
    {
        if (Control.armor < BoosterManager.GetMaxArmor())
        {
            Control.instance.RepairArmor(armorCount);
            DestroyReward();
        }
    }
}
