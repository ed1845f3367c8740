/*
 * Launches a spawned reward with a random impulse and marks it landed once its rigidbody nearly
 * stops.
 */
using UnityEngine;

public class KillRewardController : MonoBehaviour{
  public float minPower;
  public float maxPower;
  [Space(6)] 
  public bool playOnAwake = false;
 
 Rigidbody rb;
 bool isRewarded;

 bool isLanded;

 Control player;
 
 void Awake(){
  rb = GetComponent<Rigidbody>();

  if(playOnAwake){
   isLanded = true; 
  }
 }

 public void Fly(Vector3 direction){
  if(isRewarded){
   return;
  }

  // Fixing y at 0.4 before normalizing gives a steady upward tilt; with no rotation, (1,0,0)
  // becomes about (0.93,0.37,0).
  direction.y = 0.4f;

  direction = transform.TransformDirection(direction).normalized;

  float power = Random.Range(minPower, maxPower);

  rb.AddForce(direction * power, ForceMode.Impulse);

  isLanded = false;
 }

 void Update() {
  if(isLanded){ return; }

  if(rb.velocity.magnitude != 0){
   if(rb.velocity.magnitude < 0.1f){
    isLanded = true;
   }
  }
 }
}
