/*
 * Drives an Animator with in and out triggers. doneIn and doneOut raise goneInEvent and
 * goneOutEvent, and do nothing when nobody subscribes.
 */
using System;
using UnityEngine;
public class Sucker : MonoBehaviour {
    public Animator anim;

    public event Action goneInEvent;
    public event Action goneOutEvent;

    public void makeIn() {
        anim.SetTrigger("in");
    }
    public void doneIn() {
        if (goneInEvent != null) {
            goneInEvent();
        }
    }
    public void makeOut() {
        anim.SetTrigger("out");
    }
    public void doneOut() {
        if (goneOutEvent != null) {
            goneOutEvent();
        }
    }
}
