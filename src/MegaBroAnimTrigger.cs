/*
 * Keeps the boss model facing its target and forwards material-swap and hat-fall calls to their
 * components. Awake takes the skin controller from two levels up and the MegaBro from itself or a
 * parent, so this object must sit at that depth.
 */
using UnityEngine;

public class MegaBroAnimTrigger : MonoBehaviour
{

    public MegaBroChangeMaterial MB_changeMaterial;
    public MegaBroHat broHat;

    MegaBroSkinController skinController;
    MegaBro megaBro;

    Transform myTransform;

    void Awake()
    {
        Initialize();
        SwitchMaterialToDefault();
    }

    void Initialize()
    {
        skinController = transform.parent.parent.GetComponent<MegaBroSkinController>();
        megaBro = GetComponentInParent<MegaBro>();
        myTransform = transform;
    }

    public void SwitchMaterialToDefault()
    {
        MB_changeMaterial.SwitchToDefault();
    }

    public void SwitchMaterialToMask()
    {
        MB_changeMaterial.SwitchToMask();
    }

    public void HatFall()
    {
        broHat.DoFalling();
    }

    void Update()
    {
        if(megaBro.target != null){
            Rotate();
        }
    }
    
    void Rotate()
    {
        Vector3 dir = (megaBro.target.position - myTransform.position).normalized;
        // Only the horizontal sign matters. A target at x 3 seen from x 5 gives negative x and a
        // 180-degree yaw; exactly 0 keeps yaw 0.
        if(dir.x >= 0){
            skinController.transform.localEulerAngles = new Vector3(0, 0, 0);
        }else{
            skinController.transform.localEulerAngles = new Vector3(0, 180, 0);
        }
    }
}
