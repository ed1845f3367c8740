/*
 * Enums for the ad manager's run mode and the reward an ad result grants.
 */
using UnityEngine;

public enum ADSManagerWorkMode
{
    WithoutADS, ADS_TestMode, ADS_WorkMode
}
public enum ADSResult
{
    None, TVReward, DoubleKMFReward, WheelLuckReward, SaveCheckPointReward, LoadCheckPointReward, LastChanceReward, SaveMoneyReward
}
