/*
 * Turns keyboard or touch input into two static events: a press carrying a direction and a
 * release. The game manager and player subscribe to these, and each Update raises at most one
 * event, so a press and a release never arrive in the same frame.
 */
using UnityEngine;

public class InputTouch : MonoBehaviour
{
    public delegate void OnTouchDown(TouchDirection td);
    public static event OnTouchDown OnTouchedDown;
    
    public delegate void OnTouchUp();
    public static event OnTouchUp OnTouchedUp;
    
    void Update()
    {
        // Because of the else-if chain, a left-arrow press wins over a right one in the same
        // frame, and any other key reports direction none.
        if (!Application.isMobilePlatform)
        {
            if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                OnTouchedDown?.Invoke(TouchDirection.left);
            }
            else if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                OnTouchedDown?.Invoke(TouchDirection.right);
            }
            else if (Input.GetKeyUp(KeyCode.LeftArrow))
            {
                OnTouchedUp?.Invoke();
            }
            else if (Input.GetKeyUp(KeyCode.RightArrow))
            {
                OnTouchedUp?.Invoke();
            }
            else if (Input.anyKeyDown)
            {
                OnTouchedDown?.Invoke(TouchDirection.none);
            }
        }
        else
        {
            if (Application.isMobilePlatform || Application.isEditor)
            {
                if (Input.touchCount > 0)
                {
                    var touch = Input.GetTouch(0);
                    switch (touch.phase)
                    {
                        case TouchPhase.Began:
                            // Only the first touch counts, split at the screen's middle: on a
                            // 1080-pixel-wide screen a touch at x = 400 is left.
                            if (touch.position.x < Screen.width / 2f)
                            {
                                OnTouchedDown?.Invoke(TouchDirection.left);
                            }
                            else
                            {
                                OnTouchedDown?.Invoke(TouchDirection.right);
                            }
                            break;
                        case TouchPhase.Ended:
                            OnTouchedUp?.Invoke();
                            break;
                    }
                }

            }
        }
    }
}
