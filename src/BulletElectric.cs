/*
 * Chains an electric hit to nearby enemies. The struck enemy takes full damage. Enemies in a
 * sphere around the struck collider, with no wall between them and the bullet, are then gathered
 * into a list. Three rounds each take the remaining enemy nearest the main target and, on a chance
 * roll, shock it for a small extra damage. The candidate list and shock count are reset on every
 * hit, so nothing carries over between hits.
 */
using UnityEngine;
using System.Collections.Generic;

public class BulletElectric : Bullet
{
    [Space(10)]
    [Header("Electric bullet otions:")]

    public LayerMask enemyMask;
    [Range(0, 100)]
    public int addDamageChance1 = 60;
    [Range(0, 100)]
    public int addDamageChance2 = 30;
    [Range(0, 100)]
    public int addDamageChance3 = 10;

    public float electricWaveRadius = 8;
    public int addDamage = 1;

    /// <summary>
    /// Candidate list refilled by FindEnemiesOnRadius on each hit. Each shock round removes one
    /// enemy from it.
    /// </summary>
    List<Enemy> enemies = new List<Enemy>();
    private int shockCounter = 0;

    #region Collision

    public override void OnTriggerEnter(Collider other)
    {
        if (!isShooting)
            return;
       
        base.OnTriggerEnter(other);

        if (other.CompareTag("Enemy"))
        {
            Enemy enemy = other.GetComponentInParent<Enemy>();

            if (enemy == null)
                return;

            if (enemy.isDead)
                return;

            MainDamage(enemy, other);
            ExplosionWave(other);
        }
    }

    void MainDamage(Enemy enemy, Collider other)
    {
        enemy.Hit(properties.damage, properties.type);
        Log("Main: " + other.transform.parent.name);
    }

    void ExplosionWave(Collider other)
    {
        FindEnemiesOnRadius(other);
        Transform mainTarget = other.transform.parent;
        // Three rounds with falling chances, 60, 30 and 10 by default. Each round removes the
        // nearest remaining enemy whether or not its roll succeeds, so no enemy is rolled twice.
        // With only one candidate, the second and third rounds find none and return false.
        ElectricShockEnemy(ref enemies, mainTarget, addDamageChance1);
        ElectricShockEnemy(ref enemies, mainTarget, addDamageChance2);
        ElectricShockEnemy(ref enemies, mainTarget, addDamageChance3);
    }

    void FindEnemiesOnRadius(Collider other)
    {
        shockCounter = 0;
        enemies.Clear();

        Collider[] all = Physics.OverlapSphere(other.transform.position, electricWaveRadius, enemyMask.value);
        for (int i = 0; i < all.Length; i++)
        {
            // Skips the struck collider; the struck enemy and an enemy already listed are skipped
            // below, so another collider of theirs is not shocked again.
            if (all[i] != other)
            {
                // The wall ray runs from the bullet to the candidate collider, not from the struck
                // enemy.
                Vector3 dir = all[i].transform.position - transform.position;
                float dist = dir.magnitude;

                if (IsWallThere(dir, dist))
                    continue;

                Enemy enemy = all[i].GetComponentInParent<Enemy>();
                if (enemy == null || enemy == other.GetComponentInParent<Enemy>() || enemies.Contains(enemy))
                    continue;

                enemies.Add(enemy);
            }
        }
    }

    bool ElectricShockEnemy(ref List<Enemy> enemies, Transform main, int chance)
    {
        Enemy enemy = FindNearestEnemy(ref enemies, main);
        if (enemy == null)
            return false;

        enemies.Remove(enemy);

        // The float Random.Range includes both ends, so a chance of 100 always shocks. A chance of
        // 0 shocks only on an exact 0 roll.
        bool isShocked = Random.Range(0f, 100f) <= chance;
        if (!isShocked)
            return false;

        shockCounter++;
        enemy.Hit(addDamage, properties.type);
        MakeHitFX(enemy.transform.position);
        return true;
    }

    Enemy FindNearestEnemy(ref List<Enemy> enemies, Transform main)
    {
        // With this starting bound, an enemy 99999 units or more from the main target is never
        // picked. An empty list returns null.
        float minDist = 99999;
        float dist = 0;
        Enemy target = null;

        for (int i = 0; i < enemies.Count; i++)
        {
            dist = Vector3.Distance(main.position, enemies[i].transform.position);
            if (dist < minDist)
            {
                minDist = dist;
                target = enemies[i];
            }
        }
        return target;
    }

    bool IsWallThere(Vector3 _direction, float _distance)
    {
        if (Physics.Raycast(transform.position, _direction, _distance, wallMask.value))
        {
            return true;
        }

        return false;
    }

    #endregion Collision
}
