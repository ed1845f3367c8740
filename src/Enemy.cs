using System.Collections;
using UnityEngine;

/// <summary>
/// Все враги прототипа происходят от этого базового класса.
/// Хранит основную информацию: скорость, жизни, наличие коллайдеров хитбокса и коллайдера замера позиции т.д.
/// </summary>
public class Enemy : MonoBehaviour
{
    #region FIELDS
    #region PUBLIC FIELDS:

    [Space(6)]
	public Collider hitBoxCollider;
    public Collider solidCollider;
    [Space(6)]
    public GameObject rebirthFX;
    public MobLifeBar lifeBar;
    public PoisonController poisonController;

    [Space(6)]
    public float speed = 1.0f;
    public int lifes = 2;
    public int bodyDamage = 1;

    #endregion PUBLIC FIELDS
    #region PRIVATE FIELDS

    private Room curRoom;
    private Vector3 bottomLeftBorder;
    private Vector3 topRightBorder;

    #endregion PRIVATE FIELDS
    #region PROTECTED FIELDS

    protected Rigidbody rigidbody;
    protected EnemySFX sfx;

    #endregion PROTECTED FIELDS
    #region GETTERS & SETTERS

    public Transform target { get; private set; }

    /// <summary>
    /// Труп
    /// </summary>
    public bool isDead { get; protected set; }

    /// <summary>
    /// Живой
    /// </summary>
    public bool isAlive { get { return !isDead; } }

    protected int curLifes { get; set; }

    #endregion GETTERS & SETTERS
    #endregion FIELDS

    #region UNITY METHODS:

    private void OnEnable()
    {
        // Room bounds are computed one second after enabling, so the active room is already set by
        // then.
        Invoke("InitDelay", 1.0f);
        Initialize();
    }

    void Initialize()
    {        
        sfx = GetComponentInChildren<EnemySFX>();
        // A life bar is optional; enemies without one skip every bar update.
        if(lifeBar != null)
        {
            lifeBar.Initialize(this);
        }
    }

    private void OnDisable()
    {
        // Stopping this pending delay keeps a disabled enemy from taking a target later.
        StopCoroutine("SetTargetDelay");
        CancelInvoke();
    }

    public void PlaySFX(AudioClip clip)
    {
        if(sfx == null)
        {
            return;
        }
        sfx.PlaySFX(clip);
    }

    /// <summary>
    /// Вычисляет границы активной комнаты.
    /// </summary>
    private void InitDelay()
    {
        curRoom = Room.activeRoom;
        if(curRoom == null)
        {
            return;
        }
        // The room centre is shifted by half a unit on x and z before the bounds are built.
        Vector3 center = curRoom.transform.position - new Vector3(1, 0, 1) * 0.5f;
        Vector3 halfSize = curRoom.TemplateSize;
        // A 2.6 unit margin keeps enemies inside the walls; for a 20 unit room the clamp spans
        // 17.4 units on each axis.
        halfSize.x -= 2.6f;
        halfSize.z -= 2.6f;
        bottomLeftBorder = center + new Vector3(-halfSize.x/2.0f, 0, -halfSize.z / 2.0f);
        topRightBorder = center + new Vector3( halfSize.x / 2.0f, 0, halfSize.z / 2.0f);

        // Clamping in LateUpdate starts only once this is set, so for the first second enemies are
        // not held inside the room.
        rigidbody = GetComponent<Rigidbody>();
    }

    private void LateUpdate()
    {
        if (rigidbody == null)
        {
            return;
        }

        Vector3 pos = rigidbody.position;
        // Only x and z are clamped; height is left free.
        pos.x = Mathf.Clamp(pos.x, bottomLeftBorder.x, topRightBorder.x);
        pos.z = Mathf.Clamp(pos.z, bottomLeftBorder.z, topRightBorder.z);
        rigidbody.position = pos;
    }

    #endregion UNITY METHODS

    #region ENEMY METHODS:

    /// <summary>
    /// Получил урон
    /// </summary>
    /// <param name="damage">Урон</param>
    public virtual void Hit(int damage, BulletType type)
    {
    }
    
    /// <summary>
    /// Получить повреждение без типа.
    /// </summary>
    /// <param name="damage"></param>
    public void Hit(int damage)
	{
        // Dead enemies ignore untyped damage, so Death runs at most once per life.
        if(isAlive)
		{
            //наносим урон
            curLifes -= damage;

            //типо смерть
            if (curLifes <= 0)
            {
                Death();
            }
            else
            {
                ShowLifes();
            }
		}
	}

    /// <summary>
    /// Показывает текущее здоровье лайфбара
    /// </summary>
    protected void ShowLifes()
    {
        if(lifeBar != null)
        {
            lifeBar.Show();
        }
    }

