/*
 * Mutable record for the explosive state. It holds a moving flag checked by FixedUpdate and a
 * walked distance that IsWalkedLong compares against a leg length, reset at each new leg.
 */
using UnityEngine;

public class MegaBroExplosiveStateInfo
{

    float walkedDistance;
    public bool isMovingAndShooting {get; private set;}

    public void MoveStart(){
        isMovingAndShooting = true;
    }

    public void MoveOver(){
        isMovingAndShooting = false;
    }

    public void IncreaseWalkedDistance(float step)
    {
        walkedDistance += step;
    }

    public bool IsWalkedLong(float maxDistance)
    {
        return walkedDistance >= maxDistance;
    }

    public void ResetWalkedDistance()
    {
        walkedDistance = 0;
    }

    public void Reset()
    {
        isMovingAndShooting = false;
        walkedDistance = 0;
    }
}
