/*
 * The private Step method plays labBiomStepSFX through SFXManager.
 */
using UnityEngine;

public class PelvisSFX : MonoBehaviour
{

  public AudioClip labBiomStepSFX;
  public AudioClip libBiomStepSFX;
  public AudioClip canalBiomStepSFX;


  private void Step()
  {
    SFXManager.PlaySFX(labBiomStepSFX);
  }
}
