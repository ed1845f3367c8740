/*
 * Walks the Slytherin straight at its target for up to walkTime seconds, then switches to
 * shooting. It switches early when a wall lies within one unit ahead. Update runs only while this
 * state's GameObject is active.
 */
using UnityEngine;

public class SlytherinState_Walking : SlytherinState {
    public float walkTime = 3.0f;

    private float walkingTimer;
    private float walkingSpeed = 1.0f;

    protected override void Initialize() {
        // Speed is copied from the Slytherin at each Setup.
        walkingSpeed = slytherin.speed;
    }

    private void Reset() {
        walkingTimer = 0f;
    }

    public override void PlayState() {
        // The timer restarts on every entry, so each walk lasts a full walkTime unless a wall cuts
        // it short.
        Reset();
    }

    protected override void StopState() {
        // StopState can run in Awake before Setup, when animController is still unset.
        if (isInitialized)
            animController.Stop();
    }

    // в идеале конечно писать свою систему апдейта, но так будет видно какой класс
    // получил сообщения на апдейт, что актуально при тестировании
    private void Update() {
        if (CheckTimeIsNotOver()) {
            Vector3 direction = slytherin.GetDirectionNormalized();
            if (WallInFront(direction)) {
                slytherin.SetShootingState();
                return;
            }

            Walking(direction);
            Rotate(direction);
        }
    }

    private void Walking(Vector3 direction) {
        // Sets rb.position directly. With speed 2 and walkTime 3, a walk covers at most 6 units.
        rb.position += direction * walkingSpeed * Time.deltaTime;
        animController.Walk();
    }

    private bool CheckTimeIsNotOver() {
        walkingTimer += Time.deltaTime;

        // Switching state deactivates this object, so Update stops after this frame.
        if (walkingTimer >= walkTime) {
            slytherin.SetShootingState();
            return false;
        }

        return true;
    }

    private bool WallInFront(Vector3 direction) {
        return Physics.Raycast(rb.position, direction, 1.0f, slytherin.wallMask.value);
    }
}
