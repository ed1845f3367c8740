/// <summary>
/// Enemy whose Hit and Death overrides are empty, so hits and death change nothing.
/// </summary>
public class ChestDestroyable : Enemy
{

  public override void Hit(int damage, BulletType type) { }

    public override void Death()
    {
    }
}
