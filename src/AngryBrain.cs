using UnityEngine;

/// <summary>
/// Hive Brain, который отходит от игрока, если тот рядом, и периодически стреляет в него.
/// </summary>
public class AngryBrain : Enemy
{
    #region FIELDS:
    #region PUBLIC:

    [Space(10)]
    [Tooltip("Прицел. Должен быть в области пасти тихоходки.")]
    public Transform muzzle;
    [Tooltip("Префаб для пули.")]
    public EnemyBullet bulletPref;
    [Header("Angry Brain properties:")]
    [Tooltip("Макс. дистанция, на которой тихоходка может стрелять.")]
    public float maxShotDistance = 20f;
    [Tooltip("Минимальная дистанция до игрока, на этой дистанции тихоходка старается отойти подальше.")]
    public float minMoveDistance = 10f;
    [Tooltip("Периодичность стрельбы.")]
    public float shootingPeriod = 2f;
    [Tooltip("Время для рандомной ходьбы в противоположную сторону от игрока.")]
    public float randomWalkTime = 2f;
    [Tooltip("Контроллер анимаций.")]
    public MobAnimControl anim;
    [Tooltip("Радар игрока.")]
    public PlayerRadar playerRadar;
    
    [Space(6)]
    public LayerMask wallMask;

    [Space(6)]
    public AudioClip deathSFX;
    public AudioClip hitSFX;
    public AudioClip shotSFX;

    #endregion PUBLIC FIELDS
    #region PRIVATE:

    /// <summary>
    /// Трансформа, которою мы кэшируем, дабы не дейстовать часто с GetComponent.
    /// </summary>
    private Transform myTransform;

    /// <summary>
    /// Твердое тело.
    /// </summary>
    private Rigidbody rb;

    /// <summary>
    /// Дистанция до игрока.
    /// </summary>
    private float distance;    

    /// <summary>
    /// Таймер для кд стрельбы.
    /// </summary>
    private float timer;

    /// <summary>
    /// Таймер для случайной ходьбы.
    /// </summary>
    private float rWalkTimer;

    /// <summary>
    /// Направление, в котором тихоходка ходит.
    /// </summary>
    private Vector3 direction;

    /// <summary>
    /// Должна ли она ходить случайнос образом?
    /// </summary>
    private bool isRandomWalk;

    /// <summary>
    /// Дельта-тайм
    /// </summary>
    private float deltaTime;

    #endregion PRIVATE FIELDS
    #endregion FIELDS

    #region UNITY METHODS:

    private void Awake()
    {
        Init();
    }

    private void Update()
    {
        if (target == null)
        {
            return;
        }

        //если труп - не действовать!
        if(isDead)
        {
            return;
        }

        //получаем дельту-тайм
        deltaTime = Time.deltaTime;

        //сбрасываем скорость
        rb.velocity = Vector3.zero;

        if (isRandomWalk)
        {
            RandomWalk();
            // During a random walk, distance is not updated, so ShotTimer uses the last measured
            // value.
            return;
        }
        
        //получаем растояние до таргета
        distance = Vector3.Distance(target.position, myTransform.position);

        //если таргет ближе чем мы предпочитаем, начинаем рандомно ходить.
        if (distance <= minMoveDistance)
        {
            // Inside minMoveDistance the enemy backs away instead of coming closer.
            StartRandomWalk();
            return;
        }
        
        //если таргет далеко, то ходим по направлению к нему:
        Walk();
    }

    #endregion UNITY METHODS

    #region ENEMY METHODS:

    private void Init()
    {
        //жизни устанавливаем:
        curLifes = lifes;
        
        //кэшируем трансформу, типо.
        myTransform = transform;

        //кэшируем твердое тело
        rb = GetComponent<Rigidbody>();

        //сбрасываем кд таймер:
        timer = 0f;

        //сбрасываем таймер для случайной походки:
        rWalkTimer = 0f;

        //сбрасываем смерть
        isDead = false;
    }

    private void StartRandomWalk()
    {
        // The vector away from the target is turned by a random angle of up to 90 degrees either
        // way, so the enemy always moves at least partly away.
        Vector3 side = target.position - myTransform.position;
        float angle = Random.Range(-90f, 90f);
        direction = Quaternion.Euler(0, angle, 0) * -side;
        direction = direction.normalized;
        isRandomWalk = true;
        rWalkTimer = 0f;        
    }

    /// <summary>
    /// Случайное перемещение, на непонятное расстояние и по непонятному направлению
    /// </summary>
    private void RandomWalk()
    {
        //если дикий рамдом закончен - отключаем!
        rWalkTimer += deltaTime;
        // The walk ends after randomWalkTime seconds, or earlier when a shot is fired.
        if(rWalkTimer >= randomWalkTime)
        {
            isRandomWalk = false;
        }

        //работаем с тамером для выстрела
        ShotTimer();

        //двигаемся!
        Move();
    }

