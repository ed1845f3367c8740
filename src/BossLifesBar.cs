using UnityEngine;
using UnityEngine.UI;

// The boss's life bar; hidden until MegaBro finds its target, then it follows lifesNormalized until the boss dies.
public class BossLifesBar : MonoBehaviour
{
    public static BossLifesBar instance;

    public GameObject bar;
    public Image fill;

    private MegaBro boss;

    private void Awake()
    {
        instance = this;
        SetActive(false);
    }

    public void SetActive(bool state)
    {
        bar.SetActive(state);
    }

    public void SetBoss(MegaBro _boss)
    {
        boss = _boss;
    }

    private void Update()
    {
        if (boss != null)
        {
            fill.fillAmount = boss.lifesNormalized;
            // MegaBro dies without lowering its lifes, so the bar goes with its death.
            if (boss.isDead) SetActive(false);
        }
    }
}
