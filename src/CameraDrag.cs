/*
 * Pans the target along x while the left mouse button is held, converting pixel motion into world
 * units from the main orthographic camera's size. It does nothing while a dialogue, choice,
 * inventory or menu is open.
 */
using UnityEngine;

public class CameraDrag : MonoBehaviour
{
    public Transform target;
    Vector2 lastPosition, targetPosition, cameraSize;
    // Start is called before the first frame update
    void Start()
    {
        calculateCameraSize();
    }
    void calculateCameraSize()
    {
        // This is the half-width in world units: orthographic size 5 on a 1920x1080 screen gives
        // 5*1920/1080 ≈ 8.89. It is computed only once, in Start.
        float width = Camera.main.orthographicSize * Screen.width / Screen.height;
        cameraSize = new Vector2(width, Camera.main.orthographicSize);
    }
    // Update is called once per frame
    void Update()
    {
        if (DialogManager.inChoice == false && DialogManager.inDialogue == false && UiInventoryButtons.inventoryOpen == false && UiInventoryButtons.menuOpen == false)
        {
            if (Input.GetMouseButtonDown(0)) lastPosition = Input.mousePosition;
            else if (Input.GetMouseButton(0))
            {
                targetPosition = target.position;
                // Full view width / screen width gives world units per pixel; on that screen,
                // moving the pointer left by 108 pixels adds 108*17.78/1920 ≈ 1 to x, so the
                // target moves opposite to the pointer.
                targetPosition.x += (lastPosition.x - Input.mousePosition.x) * (2 * cameraSize.x) / Screen.width;
                target.position = targetPosition;
                lastPosition = Input.mousePosition;
            }
            else if (Input.GetMouseButtonUp(0))
            {
                // The release frame applies any movement made since the last held frame.
                targetPosition = target.position;
                targetPosition.x += (lastPosition.x - Input.mousePosition.x) * (2 * cameraSize.x) / Screen.width;
                target.position = targetPosition;
            }
        }
    }
}
