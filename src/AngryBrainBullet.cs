/*
 * Picks one sprite at random when the bullet wakes, then turns that sprite a fixed step about its
 * local z axis in each LateUpdate.
 */
using System;
using UnityEngine;

public class AngryBrainBullet : EnemyBullet
{
    [Space(6)]
    public SpriteRenderer spriteRenderer;
    public float rotationSpeed;
    public Sprite[] sprites;

    private Transform spriteTransform;
    private Vector3 eulers;

    //AWAKE:

    public override void Awake()
    {
        base.Awake();
        // The integer Range excludes its upper bound, so with three sprites the index is 0, 1 or
        // 2.
        int rndIndex = UnityEngine.Random.Range(0, sprites.Length);
        spriteRenderer.sprite = sprites[rndIndex];

        //получаем пространство:
        spriteTransform = spriteRenderer.transform;

        eulers = new Vector3(0, 0, -rotationSpeed);
    }

    //UPDATE:

    private void LateUpdate()
    {
        spriteTransform.Rotate(eulers, Space.Self);
    }
}
