// The host's part: the managers that the menu, home, tutorial and game scenes each hold, with the shop's assets.
using System;
using UnityEngine;

public static class Managers
{
    // What every scene holds: the sound managers, its loading screen, the player (which carries the skin managers)
    // and the shared managers (LevelConfigMan too); returns the player.
    public static GameObject Build()
    {
        GameObject sound = global::Build.Obj("SoundManager");
        SoundManager sm = sound.AddComponent<SoundManager>();
        // Prefabs.Set assigns each field named by the string, so a renamed field on SoundManager
        // or GameManager breaks only at run time.
        Prefabs.Set(sm, "sourceSFX", global::Build.Obj("SFX", sound.transform).AddComponent<AudioSource>());
        Prefabs.Set(sm, "sourceMusic", global::Build.Obj("Music", sound.transform).AddComponent<AudioSource>());

        GameObject sfx = global::Build.Obj("SFXManager");
        sfx.AddComponent<AudioSource>();
        sfx.AddComponent<SFXManager>();

        LoadingScreen loading = global::Build.Add<LoadingScreen>("LoadingScreen");
        global::Build.Text(loading.transform, "LoadingText", "Loading...");

        // The player is built before GameManager so it can be assigned to gm.player.
        GameObject player = Player.Build();
        GameManager gm = global::Build.Add<GameManager>("GameManager");
        Prefabs.Set(gm, "m_gameVersion", GameVersion.Trial);
        gm.player = player;

        global::Build.Add<MoneyManager>("MoneyManager");
        // Every scene that calls Managers.Build gets its own LevelConfigMan here.
        Levels.Build();

        GameObject boosters = global::Build.Obj("BoosterManager");
        BoosterManager bm = boosters.AddComponent<BoosterManager>();
        // An empty array, not null: there are no general boosters, only the weapon boosters added
        // below.
        bm.boosterProps = new BoosterProperties[0];
        WeaponBoosters wb = boosters.AddComponent<WeaponBoosters>();
        // The two numbers are the auto-aim and magnet-range multipliers. Crone raises only aim
        // (1.5, 1) and GoldenRush only range (1, 1.5).
        wb.properties = new[]
        {
            WeaponBooster(WeaponSkinType.Crone, 1.5f, 1f),
            WeaponBooster(WeaponSkinType.GoldenRush, 1f, 1.5f),
            WeaponBooster(WeaponSkinType.LadiesMan, 1.25f, 1.25f),
            WeaponBooster(WeaponSkinType.Bazooka, 1.25f, 1f),
        };

        ShopBase shop = global::Build.Add<ShopBase>("ShopBase");
        shop.shopCategoryContents = ShopItems();

        PurchaseManager purchases = global::Build.Add<PurchaseManager>("PurchaseManager");
        // The purchase manager points at the shop created just before it, so ShopBase must be
        // built first.
        purchases.shopBase = shop;

        ADSManager ads = global::Build.Add<ADSManager>("ADSManager");
        ads.mode = ADSManagerWorkMode.ADS_TestMode;
        ads.testID = 1000001;

        GameObject rents = global::Build.Obj("RentManagers");
        BulletRentManager bulletRents = rents.AddComponent<BulletRentManager>();
        // Each rentable bullet gets a prefs key from its enum name, such as "RENT_BULLET_Fire".
        // Base is not in the list.
        bulletRents.rentedBullets = Array.ConvertAll(RentableBullets, t => new BulletRentManager.BulletRentInfo { bulletType = t, prefsKey = "RENT_BULLET_" + t });
        SkinRentManager skinRents = rents.AddComponent<SkinRentManager>();
        // The rentable skins and weapons are the non-default items of the clothes and weapons shop
        // categories.
        skinRents.rentedSkins = Array.ConvertAll(new[] { CharacterSkinType.Beatrix, CharacterSkinType.CARL }, t => new SkinRentManager.SkinRentInfo { skinType = t, prefsKey = "RENT_SKIN_" + t });
        WeaponRentManager weaponRents = rents.AddComponent<WeaponRentManager>();
        weaponRents.rentedWeapons = Array.ConvertAll(new[] { WeaponSkinType.Crone, WeaponSkinType.GoldenRush }, t => new WeaponRentManager.WeaponRentInfo { weaponType = t, prefsKey = "RENT_WEAPON_" + t });

        DailyRewardLoader daily = global::Build.Add<DailyRewardLoader>("DailyRewardLoader");
        // The URL is copied at build time, so changing Host.TimeUrl later does not reach a loader
        // already built.
        daily.url = Host.TimeUrl;
        daily.timeToBreak = 5f;

        return player;
    }

    static WeaponBoosterProperties WeaponBooster(WeaponSkinType type, float autoAim, float magnetRange)
    {
        return new WeaponBoosterProperties { type = type, autAimMultiple = autoAim, magnetRangeMultiple = magnetRange };
    }

    /// <summary>
    /// This is a readonly static, so Host.ResetGameStatics neither snapshots nor restores it.
    /// </summary>
    static readonly BulletType[] RentableBullets = { BulletType.Fire, BulletType.Poision, BulletType.Electric, BulletType.Water, BulletType.Fraction, BulletType.Explosive, BulletType.Grenade, BulletType.Carbon };

