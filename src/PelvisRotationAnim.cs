/*
 * Turns the pelvis to face left (local yaw 0) or right (local yaw 180). It sets the animator's
 * walk bool true on Walk and false on Stop.
 */
using UnityEngine;

public class PelvisRotationAnim : MonoBehaviour
{

    public Animator anim;
    public Transform body;

    Transform pelvis;
    Vector3 left;
    Vector3 right;

    private void Awake()
    {
        pelvis = transform;

        right = new Vector3(0f, 180f, 0f);
        left = new Vector3(0f, 0, 0);
    }



    public void SetRotation(bool _left)
    {
        if (_left)
        {
            pelvis.localEulerAngles = left;
        }
        else
        {
            pelvis.localEulerAngles = right;
        }
    }

    public void Walk()
    {
        anim.SetBool("walk", true);
    }

    public void Stop()
    {
        anim.SetBool("walk", false);
    }
}
