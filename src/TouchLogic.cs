/*
 * Serves as a base component for screens that react to one finger. Each frame it checks the first
 * touch. It reports quick horizontal swipes, finds the collider under the finger, and passes that
 * object's name and the touch phase on. Tagged buttons get a click sound and a tint change on
 * press, and their tint is restored on release or cancel. The overridable touchEnded fires only
 * when the release lands on the same object as the press.
 */
using UnityEngine;

public class TouchLogic : MonoBehaviour
{
    public static float NULL = -9999.0f;

    string btnTouchedName;
    Vector3 lastMousePos = new Vector3(NULL, 0, 0);

    public bool touchEnabled = true;

    private float minSwipeDist = 30.0f;
    private float maxSwipeTime = 0.7f;

    private float startTime;
    private Vector2 startPos;

    void Awake()
    {
        // With multitouch off, GetTouch(0) is the only finger that is read.
        Input.multiTouchEnabled = false;
    }
    
    protected virtual void Update()
    {
        if (!touchEnabled)
        {
            return;
        }

        if (Input.touches.Length == 0)
        {
            return;
        }
        else
        {
            Touch touch = Input.GetTouch(0);

            if (touch.phase == TouchPhase.Began)
            {
                btnTouchedName = null;
                startPos = touch.position;
                startTime = Time.time;
            }
            if (touch.phase == TouchPhase.Ended)
            {
                float touchDeltaTime = Time.time - startTime;
                // Only horizontal travel counts. For example, starting at x 100 and ending at x
                // 160 within 0.3 seconds gives 60, which is over 30 in under 0.7 seconds, so
                // SwipeRight fires.
                float touchDeltaDist = (new Vector3(touch.position.x, 0, 0) - new Vector3(startPos.x, 0, 0)).magnitude;
                if (touchDeltaTime < maxSwipeTime && touchDeltaDist > minSwipeDist)
                {
                    // Sign never sees zero here, because the distance check has already passed.
                    float swipeDir = Mathf.Sign(touch.position.x - startPos.x);
                    if (swipeDir < 0)
                    {
                        SwipeLeft();
                    }
                    else if (swipeDir > 0)
                    {
                        SwipeRight();
                    }

                }
            }


            // Orthographic cameras use a 2D point test at the mouse position that Unity derives
            // from the touch. Perspective cameras cast a 3D ray from the touch position instead.
            if (UnityEngine.Camera.main.orthographic)
            {
                Vector3 touchPos = UnityEngine.Camera.main.ScreenToWorldPoint(Input.mousePosition);
                RaycastHit2D hit = Physics2D.Raycast(new Vector2(touchPos.x, touchPos.y), Vector2.zero);

                if (hit != null && hit.collider != null) {
                    // This runs on every frame the finger is over a collider, but handleTouch acts
                    // only on Began, Ended and Canceled.
                    handleTouch(hit.collider.name, touch.phase);               
                }
            } else {
                Ray ray = UnityEngine.Camera.main.ScreenPointToRay(touch.position);
                RaycastHit hit;

                if (Physics.Raycast(ray, out hit)) {
                    if (hit.collider != null) {
                        handleTouch(hit.transform.gameObject.name, touch.phase);
                    }
                }
            }
        }
    }

    void touchBeganOnButtonName(string btnName)
    {
        SoundManager.PlaySound("btnClick");
        // Find returns an active object with this name. A button whose highlight overlay is tagged
        // "ButtonWithHighlight" is hidden with alpha 0, and one tagged "ButtonWithShadow" is
        // dimmed to 0.5.
        GameObject btn = GameObject.Find(btnName);
        if (btn.tag == "ButtonWithHighlight")
        {
            Material mat = btn.GetComponent<Renderer>().material;
            btn.GetComponent<Renderer>().material.color = new Color(mat.color.r, mat.color.g, mat.color.b, 0.0f);
        }
        else if (btn.tag == "ButtonWithShadow")
        {
            Material mat = btn.GetComponent<Renderer>().material;
            btn.GetComponent<Renderer>().material.color = new Color(mat.color.r, mat.color.g, mat.color.b, 0.5f);
        }
    }

    void touchEndedOnButtonName(string btnName)
    {
        GameObject btn = GameObject.Find(btnName);
        if (btn.tag == "ButtonWithHighlight")
        {
            Material mat = btn.GetComponent<Renderer>().material;
            btn.GetComponent<Renderer>().material.color = new Color(mat.color.r, mat.color.g, mat.color.b, 1.0f);
        }
        else if (btn.tag == "ButtonWithShadow")
        {
            Material mat = btn.GetComponent<Renderer>().material;
            btn.GetComponent<Renderer>().material.color = new Color(mat.color.r, mat.color.g, mat.color.b, 1.0f);
        }
    }

    void handleTouch(string btnName, TouchPhase phase)
    {
        if (phase == TouchPhase.Began)
        {
            touchBeganOnButtonName(btnName);
            handleTouchBegan(btnName);
        }
        else if (phase == TouchPhase.Canceled)
        {
            touchEndedOnButtonName(btnName);
        }
        else if (phase == TouchPhase.Moved)
        {
        }
        else if (phase == TouchPhase.Ended)
        {
            touchEndedOnButtonName(btnName);
            handleTouchEnded(btnName);
        }
    }

    void handleTouchBegan(string btnName)
    {
        btnTouchedName = btnName;
        touchBegan(btnName);
    }

    void handleTouchEnded(string btnName)
    {
        // Each Began clears btnTouchedName before the hit is handled. Pressing "Play", sliding to
        // "Back" and releasing therefore restores Back's tint but calls no touchEnded.
        if (btnTouchedName != null && btnTouchedName == btnName)
        {
            touchEnded(btnName);
        }
    }

    /// <summary>
    /// This is an overridable hook. The base versions of it and the swipe hooks do nothing.
    /// </summary>
    public virtual void touchBegan(string btnName)
    {
    }

    public virtual void touchEnded(string btnName)
    {
    }

    public virtual void SwipeLeft()
    {

    }

    public virtual void SwipeRight()
    {

    }
}
