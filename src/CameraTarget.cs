using UnityEngine;

/// <summary>
/// Makes this object follow Control's cameraTarget, and looks it up again each frame until one is
/// found.
/// </summary>
public class CameraTarget : MonoBehaviour {
    private Transform cameraTarget;
    private Transform myTransform;

    private void Awake()
    {
        myTransform = transform;
    }

    private void Start()
    {
        Control myControl = FindObjectOfType<Control>();

        if (myControl == null)
        {
            Debug.LogError("Cant find any Control.cs sctipt on scene");
            return;
        }

        cameraTarget = myControl.cameraTarget;
    }

    private void Update()
    {
        if (cameraTarget == null)
        {
            Control myControl = FindObjectOfType<Control>();

            if (myControl == null)
            {
                return;
            }

            cameraTarget = myControl.cameraTarget;
            // Skips the move on the frame the target is found, so it first follows on the next
            // frame.
            return;
        }

        myTransform.position = cameraTarget.position;
    }
}
