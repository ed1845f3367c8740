/*
 * Test hook that turns on the loader's debug logging and turns it off again when any result
 * arrives; Reset clears the loader's saved reward keys.
 */
using UnityEngine;

public class DailyRewardTester : MonoBehaviour{
 void OnEnable(){
  DailyRewardLoader.OnTimeReceived += RewardsReceived;
 }
 
 void OnDisable(){
  DailyRewardLoader.OnTimeReceived -= RewardsReceived;
 }

 public void GetRewardTest(){
  if(!DailyRewardLoader.isInitialized){
   return;  
  }

  DailyRewardLoader.instance.isDebug = true;
 }

 void RewardsReceived(DailyRewardResultArgs e){
  DailyRewardLoader.instance.isDebug = false;
 } 

 public void Reset(){
  if(DailyRewardLoader.isInitialized){
   DailyRewardLoader.instance.Reset();
  }
 }
}
