/*
 * Base for the rent managers, with one no-op virtual Rent, GetRentTimeLeft and IsRented overload
 * per item kind. Each subclass overrides only its own kind, and the other kinds return 0 or false.
 * ReloadInfo calls Load on every entry, which refreshes the cached state and deletes expired
 * records.
 */
using UnityEngine;

public class RentManager : MonoBehaviour
{
    public bool isDebug = false;


    public void ReloadInfo(RentInfo[] rentedItems)
    {
        foreach (var item in rentedItems)
        {
            item.Load();
        }
    }

    public virtual void Rent(BulletType bulletType, TimePeriodTime timePeriod)
    { }

    public virtual void Rent(WeaponSkinType weaponType, TimePeriodTime timePeriod)
    { }

    public virtual void Rent(CharacterSkinType skinType, TimePeriodTime timePeriod)
    { }

    public virtual int GetRentTimeLeft(BulletType bulletType)
    { return 0; }

    public virtual int GetRentTimeLeft(WeaponSkinType weaponType)
    { return 0; }

    public virtual int GetRentTimeLeft(CharacterSkinType skinType)
    { return 0; }


    public virtual bool IsRented(BulletType bulletType)
    { return false; }

    public virtual bool IsRented(WeaponSkinType weaponType)
    { return false; }

    public virtual bool IsRented(CharacterSkinType skinType)
    { return false; }

    public virtual void Reset()
    { }
}
