using UnityEngine;

// HUD arrows turned from the player toward each of the two bullets while they are out of the
// barrel (a bullet in the barrel is inactive).
public class UIBulletPointers : MonoBehaviour
{
    public static UIBulletPointers instance;

    public static bool isInitialized
    {
        get { return instance != null; }
    }

    public RectTransform leftPointer;
    public RectTransform rightPointer;

    private Transform leftBullet;
    private Transform rightBullet;

    private void Awake()
    {
        instance = this;
    }

    public void Setup(Transform _leftBullet, Transform _rightBullet)
    {
        leftBullet = _leftBullet;
        rightBullet = _rightBullet;
    }

    private void LateUpdate()
    {
        Point(leftPointer, leftBullet);
        Point(rightPointer, rightBullet);
    }

    private void Point(RectTransform pointer, Transform bullet)
    {
        bool show = bullet != null && bullet.gameObject.activeInHierarchy && Control.instance != null;
        pointer.gameObject.SetActive(show);

        if (!show)
        {
            return;
        }

        // Top-down camera: world x is screen right and world z is screen up.
        Vector3 dir = bullet.position - Control.instance.transform.position;
        pointer.localEulerAngles = new Vector3(0, 0, Mathf.Atan2(dir.z, dir.x) * Mathf.Rad2Deg);
    }
}
