/*
 * Lets events set Animator bool parameters by name through single-argument methods, such as
 * UnityEvent callbacks.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class AnimatorReactor : MonoBehaviour
{
    Animator anim;

    private void Awake()
    {
        anim = GetComponent<Animator>();
    }

    public void SetBoolTrue(string _name)
    {
        anim.SetBool(_name, true);
    }

    public void SetBoolFalse(string _name)
    {
        anim.SetBool(_name, false);
    }
}
