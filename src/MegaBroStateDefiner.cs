/// <summary>
/// Returns MegaBroStateType.Base whatever lifes, armor, state and level are passed.
/// </summary>
public class MegaBroStateDefiner
{
    public static MegaBroStateType DefineState(int lifes, int armor, MegaBroStateType state, int level)
    {
        return MegaBroStateType.Base;
    }
}
