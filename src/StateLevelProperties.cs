/*
 * Chooses the boss's next state from its current lives and state, with rules that grow with the
 * level. CreateProperties maps a level to a rule set. GetNextStateType on that set returns either
 * the current state, meaning no change, or a new one.
 */
using UnityEngine;

public abstract class MegaBroStateLevelProperties
{
    public static MegaBroStateLevelProperties CreateProperties(int level)
    {
        switch (level)
        {
            case 0:
                return new MegaBroFirstLevelProperties();
            case 1:
                return new MegaBroSecondLevelProperties();
            case 2:
                return new MegaBroThirdLevelProperties();
            case 3:
                return new MegaBroFourthLevelProperties();
            // Levels 0 to 3 get their own rules; 4 and any other value, negative ones included,
            // use the fifth-level rules.
            default:
            case 4:
                return new MegaBroFifthLevelProperties();
        }
    }

    public abstract MegaBroStateType GetNextStateType(int curLifes,
        MegaBroStateType curStateType, bool wasHealed = false);
}

public class MegaBroFirstLevelProperties : MegaBroStateLevelProperties
{
    public override MegaBroStateType GetNextStateType(int curLifes, MegaBroStateType curStateType, bool wasHealed = false)
    {
        // Level one never changes state.
        return curStateType;
    }
}

public class MegaBroSecondLevelProperties : MegaBroStateLevelProperties
{
    public override MegaBroStateType GetNextStateType(int curLifes, MegaBroStateType curStateType, bool wasHealed = false)
    {
        // At 21 lives or more nothing changes; at 20 or fewer the result is Invisible.
        if (curLifes > 20) return curStateType;
        return MegaBroStateType.Invisible;
    }
}

public class MegaBroThirdLevelProperties : MegaBroStateLevelProperties
{
    public override MegaBroStateType GetNextStateType(int curLifes, MegaBroStateType curStateType, bool wasHealed = false)
    {
        // The healed flag skips all the life checks, including the above-20 one, and goes straight
        // to the choice below.
        if (!wasHealed)
        {
            if (curLifes > 20) return curStateType;

            if (curLifes <= 20 && curStateType != MegaBroStateType.Invisible)
                return MegaBroStateType.Invisible;

            // Reached only when the state is already Invisible, since at 20 or fewer lives any
            // other state returned above; so Heal follows Invisible once lives are 10 or fewer.
            if (curLifes <= 10 && curStateType != MegaBroStateType.Heal)
                return MegaBroStateType.Heal;
        }

        if (curStateType != MegaBroStateType.Heal)
        {
            var availableTypes = new MegaBroStateType[] 
            { MegaBroStateType.Base, MegaBroStateType.Invisible };
            // Picks Base or Invisible with equal odds; for example, 15 lives in Invisible without
            // healing can give either.
            int randomStateId = Random.Range(0, availableTypes.Length);
            return availableTypes[randomStateId];
        }

        return curStateType;
    }
}

public class MegaBroFourthLevelProperties : MegaBroStateLevelProperties
{
    public override MegaBroStateType GetNextStateType(int curLifes, MegaBroStateType curStateType, bool wasHealed = false)
    {
        if (!wasHealed)
        {
            if (curLifes > 20) return curStateType;

            if (curLifes <= 20 && curStateType != MegaBroStateType.Invisible)
                return MegaBroStateType.Invisible;

            if (curLifes <= 10 && curStateType != MegaBroStateType.Heal)
                return MegaBroStateType.Heal;
        }

        // Reached by Invisible with 11 to 20 lives, or by any state after healing; every state but
        // Heal and Shaman moves to Shaman.
        if (curStateType != MegaBroStateType.Heal && curStateType != MegaBroStateType.Shaman)
        {
            return MegaBroStateType.Shaman;
        }

        return curStateType;
    }
}

public class MegaBroFifthLevelProperties : MegaBroStateLevelProperties
{
    public override MegaBroStateType GetNextStateType(int curLifes, MegaBroStateType curStateType, bool wasHealed = false)
    {
        if (!wasHealed)
        {
            if (curLifes > 20) return curStateType;

            if (curLifes <= 20 && curStateType != MegaBroStateType.Invisible)
                return MegaBroStateType.Invisible;

            if (curLifes <= 10 && curStateType != MegaBroStateType.Heal)
                return MegaBroStateType.Heal;
        }

        if (curStateType != MegaBroStateType.Heal && curStateType != MegaBroStateType.Shaman)
        {
            return MegaBroStateType.Shaman;
        }
          
        // Reached only for Heal or Shaman. Without healing those states either return early or are
        // sent to Invisible, so Explosive needs wasHealed: healed in Heal with 6 lives gives
        // Explosive, while with 12 lives it stays Heal.
        if (curLifes <= 8 && curStateType != MegaBroStateType.Explosive)
        {
            return MegaBroStateType.Explosive;
        }

        return curStateType;
    }
}
