/*
 * Lets animation events play enemy sounds by index; an index outside sounds logs an error and
 * plays nothing.
 */
using UnityEngine;

public class AnimSFX : MonoBehaviour
{

  public AudioClip[] sounds;

  [Space(6)]
  public Enemy baseEnemy;

  public void PlaySFX(int index)
  {

    if (index >= sounds.Length || index < 0)
    {
      Debug.LogError("Index out of range!");
      return;
    }

    baseEnemy.PlaySFX(sounds[index]);
  }
}
