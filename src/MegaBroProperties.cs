/*
 * Serializable settings classes, one per state name, filled in through the Unity Inspector; the
 * invisible and shaman controllers read theirs through a props field. MegaBroProperties is an
 * empty common base.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class MegaBroBaseStateProperties : MegaBroProperties
{
    public float speed;
    public float maxDistance;
}

[System.Serializable]
public class MegaBroInvisStateProperties : MegaBroProperties
{
    /// <summary>
    /// Multiplied by Time.deltaTime each frame of the underground walk; minDistance and maxDistance
    /// bound the rolled walk length, both ends included.
    /// </summary>
    public float undgrndSpeed;
    public float restDuration;
    public float minDistance;
    public float maxDistance;
}

[System.Serializable]
public class MegaBroHealStateProperties : MegaBroProperties
{
    public float restDuration = 1f;

    public MegaBroTotem totemPref;
    [Space(6)]
    public int countOfTotems = 4;
    [Space(6)]
    public float healPeriod = 2f;
    public int maxHealLifes = 20;
    public int healLifes = 1;
    public float minDistance;
    public float maxDistance;
}

[System.Serializable]
public class MegaBroShamanStateProperties : MegaBroProperties
{
    public float restDuration = 1f;
    /// <summary>
    /// maxEnemyDistance is also the range over which spawn directions are checked against wallMask.
    /// </summary>
    public float minEnemyDistance;
    public float maxEnemyDistance;
    [Space(6)]
    public float maxWalkDistance;
    public float speed;
    [Space(6)]
    public List<Enemy> enemyPrefs = new();
    /// <summary>
    /// Both counts are inclusive in the cast roll.
    /// </summary>
    public int minEnemyCount = 3;
    public int maxEnemyCount = 5;
}


[System.Serializable]
public class MegaBroExplosiveStateProperties : MegaBroProperties
{
    public float restDuration = 1f;

    [Space(6)]
    public float speed;
    [Space(6)]
    public float maxDistance;
}

public class MegaBroProperties
{ 

}
