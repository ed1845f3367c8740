/*
 * While enabled by SetActive, swaps the head sprite each LateUpdate from the body and pelvis yaw.
 * The sprite is flipped when the pelvis is turned 180 degrees. It is off until SetActive(true),
 * because isActive starts false.
 */
using UnityEngine;

public class HeadTracer : MonoBehaviour
{
  public Transform body;
  public Transform pelvis;

  public SpriteRenderer headSpriteRenderer;

  [Space(6)]
  public Sprite lookRightSprite;
  public Sprite lookLeftSprite;

  bool isActive { get; set; }

  void LateUpdate()
  {
    if (!isActive) { return; }
    RotateHead();
  }

  void RotateHead()
  {
    float bodyRotY = body.localEulerAngles.y;
    float pelvisRotY = pelvis.localEulerAngles.y;

    if (IsLookingRight(bodyRotY, pelvisRotY))
    {
      LookRight();
    }
    else
    {
      LookLeft();
    }
  }

  /// <summary>
  /// Uses exact float tests: body yaw 0 with pelvis 180 means right, and any other body yaw needs
  /// pelvis 0. A yaw such as 179.99 matches neither.
  /// </summary>
  bool IsLookingRight(float bodyLook, float pelvisLook)
  {
    Debug.Log("BodyLook: " + bodyLook + ",   PelvisLook: " + pelvisLook);
    // if body looks forward
    if (bodyLook == 0)
    {
      return pelvisLook == 180;
    }
    else
    {
      return pelvisLook == 0;
    }
  }

  void LookLeft()
  {
    headSpriteRenderer.sprite = lookLeftSprite;
    headSpriteRenderer.flipX = IsPelvisLookRight();
  }

  void LookRight()
  {
    headSpriteRenderer.sprite = lookRightSprite;
    headSpriteRenderer.flipX = IsPelvisLookRight();
  }

  bool IsPelvisLookRight()
  {
    return pelvis.localEulerAngles.y == 180;
  }

  public void SetActive(bool state)
  {
    isActive = state;
  }
}