    // The ScrOb_ShopItem assets of each shop category.
    static ShopCategoryContent[] ShopItems()
    {
        // Six categories. Only the first four have buttons in the home shop; KMF and NK are the
        // money packs.
        return new[]
        {
            Category(ShopCategoryType.bullets,
                Bullet(BulletType.Base, "BASE", PaymentType.KMF, 0, 0),
                Bullet(BulletType.Fire, "FIRE", PaymentType.KMF, 300, 50),
                Bullet(BulletType.Poision, "POISON", PaymentType.KMF, 400, 60),
                Bullet(BulletType.Electric, "ELECTRIC", PaymentType.NK, 30, 80),
                Bullet(BulletType.Water, "WATER", PaymentType.KMF, 500, 70),
                Bullet(BulletType.Fraction, "FRACTION", PaymentType.NK, 40, 0),
                Bullet(BulletType.Explosive, "EXPLOSIVE", PaymentType.KMF, 800, 120),
                Bullet(BulletType.Grenade, "GRENADE", PaymentType.NK, 60, 0)),
            Category(ShopCategoryType.clothes,
                Clothes(CharacterSkinType.Default, "DEFAULT", PaymentType.KMF, 0, null),
                Clothes(CharacterSkinType.Beatrix, "BEATRIX", PaymentType.KMF, 1000, null),
                Clothes(CharacterSkinType.CARL, "CARL", PaymentType.NK, 50, null)),
            Category(ShopCategoryType.weapons,
                Weapon(WeaponSkinType.DefaultDoubleBarrel, "DEFAULT", PaymentType.KMF, 0, null),
                Weapon(WeaponSkinType.Crone, "CRONE", PaymentType.KMF, 1500, null),
                Weapon(WeaponSkinType.GoldenRush, "GOLDENRUSH", PaymentType.Real, 1, "weapon_goldenrush")),
            Category(ShopCategoryType.pets,
                Pet("DOG", PaymentType.KMF, 0),
                Pet("CAT", PaymentType.NK, 25)),
            Category(ShopCategoryType.KMF,
                Kmf(1000, PaymentType.NK, 10, null),
                Kmf(5000, PaymentType.Real, 1, "kmf_pack_5000")),
            Category(ShopCategoryType.NK,
                Nk(10, PaymentType.KMF, 1000, null),
                Nk(100, PaymentType.Real, 1, "nk_pack_100")),
        };
    }

    static ShopCategoryContent Category(ShopCategoryType type, params ScrOb_ShopItem[] items)
    {
        return new ShopCategoryContent { category = type, items = items };
    }

    static T Item<T>(string key, string words, PaymentType payment, int price, string inAppCode) where T : ScrOb_ShopItem
    {
        // name and prefsKey share one key, and the description code is always the title code plus
        // "_DESC".
        T item = ScriptableObject.CreateInstance<T>();
        item.name = key;
        item.prefsKey = key;
        item.titleCode = words;
        item.descCode = words + "_DESC";
        item.paymentType = payment;
        item.price = price;
        item.inAppCode = inAppCode;
        return item;
    }

    static ScrOb_ShopItem Bullet(BulletType type, string id, PaymentType payment, int price, int rentPrice)
    {
        // Bullet(Fire, "FIRE", ...) yields key "SHOP_BULLET_FIRE" and title "ID_BULLET_FIRE".
        // Bullets never carry an in-app code.
        var item = Item<ScrOb_ShopItem_Bullets>("SHOP_BULLET_" + id, "ID_BULLET_" + id, payment, price, null);
        item.bulletType = type;
        // Base is the only bullet whose description code is blanked.
        if (type == BulletType.Base) item.descCode = "";
        item.rentPrice = rentPrice;
        // canRent follows the rent price: Fire at 50 can be rented, while Fraction and Grenade at
        // 0 cannot.
        item.canRent = rentPrice > 0;
        return item;
    }

    static ScrOb_ShopItem Clothes(CharacterSkinType type, string id, PaymentType payment, int price, string inAppCode)
    {
        var item = Item<ScrOb_ShopItem_Clothes>("SHOP_SKIN_" + id, "ID_SKIN_" + id, payment, price, inAppCode);
        item.skinType = type;
        return item;
    }

    static ScrOb_ShopItem Weapon(WeaponSkinType type, string id, PaymentType payment, int price, string inAppCode)
    {
        var item = Item<ScrOb_ShopItem_Weapons>("SHOP_WEAPON_" + id, "ID_WEAPON_" + id, payment, price, inAppCode);
        item.skinType = type;
        return item;
    }

    static ScrOb_ShopItem Pet(string id, PaymentType payment, int price)
    {
        return Item<ScrOb_ShopItem_Pet>("SHOP_PET_" + id, "ID_PET_" + id, payment, price, null);
    }

    static ScrOb_ShopItem Kmf(int count, PaymentType payment, int price, string inAppCode)
    {
        // All KMF packs share the title "ID_KMF_PACK", and their key comes from the count, so 1000
        // gives "BANK_KMF_1000".
        var item = Item<ScrOb_ShopItem_KMF>("BANK_KMF_" + count, "ID_KMF_PACK", payment, price, inAppCode);
        item.KMFCount = count;
        // Packs are marked consumable, unlike the bullets, skins, weapons and pets.
        item.isConsumable = true;
        return item;
    }

    static ScrOb_ShopItem Nk(int count, PaymentType payment, int price, string inAppCode)
    {
        var item = Item<ScrOb_ShopItem_NK>("BANK_NK_" + count, "ID_NK_PACK", payment, price, inAppCode);
        item.NKCount = count;
        item.isConsumable = true;
        return item;
    }
}
