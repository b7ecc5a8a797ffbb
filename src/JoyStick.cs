using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// JoyStick class for handling virtual joystick input in Unity UI.
/// Used for both movement and item-throwing controls.
/// </summary>
public class JoyStick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler, IDragHandler {

    private RectTransform stick; // The moving part of the joystick
    private RectTransform main; // The background part of the joystick
    private GameObject itemHide; // Optional UI element to show/hide

    private int inputID; // Tracks which touch is controlling the joystick

    private Camera cam; // Reference to the UI camera

    public Vector3 direction; // The direction the joystick is being moved

    public Vector3 dragDirection; // The current drag position

    private bool isDown; // Is the joystick currently being pressed?

    /// <summary>
    /// Initializes joystick references and UI elements.
    /// </summary>
    private void Start() {
        main = transform.GetChild(0).GetComponent<RectTransform>();
        stick = transform.GetChild(1).GetComponent<RectTransform>();
        // Only sticks under a parent named "item" with a third child get the hint element that
        // shows when the drag is far enough.
        if (transform.childCount == 3 && transform.parent.name.Equals("item")) {
            itemHide = transform.GetChild(2).gameObject;
        }
        // The root object must have a child named "CameraUI", or this throws.
        cam = transform.root.Find("CameraUI").GetComponent<Camera>();
    }

    /// <summary>
    /// Returns the current joystick direction.
    /// </summary>
    public Vector3 getDirection() {
        return direction;
    }

    /// <summary>
    /// Returns the angle (in degrees) of the joystick's current direction.
    /// </summary>
    public float getAngleJoy() {
        Vector2 a = new Vector2(0, 0);
        Vector2 direction1 = new Vector2(getDirection().x, getDirection().y);
        // Angle in degrees from the positive x axis, range -180 to 180; with no drag the direction
        // is zero and Atan2(0, 0) gives 0.
        float angle = Mathf.Atan2(direction1.y - a.y, direction1.x - a.x) * 180 / Mathf.PI;
        return angle;
    }

    private void Update() {
        if (isDown) {
            Vector3 dragP = dragDirection;
            Vector3 mainPoint = cam.WorldToScreenPoint(main.position);
            // direction is in screen pixels from the stick base to the touch, so its length
            // depends on screen size; the base's depth from the camera is left out of it.
            direction = (Vector2)dragP - (Vector2)mainPoint;
            Vector3 pointDrag = direction;
            // The knob follows the finger out to a radius of a quarter screen width, e.g. 270 px
            // on a 1080 px wide screen, and stays on that radius however far the finger moves.
            if (direction.magnitude > Screen.width / 4)
                pointDrag = direction.normalized * Screen.width / 4;
            stick.position = cam.ScreenToWorldPoint(mainPoint + pointDrag);
        } else {
            direction = Vector3.zero;
            // Unscaled time keeps the return speed the same when the game is slowed or stopped.
            stick.position = Vector3.Lerp(stick.position, main.position, 30 * Time.unscaledDeltaTime);
        }
        if (itemHide != null) {
            if (enoughDis()) {
                itemHide.SetActive(true);
            } else {
                itemHide.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Checks if the joystick is being dragged far enough to trigger an action.
    /// </summary>
    public bool enoughDis() {
        float dis = Vector3.Distance(main.position, stick.transform.position);
        // 70 is in world units between the knob and base positions.
        if (dis > 70) return true;
        return false;
    }

    /// <summary>
    /// Called when the joystick is pressed down.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData) {
        // Pressing Stick2 disables every item stick and their raycasts so the two cannot be used
        // at once; OnPointerUp restores them.
        if (gameObject.name.Equals("Stick2")) {
            Transform itemTs = gameObject.transform.parent.Find("item");
            for (int i = 0; i < itemTs.childCount; i++) {
                JoyStick joy = itemTs.GetChild(i).GetComponent<JoyStick>();
                if (joy != null)
                    joy.enabled = false;
                foreach (Image im in itemTs.GetChild(i).GetComponentsInChildren<Image>()) {
                    im.raycastTarget = false;
                }
            }
        }
        else if (gameObject.transform.parent.gameObject.name.Equals("item")) {
            // An item stick becomes the active one and blocks the shoot stick and the MainGun
            // button until release.
            Main.joyStickItem = this;
            Main.joyStickShoot.enabled = false;
            foreach (Image im in Main.joyStickShoot.gameObject.GetComponentsInChildren<Image>()) {
                im.raycastTarget = false;
            }
            transform.parent.parent.Find("MainGun").gameObject.SetActive(false);
        }
        isDown = true;
        inputID = 0;
        // inputID is set from the touch count but never read in this class.
        if (Input.touchCount == 2)
            inputID = 1;
        dragDirection = eventData.position;
    }

    /// <summary>
    /// Called when the joystick is released.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData) {
        if (gameObject.name.Equals("Stick2")) {
            Transform itemTs = gameObject.transform.parent.Find("item");
            for (int i = 0; i < itemTs.childCount; i++) {
                JoyStick joy = itemTs.GetChild(i).GetComponent<JoyStick>();
                if (joy != null)
                    joy.enabled = true;
                foreach (Image im in itemTs.GetChild(i).GetComponentsInChildren<Image>()) {
                    im.raycastTarget = true;
                }
            }
        }
        else if (gameObject.transform.parent.gameObject.name.Equals("item")) {
            Main.joyStickShoot.enabled = true;
            foreach (Image im in Main.joyStickShoot.gameObject.GetComponentsInChildren<Image>()) {
                im.raycastTarget = true;
            }
            float distance = Vector3.Distance(main.anchoredPosition, stick.anchoredPosition);
            // A throw needs at least 30 units of knob travel in anchored coordinates at release; a
            // short tap does nothing.
            if (distance >= 30 && GetComponent<ButtonEvent>() != null) {
                GetComponent<ButtonEvent>().throwBomb();
            }
            transform.parent.parent.Find("MainGun").gameObject.SetActive(true);
        }
        isDown = false;
    }

    /// <summary>
    /// Called when the pointer exits the joystick area.
    /// </summary>
    public void OnPointerExit(PointerEventData eventData) {
    }

    /// <summary>
    /// Called when the joystick is dragged.
    /// </summary>
    public void OnDrag(PointerEventData eventData) {
        dragDirection = eventData.position;
    }
}
