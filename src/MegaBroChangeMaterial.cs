/*
 * Swaps every mesh on this object and its children between a default and a mask material.
 * ContextMenu also exposes both swaps in the Inspector.
 */
using UnityEngine;

public class MegaBroChangeMaterial : MonoBehaviour
{

    public Material defMaterial;
    public Material maskMaterial;

    [ContextMenu("Switch to default")]
    public void SwitchToDefault()
    {
        ChangeMaterialTo(defMaterial);
    }

    [ContextMenu("Switch to mask")]
    public void SwitchToMask(){
        ChangeMaterialTo(maskMaterial);
    }

    /// <summary>
    /// Covers plain and skinned renderers alike, replacing each renderer's material with the given
    /// one.
    /// </summary>
    void ChangeMaterialTo(Material mat)
    {
        MeshRenderer[] meshes = GetComponentsInChildren<MeshRenderer>();

        for (int i = 0; i < meshes.Length; i++){
            meshes[i].material = mat;
        }

        SkinnedMeshRenderer[] skinnedMeshes = GetComponentsInChildren<SkinnedMeshRenderer>();

        for (int i = 0; i < skinnedMeshes.Length; i++){
            skinnedMeshes[i].material = mat;
        }
    }

}
