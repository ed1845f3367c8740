/*
 * Base popup screen driven by an Animator: open activates the direct children and fires the in
 * trigger, close fires out, and doneOut deactivates the children again. isShown follows open and
 * doneOut only, so close and instantClose leave it unchanged.
 */
using UnityEngine;

public class UiScreen : MonoBehaviour
{
    public Animator anim;

    protected bool isShown = false;

    public virtual void close()
    {
        anim.SetTrigger("out");
    }
    public virtual void open()
    {
        foreach (Transform child in this.transform)
        {
            child.gameObject.SetActive(true);
        }

        anim.SetTrigger("in");

        isShown = true;
    }

    public virtual void doneOut()
    {
        foreach (Transform child in this.transform)
        {
            child.gameObject.SetActive(false);
        }

        isShown = false;
    }

    public virtual void instantClose()
    {
        anim.SetTrigger("close");
    }

    public virtual void closePopUpBtnClick()    // Close this popup from button
    {
        close();
    }
}
