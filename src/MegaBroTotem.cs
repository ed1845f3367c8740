using UnityEngine;

/// <summary>
/// Тотем в форме Мегабро.
/// </summary>
public class MegaBroTotem : Enemy
{
    [Header("MegaBro Totem properties:")]
    [Space(6)]
    public GameObject testModel;   
    
    
    //UNITY METHODS:

    private void Awake()
    {
        // Awake sets lives only once; later revivals through Cast refill them in Rebirth instead.
        Init();
    }    

    //ENEMY METHODS:

    private void Init()
    {
        curLifes = lifes;        
    }
    
    //CUSTOM METHODS:

    /// <summary>
    /// Команда призову тотема
    /// </summary>
    /// <param name="position"></param>
    public void Cast(Vector3 position)
    {
        //ставимся на позицию:
        transform.position = position;

        //срочно возрождаемся:
        Rebirth();

        //и активируемся:
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Если тотем получил урон
    /// </summary>
    /// <param name="damage">Урон</param>
    /// <param name="type">Тип урона</param>
    public override void Hit(int damage, BulletType type)
	{
        //если труп то и окровенить его не за что:
        if(isDead)
		{
            // A dead totem ignores hits, so delayed poison damage arriving after death cannot
            // trigger a second Death.
            return;
		}

        //обрабатываем у родителя - меняем цвет и всё такое:
        base.Hit(damage, type);

        //базовый способ:
        curLifes -= damage;

        //а если мы умерли то:
        if(curLifes <= 0)
        {
            // Death only fires on the hit that crosses zero, because the dead guard above blocks
            // every later hit.
            Death();
        }
    }
    
    public override void Death()
    {
        // The base runs first, so colliders, rewards and the life bar are handled before the model
        // is hidden.
        base.Death();

        //временное решение:
        testModel.SetActive(false);

        //вот мы и отметили, что мы труп:
        isDead = true;
    }

    public override void Rebirth()
    {
        // The base turns colliders back on and refills lives; the model is shown afterwards.
        base.Rebirth();

        //а это временное решение:
        testModel.SetActive(true);

        //с возрождением всё сложнее:
        curLifes = lifes;

        //даём жизнь:
        isDead = false;
    }
}
