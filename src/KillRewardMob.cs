/*
 * Spawns at most one reward, chosen by a single roll against the running sum of chances.
 */
using System.Collections.Generic;
using UnityEngine;

public class KillRewardMob : KillReward{
    public override void SpawnRewards(){
        if(alreadySpawned){
            return;
        }

        alreadySpawned = true;

        List<Vector3> availableDirections = GetAvailableDirections();

        GameObject reward = ChooseReward();

        if(reward != null){
            SpawnReward(reward, availableDirections);
        }
    }

    /// <summary>
    /// With chances 30 and 50, a roll of 20 picks the first, 60 picks the second, and 90 picks
    /// none, because the sums only reach 80.
    /// </summary>
    GameObject ChooseReward(){
        float randomPoint = Random.Range(0f, 100f);
        float currentChance = 0f;

        foreach(var kReward in killProps){
            currentChance += kReward.chance;

            if(randomPoint < currentChance){
                return kReward.pref;
            }
        }
        
        return null;
    }
}
