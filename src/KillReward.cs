/*
 * Spawns pickup prefabs: it finds directions free of walls by raycast, rolls each
 * KillRewartProperties chance independently, and launches each winner along a random free
 * direction through its KillRewardController. alreadySpawned limits the spawn to once per
 * instance.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class KillRewartProperties{
    public GameObject pref;
    /// <summary>
    /// Percent chance; a value of 100 skips the roll.
    /// </summary>
    [Range(0,100)]
    public float chance;
}

public class KillReward : MonoBehaviour{
    public LayerMask wallMask;
    public KillRewartProperties[] killProps;
    public float maxDistance = 3.0f;

    protected bool alreadySpawned = false;
    
    public virtual void SpawnRewards(){
        if(alreadySpawned){
            return;
        }

        alreadySpawned = true;

        List<Vector3> availableDirections = GetAvailableDirections();

        if(availableDirections.Count == 0){
            Debug.LogError("Can not find any available directions.");
            return; 
        }

        // Each entry is rolled separately, so one call can spawn several rewards.
        for (int i = 0; i < killProps.Length; i++){
            if(!DoSpawn(killProps[i])){
                continue;
            }

            SpawnReward(killProps[i].pref, availableDirections);
        }
    }

    protected List<Vector3> GetAvailableDirections(){
        Vector3[] directions = Directions.EightDirections;
        List<Vector3> availableDirs = new List<Vector3>();

        for(int i = 0; i < directions.Length; i++){
            if(!IsWallThere(directions[i], maxDistance)){
                availableDirs.Add(directions[i]);
            }
        }

        if(availableDirs.Count == 0){
            Debug.LogError("Can not find any available directions.");
        }

        return availableDirs;
    }

    /// <summary>
    /// Rolls 0 to 100 and spawns when the roll is below the chance; an active matching booster adds
    /// 3 points, so a chance of 20 passes on rolls under 23. The prefab must carry KillRewardPickUp
    /// unless its chance is 100.
    /// </summary>
    bool DoSpawn(KillRewartProperties props){
        if(props.chance == 100){
            return true;
        }

        float rand = Random.Range(0, 100f);
        
        KillRewardPickUp pickUp = props.pref.GetComponent<KillRewardPickUp>();

        if(BoosterManager.clothes_nkBooster  && pickUp.type == KillRewardType.NK){
            return rand < props.chance + 3f;
        }

        if(BoosterManager.clothes_bulletBooster  && pickUp.type == KillRewardType.Bullet){
            return rand < props.chance + 3f;
        }
        
        return rand < props.chance;
    }

    bool IsWallThere(Vector3 direction, float distance){
        // The ray starts 0.3 above the origin, the same height rewards spawn at, and hits only
        // layers in wallMask.
        if (Physics.Raycast(transform.position + Vector3.up * 0.3f, direction, distance, wallMask.value)){
            return true;
        }

        return false;
    }

    protected void SpawnReward(GameObject pref, List<Vector3> directions){
        int randomDirNumb = Random.Range(0, directions.Count);
        
        GameObject spawned = Instantiate(pref);
        spawned.transform.position = transform.position + Vector3.up*0.3f;
        spawned.GetComponent<KillRewardController>().Fly(directions[randomDirNumb]);
    }

}
