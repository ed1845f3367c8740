/// <summary>
/// Value-type record of one heal phase: casting and healing flags plus lives healed so far, which
/// IsHealingOver compares with a cap. It is held as a field, so its mutating methods change it in
/// place.
/// </summary>
public struct MegaBroHealStateInfo
{
    public bool isCastingSpell { get; private set; }
    public bool isHealing { get; private set; }
    public int healedLifes { get; private set; }

    public void CastStart()
    {
        isCastingSpell = true;
    }

    public void CastOver()
    {
        isCastingSpell = false;
    }

    public void HealingStart()
    {
        isHealing = true;
    }

    public void HealingOver()
    {
        isHealing = false;
    }

    public void IncreaseHealedLifes(int count)
    {
        healedLifes += count;
    }

    public bool IsHealingOver(int maxHealedLifes)
    {
        return healedLifes >= maxHealedLifes;
    }

    public void ResetInfo()
    {
        isCastingSpell = false;
        isHealing = false;
        healedLifes = 0;
    }
}