    /// <summary>
    /// Ходьба по направлению к цели
    /// </summary>
    private void Walk()
    {        
        //работаем с таймером выстрелов
        ShotTimer();

        //обновляем направление
        direction = target.position - myTransform.position;

        //двигаемся!
        Move();
    }

    /// <summary>
    /// Обычный метод хождения - HiveBrain живой.
    /// </summary>
    public override void Move()
    {
        // Flattening y keeps movement on the floor plane, and turning follows the sign of x.
        direction.y = 0;
        Rotate();
        anim.PlayWalk();
        rb.MovePosition(rb.position + direction.normalized * speed * deltaTime);
    }
        

    /// <summary>
    /// Обработка таймера для перезарядки.
    /// </summary>
    private void ShotTimer()
    {
        //работа с таймером
        timer += deltaTime;
        // The timer resets even when out of range, so a shot can come at most once every
        // shootingPeriod seconds.
        if (timer >= shootingPeriod)
        {
            //если дистанция подходит и нет препятствий то шутимся!
            if (distance < maxShotDistance)
            {
                Attack();
            }

            //однако сбасываем в любом случае:
            timer = 0f;
            return;
        }        
    }

    public override void Attack()
    {
        // The aim is kept apart from direction, so a random walk goes on away from the target.
        Vector3 aim = target.position - muzzle.position;
        // A blocked line of sight, or an active SaveMeSystem, skips this attack but still uses up
        // the cooldown.
        if (IsWallThere(aim) || SaveMeSystem.isActive)
        {
            return;
        }
        
        Rotate();
        // The bullet itself is made later through Shot, called by an animation event.
        anim.PlayAttack();
    }

    /// <summary>
    /// Генерации пули в направлении игрока.
    /// </summary>
    public void Shot()
    {
        if (target == null)
        {
            return;
        }
        
        EnemyBullet b = GameObject.Instantiate(bulletPref);
        // The aim is taken again at fire time, so it follows the target's movement during the
        // wind-up; the brain turns to the target first, so the muzzle is on its side.
        direction = target.position - muzzle.position;
        Rotate();
        b.Shot(target.position - muzzle.position, muzzle.position);

        // Firing ends any random walk at once.
        isRandomWalk = false;
        PlaySFX(shotSFX);
    }

    private void Rotate()
    {
        if (direction.x < 0)
        {
            anim.TurnLeft();
        }
        else
        {
            anim.TurnRight();
        }
    }

    /// <summary>
    /// Получил урон
    /// </summary>
    /// <param name="damage">Урон</param>
    public override void Hit(int damage, BulletType type)
    {
        //если труп то и окровенить его не за что:
        if (isDead)
        {
            return;
        }

        //обрабатываем у родителя - меняем цвет и всё такое:
        base.Hit(damage, type);

        //базовый способ:
        curLifes -= damage;

        //а если мы умерли то:
        if (curLifes <= 0)
        {
            Death();
        }
        else
        {
            //делаем аниме
            anim.PlayHit();
            PlaySFX(hitSFX);
            ShowLifes();
        }
    }

    /// <summary>
    /// Смерть тихоходки
    /// </summary>
    public override void Death()
    {
        base.Death();
        anim.PlayDeath();
        
        //вот мы и отметили, что мы труп:
        isDead = true;

        PlaySFX(deathSFX);
    }

    /// <summary>
    /// Перерождение тихоходки, но чтобы она сразу не кидалась на игроков сканируем и пробуем перейти в Walk состояние
    /// </summary>
    public override void Rebirth()
    {
        base.Rebirth();
        anim.PlayRebirth();

        //сканируем игрока рядом:
        playerRadar.Scan();       
    }

    /// <summary>
    /// Проверка есть ли стена перед нами.
    /// </summary>
    private bool IsWallThere(Vector3 direction)
    {
        if (target == null)
        {
            return false;
        }
        
        // The ray length is the distance from the body, while its direction is measured from the
        // muzzle.
        float distance = Vector3.Distance(target.position, myTransform.position);
        //делаем луч
        if (Physics.Raycast(myTransform.position, direction, distance, wallMask))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Проверка есть ли стена перед нами по дистанции и направлению.
    /// </summary>
    private bool IsWallThere(Vector3 _direction, float _distance)
    {
        //делаем луч по заданным направлению и дистанции
        if (Physics.Raycast(transform.position, _direction, _distance, wallMask))
        {
            return true;
        }
        return false;
    }

    #endregion
}
