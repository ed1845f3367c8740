/*
 * Decides whether a daily reward is due, using a time fetched over HTTP rather than the device
 * clock. GetTime restarts the GetTimeAsync coroutine, which downloads text, parses it into a
 * DateTime, truncates it to midnight and hands it to MakeDecision. MakeDecision compares that date
 * with the date and streak day saved in PlayerPrefs, raises the static OnTimeReceived event with
 * the result, and saves the new values only on success.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Outcome passed to OnTimeReceived: dayNumb runs from 1 to 7 on success, as saved by this code,
/// and is 0 on failure.
/// </summary>
public struct DailyRewardResultArgs{
 public DailyRewardResultArgs(int _dayNumb, bool _success, string _error = null){
  this.dayNumb = _dayNumb;
  this.success = _success;
  this.error = _error;
 }

 public int dayNumb { get; private set; } 
 public bool success { get; private set; }
 public string error { get; private set; }  // in that case, player should not receive reward
}

public class DailyRewardLoader : MonoBehaviour{
 public delegate void TimeReceived(DailyRewardResultArgs e);
 
 public static DailyRewardLoader instance = null;

 [Space(15)]
 public bool isDebug = false;
 
 int lastDayNumb;
 
 public string url = "https://time.example/GetTime.php";

 public float timeToBreak = 5f; // if there is no response from server, after that time - stop the coroutine searching it

 string prefsKeyDate = "DAILY_DATE";
 string prefsKeyDayNumb = "DAILY_DAY_NUMB";

 public static event TimeReceived OnTimeReceived;

 public static bool isInitialized{
  get{ return instance != null;}
 }

 void Awake(){
  CreateSingleton();
 }

 void CreateSingleton(){
  instance = this;
 }

 public void GetTime(){
  // Stopping by name first keeps only one request running when GetTime is called again.
  StopCoroutine("GetTimeAsync");
  StartCoroutine("GetTimeAsync");
 }

 public IEnumerator GetTimeAsync(){
  Log("Try to receive time from server: " + url);
  
  var www = new WWW(url);

  yield return www;

  float time = 0;

  // While the request reports an error, the loop waits frame by frame adding deltaTime; once past
  // timeToBreak seconds it raises a failed result and stops.
  while(www.error != null)
  {
   if(time > timeToBreak)
   {
    if(OnTimeReceived != null){
     DailyRewardResultArgs result = new DailyRewardResultArgs(0, false, "The responce from the server is too long: " + url);
     OnTimeReceived(result);
    }

    Log("FAILED: The responce from the server is too long");
    
    yield break;
   }

   time += Time.deltaTime;

   yield return null;
  }

  ParseDateTime(www.text);
 }

 /// <summary>
 /// Expects "d.m.y/h:m:s" with integer fields; a missing part or a non-number throws, and no result
 /// event is raised.
 /// </summary>
 void ParseDateTime(string data){
  string[] dataSep = data.Split('/');

  string[] date = dataSep[0].Split('.');
  int day = System.Convert.ToInt32(date[0]);
  int month = System.Convert.ToInt32(date[1]);
  int year = System.Convert.ToInt32(date[2]);

  string[] time = dataSep[1].Split(':');
  int hour = System.Convert.ToInt32(time[0]);
  int minute = System.Convert.ToInt32(time[1]);
  int second = System.Convert.ToInt32(time[2]);

  System.DateTime dateTime = new System.DateTime(year, month, day, hour, minute, second);

  Log("Time receive FROM SERVER: " + dateTime);

  MakeDecision(ConvertToStartDay(dateTime));
 }

 /// <summary>
 /// Subtracting the time of day leaves midnight, so later date differences come out in whole days.
 /// </summary>
 System.DateTime ConvertToStartDay(System.DateTime dateTime){
  System.TimeSpan timeDiff = new System.TimeSpan(dateTime.Hour, dateTime.Minute, dateTime.Second);
  
  System.DateTime startDay = dateTime - timeDiff;

  return startDay;
 }

 void MakeDecision(System.DateTime curDate){
  bool hasSavedDate = HasSavedDate();
  System.DateTime loadedDate = LoadDate(curDate);
  int loadedDayNumb = LoadDayNumb();

  int curDaysPassed = Mathf.RoundToInt((float)(curDate - loadedDate).TotalDays);

  // With no saved date, LoadDate has just saved curDate, so the difference is 0; adding one makes
  // a first launch count as a passed day and yields day 1.
  if(!hasSavedDate)
  {
   curDaysPassed ++;
  }

  DailyRewardResultArgs result;

  // Zero days gives a failure; more than one day restarts the streak at day 1; exactly one day
  // advances it, so a saved 3 becomes 4 and a saved 7 wraps to 1.
  if(curDaysPassed <= 0){
   result = new DailyRewardResultArgs(0, false, "Current day hasn't passed yet");
  }else if (curDaysPassed > 1){
   result = new DailyRewardResultArgs(1, true, null);
  }else{
   if(loadedDayNumb > 6){
    loadedDayNumb = 0;
   }

   result = new DailyRewardResultArgs(loadedDayNumb + 1, true, null );
  }

  Log("Reward must receive: " + result.success +
    "\nDay number: " + result.dayNumb +
    "\nError: " + result.error);

  if(OnTimeReceived != null){
   OnTimeReceived(result);
  }

  // Date and day are saved only on success, so a failed check leaves the stored streak unchanged.
  if(result.success){
   Save(curDate, result.dayNumb); 
  }
 }
 
 bool HasSavedDate(){
  return PlayerPrefs.HasKey(prefsKeyDate);
 }

 System.DateTime LoadDate(System.DateTime curDate){
  if(!PlayerPrefs.HasKey(prefsKeyDate)){
   PlayerPrefs.SetString(prefsKeyDate, curDate.ToString());
  }
  
  return System.DateTime.Parse(PlayerPrefs.GetString(prefsKeyDate));
 }
 
 int LoadDayNumb(){
  if(!PlayerPrefs.HasKey(prefsKeyDayNumb)){
   PlayerPrefs.SetInt(prefsKeyDayNumb, 0);
  }
  
  return PlayerPrefs.GetInt(prefsKeyDayNumb);
 }

 void Save(System.DateTime curDate, int curDayNumb){
  PlayerPrefs.SetString(prefsKeyDate, curDate.ToString());
  PlayerPrefs.SetInt(prefsKeyDayNumb, curDayNumb);
 }
 
 void Log(string line){
  if(isDebug){
   Debug.Log(line);
  }
 }

 [ContextMenu("Clean up date keys")]
 public void Reset(){
  PlayerPrefs.DeleteKey(prefsKeyDate);
  PlayerPrefs.DeleteKey(prefsKeyDayNumb);
 }
}
