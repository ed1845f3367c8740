/*
 * Tints the material of every child renderer by setting its _Color property; ResetColor tints
 * white. Renderers are collected once in Awake, so children added later are not tinted.
 */
using UnityEngine;

public class MaterialColorizer : MonoBehaviour
{
  private Renderer[] renderers;

  private void Awake()
  {
    Initialize();
  }

  private void Initialize()
  {
    renderers = GetComponentsInChildren<Renderer>();
  }

  public void SetColor(Color color)
  {
    foreach (var renderer in renderers)
    {
      SetColorOfMaterial(renderer.material, color);
    }
  }

  private void SetColorOfMaterial(Material material, Color color)
  {
    // set _Color property for shader of selected color
    material.SetColor("_Color", color);
  }

  public void ResetColor()
  {
    SetColor(Color.white);
  }
}
