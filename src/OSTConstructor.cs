/*
 * Picks the music player prefab that fits the active scene by build index: indices 0 and 1 take
 * the menu player, index 2 takes the boss player when an initialized LevelConfigMan reports a boss
 * room, and any other case gets the base player.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public class OSTConstructor{
 [SerializeField] MusicPlayer mainMenuPlayer;
 [SerializeField] MusicPlayer basePlayer;
 [SerializeField] MusicPlayer bossPlayer;
 
 const int MAIN_MENU_SCENE = 0;
 const int HOME_SCENE = 1;
 const int GAME_SCENE = 2;
 
 public MusicPlayer GetPlayerPref(){
  if(IsItMainMenu()){
   return mainMenuPlayer;
  }
  
  if(IsItBossRoom()){
   return bossPlayer;
  }
  
  return basePlayer;
 }

 bool IsItMainMenu(){
  int sceneIndex = GetSceneIndex();

  return sceneIndex == MAIN_MENU_SCENE 
    || sceneIndex == HOME_SCENE;
 }
 
 int GetSceneIndex(){
  return SceneManager.GetActiveScene().buildIndex;
 }

 bool IsItBossRoom(){
  int sceneIndex = GetSceneIndex();
  
  if(sceneIndex == GAME_SCENE && LevelConfigMan.isInitialized){
    return LevelConfigMan.instance.isBossRoom;
  }

  return false;
 }
}
