/*
 * Daily reward variants that each pick a random shop item the player does not own and rent it for
 * the configured period. CanReward makes the pick and stores it in a private field, and Apply
 * rents that stored value, so CanReward has to run first. A return of Base, DefaultDoubleBarrel or
 * Default from ShopBase means nothing is left unowned, and CanReward then reports false. The base
 * class grants nothing and always refuses.
 */
using UnityEngine;

namespace DailyRewardNamespace
{
    [System.Serializable]
    public class DailyReward
    {
        public virtual void Apply()
        {

        }

        public virtual bool CanReward()
        {
            // Refusing lets ScrOb_DailyReward fall back to its currency reward.
            return false;
        }
    }

    [System.Serializable]
    public class DailyRewardBullet : DailyReward
    {
        public TimePeriodTime timePeriod;
        private BulletType randomBulletType;

        public override bool CanReward()
        {
            // The pick is kept in this field so Apply rents the same bullet that was checked here.
            randomBulletType = ShopBase.instance.GetRandomBullet_NotBought();

            return randomBulletType != BulletType.Base;
        }

        public override void Apply()
        {
            BulletRentManager.instance.Rent(randomBulletType, timePeriod);
        }
    }

    [System.Serializable]
    public class DailyRewardWeapon : DailyReward
    {
        public TimePeriodTime timePeriod;
        private WeaponSkinType randomWeaponType;

        public override bool CanReward()
        {
            // Kept for Apply, which rents whatever this call chose.
            randomWeaponType = ShopBase.instance.GetRandomWeapon_NotBought();

            return randomWeaponType != WeaponSkinType.DefaultDoubleBarrel;
        }

        public override void Apply()
        {
            WeaponRentManager.instance.Rent(randomWeaponType, timePeriod);
        }
    }

    [System.Serializable]
    public class DailyRewardClothes : DailyReward
    {
        public TimePeriodTime timePeriod;
        private CharacterSkinType randomSkinType;

        public override bool CanReward()
        {
            // Kept for Apply, which rents whatever this call chose.
            randomSkinType = ShopBase.instance.GetRandomClothes_NotBought();

            return randomSkinType != CharacterSkinType.Default;
        }

        public override void Apply()
        {
            SkinRentManager.instance.Rent(randomSkinType, timePeriod);
        }
    }
}
