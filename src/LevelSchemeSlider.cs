/*
 * Scrolls the level scheme horizontally. After TryToMove it waits for the container to grow wider
 * than its width at Awake, centers the home button, pauses half a real second, and then glides so
 * the current floor block is centered if the container overhangs the right edge. Once the glide
 * ends, or as soon as the user drags, LateUpdate keeps the container's x between two borders.
 * Positions are treated as left edges, with each right edge taken as position.x plus sizeDelta.x.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class LevelSchemeSlider : MonoBehaviour, IDragHandler
{
    public RectTransform container;
    private RectTransform scrollRect;

    private RectTransform homeBtnRect;
    private RectTransform currentFloorRect;

    /// <summary>
    /// Container width at Awake. A width above this is taken as the sign that the rebuilt content
    /// has been laid out.
    /// </summary>
    private float originalContainerSize;

    private float rightSideScrollRectX { get { return scrollRect.position.x + scrollRect.sizeDelta.x; } }
    private float rightSideContainerX { get { return container.position.x + container.sizeDelta.x; } }
    private float leftBorder;
    private float rightBorder;
    private bool isClamping;

    public float duration = 1;

    private void Awake()
    {
        Initialize();
    }
    private void Initialize()
    {
        scrollRect = GetComponent<RectTransform>();
        originalContainerSize = container.sizeDelta.x;
    }

    /// <summary>
    /// Clamping is switched off here so the automatic centering steps are not clamped partway.
    /// MoveAsync switches it back on when it finishes.
    /// </summary>
    public void TryToMove(GameObject _homeBtn, GameObject _currentFloorBlock)
    {
        Initialize(_homeBtn, _currentFloorBlock);
        ResetScreen();
        StartCoroutine("MoveAsync");
    }
    private void Initialize(GameObject _homeBtn, GameObject _currentFloorBlock)
    {
        homeBtnRect = _homeBtn.GetComponent<RectTransform>();
        currentFloorRect = _currentFloorBlock.GetComponent<RectTransform>();
    }
    private void ResetScreen()
    {
        isClamping = false;
    }

    private IEnumerator MoveAsync()
    {
        yield return StartCoroutine("WaitWhileNotInitialized");

        IdentifyBorders();
        CentralizeHomeBtn();
        yield return StartCoroutine("WaitSomeTime");

        if (NeedToSlide())
        {
            Vector3 oldPos = container.position;
            Vector3 newPos = GetNewPosition();

            float timer = 0f;
            // Vector3.Lerp clamps timer to 1, so the last frame lands exactly on newPos. Steps use
            // fixedDeltaTime, so with 0.02 and duration 1 the glide takes 50 frames at any frame
            // rate.
            while (timer < 1f)
            {
                timer += Time.fixedDeltaTime / duration;
                container.position = Vector3.Lerp(oldPos, newPos, timer);
                yield return null;
            }
        }

        isClamping = true;
    }
    private IEnumerator WaitWhileNotInitialized()
    {
        while (ScreenNotInitialized())
        {
            yield return null;
        }
    }
    private bool ScreenNotInitialized()
    {
        return container.sizeDelta.x <= originalContainerSize;
    }
    /// <summary>
    /// The clamp range runs from leftBorder, where the container's right edge meets the scroll
    /// rect's right edge, up to rightBorder. Example: a scroll rect at x 0 with width 800 and a
    /// container 2000 wide give borders -1200 and 800.
    /// </summary>
    private void IdentifyBorders()
    {
        rightBorder = scrollRect.position.x + scrollRect.sizeDelta.x;
        leftBorder = rightSideScrollRectX - container.sizeDelta.x;
    }
    private void CentralizeHomeBtn()
    {
        // отталкиваемся от середины экрана
        float posForHomeBtn = Screen.width / 2f;

        // делаем отступ для левой стороны кнопки
        Vector3 pos = container.position;
        // Subtracting the button's local x puts the button at the screen's horizontal middle. For
        // example, a 1080-pixel screen with the button at local x 100 puts the container at x 440.
        pos.x = posForHomeBtn - homeBtnRect.localPosition.x;
        container.position = pos;
    }
    private IEnumerator WaitSomeTime()
    {
        // A realtime wait, so it still elapses while Time.timeScale is 0.
        yield return new WaitForSecondsRealtime(0.5f);
    }
    private bool NeedToSlide()
    {
        // Slides only when the container's right edge reaches past the scroll rect's right edge.
        return GetDifference() > 0;
    }
    private float GetDifference()
    {
        return rightSideContainerX - rightSideScrollRectX;
    }
    private Vector3 GetNewPosition()
    {
        // отталкиваемся от середины экрана
        float posForBlock = Screen.width / 2f;

        // делаем отступ для левой стороны блока
        float correctPosition = posForBlock - currentFloorRect.localPosition.x;
        Vector3 newPos = container.position;
        newPos.x = correctPosition;
        return newPos;
    }

    /// <summary>
    /// Any drag ends the automatic slide and hands control to the clamp, with the borders measured
    /// now in case the slide had not measured them yet.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
        IdentifyBorders();
        isClamping = true;
        StopAllCoroutines();
    }
    private void LateUpdate()
    {
        if (isClamping)
        {
            Vector3 newPos = container.position;

            if (newPos.x < leftBorder || newPos.x > rightBorder)
            {
                newPos.x = Mathf.Clamp(newPos.x, leftBorder, rightBorder);
                container.position = newPos;
            }
        }
    }
}
