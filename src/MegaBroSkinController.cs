/*
 * Switches the boss's visible model between skins. SetSkin only records the wanted skin; ApplySkin
 * then hides every object in deactivateSkinObjects and shows that skin's reactor objects. The
 * component also spawns switchStateFX at its own position whenever the OnSwitchStateFXTriggered
 * animation event fires, subscribing in Start and unsubscribing in OnDestroy.
 */
using UnityEngine;

public class MegaBroSkinController : MonoBehaviour
{
    [System.Serializable]
    public class MegaBroSkinReactor
    {
        public GameObject[] activateObjects;

        public void DoReact()
        {
            for (int i = 0; i < activateObjects.Length; i++)
            {
                activateObjects[i].SetActive(true);
            }
        }
    }

    public MegaBroSkinReactor baseSkinReactor;
    public MegaBroSkinReactor invisibleSkinReactor;
    public MegaBroSkinReactor healSkinReactor;
    public MegaBroSkinReactor shamanSkinReactor;
    public MegaBroSkinReactor explosiveSkinReactor;

    [Space(6)]
    public GameObject[] deactivateSkinObjects;

    [Space(6)]
    public GameObject switchStateFX;

    private MegaBroSkin nextSkin { get; set; }

    GameObject skinObj;

    void Start()
    {
        // Only selects Base; nothing changes on screen until ApplySkin is called.
        SetSkin(MegaBroSkin.Base);
        SignOnSwitchStateFXEvent();
    }

    public void SetSkin(MegaBroSkin skin)
    {
        nextSkin = skin;
    }

    private void SignOnSwitchStateFXEvent()
    {
        MegaBroAnimatorEvents.OnSwitchStateFXTriggered += MakeFX;
    }

    public void MakeFX()
    {
        var fx = Instantiate(switchStateFX);
        fx.transform.position = transform.position;
    }

    public void ApplySkin()
    {
        var skinReactor = GetReactorOfSkin(nextSkin);
        // Hiding comes before showing, so an object listed in both places ends up active.
        for (int i = 0; i < deactivateSkinObjects.Length; i++)
        {
            deactivateSkinObjects[i].SetActive(false);
        }
        skinReactor.DoReact();
    }

    private void OnDestroy()
    {
        // The handler is removed here so the event does not keep calling this component once it is
        // destroyed.
        UnsignOnSwitchStateFXEvent();
    }

    private void UnsignOnSwitchStateFXEvent()
    {
        MegaBroAnimatorEvents.OnSwitchStateFXTriggered -= MakeFX;
    }

    private MegaBroSkinReactor GetReactorOfSkin(MegaBroSkin skin)
    {
        switch (skin)
        {
            // Any skin value without its own case falls back to the base reactor.
            default:
            case MegaBroSkin.Base:
                return baseSkinReactor;
            case MegaBroSkin.Invisible:
                return invisibleSkinReactor;
            case MegaBroSkin.Heal:
                return healSkinReactor;
            case MegaBroSkin.Shaman:
                return shamanSkinReactor;
            case MegaBroSkin.Explosive:
                return explosiveSkinReactor;
        }
    }
}
