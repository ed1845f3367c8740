/*
 * Relays CastIsOver and RebirthSkill from its own GameObject to the linked SadSlug.
 */
using UnityEngine;

public class SadSlugAnimTrigger : MonoBehaviour
{
    public SadSlug baseEnemy;

    public void CastIsOver()
    {
        baseEnemy.CastIsOver();
    }

    public void RebirthSkill()
    {
        baseEnemy.RebirthSkill();
    }
}