    /// <summary>
    /// Получения урона через интервал delay секунд.
    /// </summary>
    /// <param name="damage"></param>
    /// <param name="delay"></param>
    public virtual void HitDelay(int damage, float delay, BulletType type)
    {
        //создаем обект нашей структуры!
        HitDelayStruct str;
        str.delay = delay;
        str.damage = damage;
        str.type = type;
        // The string form is required so Death can stop it by name. Every pending hit lands after
        // its own delay.
        StartCoroutine("HitDelayAsync", str);

        //запускаем яд
        Poison(delay);
    }

    /// <summary>
    /// Отравляет врага
    /// </summary>
    /// <param name="_duration"></param>
    void Poison(float _duration)
    {
        if (poisonController != null)
        {
            // The poison visuals last exactly as long as the delay before damage lands.
            poisonController.StartPoison(_duration);
        }
    }
    /// <summary>
    /// Код задержки нанесения урона на delay секунд.
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public virtual IEnumerator HitDelayAsync(HitDelayStruct str)
    {
        yield return new WaitForSeconds(str.delay);
        Hit(str.damage, str.type);
    }


    public struct HitDelayStruct
    {
        public int damage;
        public float delay;
        public BulletType type;
    }

    /// <summary>
    /// Сеттим задержку таргетинга с рандомом
    /// </summary>
    public virtual void SetTarget(Transform _target)
    {
        // Each call starts its own delay, so calling again quickly can end with whichever delay
        // finishes last.
        StartCoroutine("SetTargetDelay", _target);
    }

    /// <summary>
    /// Функция задержки таргетинга с рэндомом чтоб враги не действовали синхронно 
    /// </summary>
    private IEnumerator SetTargetDelay(Transform _target)
    {
        // A random wait of 0 to 0.8 seconds keeps enemies that spot the player together from
        // acting in sync.
        float rTime = Random.Range(0.0f, 0.8f);
        yield return new WaitForSeconds(rTime);
        SetTargetImmediately(_target);
    }
    
    public virtual void SetTargetImmediately(Transform _target)
    {
        target = _target;
    }

    public virtual void StartWork()
    {
        if(target == null)
        {
            return;
        }
    }    

    public virtual void Attack()
    {

    }    

    public virtual void Move()
    {
        
    }

    public virtual void StartCollisionObstacles()
    {
        
    }

    public virtual void HitPlayer(Control control)
    {
        control.Hit(bodyDamage);
    }

    /// <summary>
    /// Смерть, переопределяется у монстров.
    /// </summary>
    public virtual void Death()
	{
        if (sfx != null)
        {
            sfx.Stop();
        }
        
        // This stops any delayed poison damage that is still waiting, so a corpse takes no further
        // hits.
        StopCoroutine("HitDelayAsync");
        target = null;
        isDead = true;

        //отключаем коллайдеры:
        SetActiveColliders(false);

        //сбрасываем скорость
        Rigidbody rB = GetComponent<Rigidbody>();
        if(rB != null)
        {
            // Velocity is zeroed so the corpse does not slide after the colliders are turned off.
            rB.velocity = Vector3.zero;
        }

        //спавним награды
        KillReward rewards = GetComponent<KillReward>();
        if(rewards != null)
        { 
            rewards.SpawnRewards();
        }

        //деактивируем бар
        if (lifeBar != null)
        {
            lifeBar.Deactivate();
        }

        //отравление - отключаем:
        if(poisonController != null)
        {
            poisonController.Stop();
        }
	}

    /// <summary>
    /// Перерождение - переопределяется у монстров
    /// </summary>
    public virtual void Rebirth()
	{
        //к жизни...
        isDead = false;

        //жизни не отнимаем, ибо ресет.
        curLifes = lifes;

        //включаем коллизию, ибо оживляемся.
        SetActiveColliders(true);

        // The effect is created without a parent, so it stays where the enemy revived.
        if(rebirthFX != null)
        {
            GameObject fx = GameObject.Instantiate(rebirthFX);
            fx.transform.position = transform.position;
        }

        //деактивируем бар
        if (lifeBar != null)
        {
            lifeBar.Deactivate();
        }


    }

    /// <summary>
    /// Устанавливает состояние коллайдеров.
    /// </summary>
    /// <param name="state">true - включено</param>
    public void SetActiveColliders(bool state)
    {
        // Both colliders must be assigned, or this throws.
        hitBoxCollider.enabled = state;
        solidCollider.enabled = state;
    }

    /// <summary>
    /// Максимальная жизнь.
    /// </summary>
    public int GetFullLifes()
	{
        return lifes;
	}

    /// <summary>
    /// Текущая жизнь.
    /// </summary>
    public int GetCurrentLifes()
	{
        return curLifes;
	}

    /// <summary>
    /// Collider для хитбокса
    /// </summary>
    public Collider GetHitBoxCollider()
	{
        return hitBoxCollider;
	}

    /// <summary>
    /// Collider для проверки позиции.
    /// </summary>
    public Collider GetSolidCollider()
	{
        return solidCollider;
	}

    #endregion ENEMY METHODS
}
