/*
 * A wall room object that shows one randomly chosen block mesh and gives it a material for the
 * level setting. Awake picks the block during instantiation, before init runs, so init can set
 * that block's material. Inner walls draw from a separate material set, and initWall records the
 * face that Room assigns.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Wall : RoomObj
{
    public List<GameObject> possibleBlocks = new List<GameObject>();
    public bool forceFirstMaterial = false;
    public bool innerWall = false;

    RoomObjType side;
    WallFace faceDir;
    int blockChosen;

    protected override void Awake()
    {
        base.Awake();

        // The int overload of Random.Range excludes the upper bound, so any listed block can be
        // chosen; every other block is hidden.
        blockChosen = UnityEngine.Random.Range(0, possibleBlocks.Count);
        possibleBlocks[blockChosen].SetActive(true);

        foreach (var block in possibleBlocks)
        {
            if (block == possibleBlocks[blockChosen]) continue;
            block.gameObject.SetActive(false);
        }
    }

    public override void init(Room _ownerRoom, LevelSetting setting)
    {
        base.init(_ownerRoom, setting);
        
        if (innerWall)
        {
            SetupInnerWallMaterials(setting);
        }
        else
        {
            SetupWallMaterials(setting);
        }
    }

    void SetupWallMaterials(LevelSetting setting)
    {
        Material[] materialsForSetting = VisualSetting.instance.getWallMaterialsForSetting(setting);
        // forceFirstMaterial pins index 0; otherwise the index is random, so 3 materials give 0, 1
        // or 2.
        possibleBlocks[blockChosen].GetComponentInChildren<MeshRenderer>().material
            = materialsForSetting[forceFirstMaterial ? 0 : UnityEngine.Random.Range(0, materialsForSetting.Length)];
    }

    void SetupInnerWallMaterials(LevelSetting setting)
    {
        Material[] materialsForSetting = VisualSetting.instance.getInnerWallMaterialsForSetting(setting);
        possibleBlocks[blockChosen].GetComponentInChildren<MeshRenderer>().material
            = materialsForSetting[forceFirstMaterial ? 0 : UnityEngine.Random.Range(0, materialsForSetting.Length)];
    }

    public void initWall(WallFace _faceDir)
    {
        faceDir = _faceDir;
    }

    public WallFace FaceDir
    {
        get
        {
            return faceDir;
        }
    }
}
