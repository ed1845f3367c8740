/*
 * Wandering trader that walks between the child transforms of routeParent, moving its Rigidbody
 * each frame. It rests for a random time, walks to a nearby route point, then rests again. While
 * the player is inside its HighlightedItem trigger it stops and turns toward the player, and the
 * static isTraderZone flag tells stands to stay inactive. Enabling it places it on a random route
 * point and subscribes to the trigger; disabling unsubscribes and clears both zone flags.
 */
using UnityEngine;

public class RoboTrader : MonoBehaviour
{
    /// <summary>
    /// Static, so stands can read it without a reference; every trader shares it, and the last one
    /// to change it wins.
    /// </summary>
    public static bool isTraderZone { get; private set; }
    public bool isBlocked { get; set; }

    public float minRestDuration;
    public float maxRestDuration;

    [Space(3 * 2)]

    public float speed;

    [Space(3 * 2)]

    public Transform routeParent;

    public RoboTraderAnimController animController;
    public RoboTraderNotes notes;
    public HighlightedItem highlightedTrigger;
    
    private Control player;
    private Rigidbody rb;

    private Transform[] route;

    private Transform target;

    private Vector3 direction;

    private bool isWalking;
    private bool inActivatingZone;

    private float timer;
    private float restTime;

    private int routeIndex;

    private void Awake()
    {
        rb = GetComponent<Rigidbody>();
    }

    private void Start()
    {
        player = FindObjectOfType<Control>();

        if (player == null)
        {
            Debug.LogError("Player is not found!");
        }
    }

    private void OnEnable()
    {
        // The route is built on the first enable and reused after that.
        if (route == null)
        {
            DefineRoute();
        }

        // With no route points, enabling stops here without subscribing to the trigger events.
        if (route.Length == 0)
        {
            return;
        }

        // Int Random.Range excludes the upper bound, so any index from 0 to Length-1 can be
        // picked.
        routeIndex = Random.Range(0, route.Length);
        target = route[routeIndex];
        rb.position = target.position;

        isBlocked = false;
        isWalking = false;

        StartResting();

        highlightedTrigger.OnTriggerZoneEntered += ZoneTriggeredEnter;
        highlightedTrigger.OnTriggerZoneExited += ZoneTriggeredExit;
    }

    private void OnDisable()
    {
        highlightedTrigger.OnTriggerZoneEntered -= ZoneTriggeredEnter;
        highlightedTrigger.OnTriggerZoneExited -= ZoneTriggeredExit;
        inActivatingZone = false;
        isTraderZone = false;
    }

    void DefineRoute()
    {
        route = new Transform[routeParent.childCount];

        for (int i = 0; i < routeParent.childCount; i++)
        {
            route[i] = routeParent.GetChild(i);
        }
    }

    private void Update()
    {
        // Facing the player outranks everything, including isBlocked, and the walking and resting
        // timers pause meanwhile.
        if (inActivatingZone)
        {
            LookAtPlayer();
            return;
        }

        if (isBlocked)
        {
            return;
        }
        
        if (isWalking)
        {
            Walk();
            return;
        }

        Rest();
    }

    void StartWalking()
    {
        isWalking = true;
        // Picks the previous, same or next index; for example, at index 3 of 6 it picks from 2 to
        // 4, and at 0 it picks 0 or 1.
        routeIndex = Random.Range(Mathf.Max(routeIndex - 1, 0), Mathf.Min(routeIndex + 2, route.Length));
        routeIndex = ClampIndex(routeIndex);

        target = route[routeIndex];
        // The direction is fixed when the walk starts and is not recomputed on the way.
        direction = (target.position - rb.position).normalized;

        animController.WalkAnim();
    }

    void Walk()
    {
        float path = speed * Time.deltaTime;

        // When this frame's step reaches or passes the target, resting starts, but the step below
        // still runs this frame.
        if (path >= Vector3.Distance(rb.position, target.position))
        {
            StartResting();
        }

        animController.Rotate(direction);
        rb.MovePosition(rb.position + direction * path);
    }

    void StartResting()
    {
        isWalking = false;
        timer = 0;
        restTime = Random.Range(minRestDuration, maxRestDuration);

        // StartResting also runs from OnEnable, possibly before the animation controller has
        // initialised, hence the check.
        if (animController.isInitialized)
        {
            animController.IdleAnim();
        }
    }

    void Rest()
    {
        timer += Time.deltaTime;

        if (timer >= restTime)
        {
            StartWalking();
        }
    }

    int ClampIndex(int index)
    {
        // Only a pick equal to the current target is bumped; for example, staying at 3 becomes 4,
        // and an index equal to Length wraps to 0.
        if (target == route[index])
        {
            index++;
        }

        if (index >= route.Length)
        {
            index = 0;
        }

        return index;
    }

    void ZoneTriggeredEnter()
    {
        inActivatingZone = true;
        isTraderZone = true;
    }

    void ZoneTriggeredExit()
    {
        inActivatingZone = false;
        isTraderZone = false;
    }

    void LookAtPlayer()
    {
        Vector3 directionToPlayer = (player.transform.position - rb.position).normalized;

        animController.Rotate(directionToPlayer);
    }
}
