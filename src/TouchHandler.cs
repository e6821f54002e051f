/*
 * Converts mouse input in the editor, or the first touch on devices, into begin, move and end
 * events carrying positions in the UI camera's world space. A gesture that begins over a UI
 * element raises no events at all. touchStart links the phases across frames. Awake publishes the
 * singleton and needs an object tagged UICamera.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.EventSystems;

public class TouchHandler : MonoBehaviour
{
    public static TouchHandler Instance;
    // 터치 이벤트
    public DCAction<Vector2> OnTouchBegin;
    public DCAction<Vector2> OnTouchMove;
    public DCAction<Vector2> OnTouchEnd;

    /// <summary>
    /// True only between an accepted begin and its end. It gates move and end events, so a press
    /// that started over UI is ignored until release.
    /// </summary>
    private bool touchStart = false;
    private Camera camUI;

    private void Awake()
    {
        Instance = this;
        camUI = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>();
    }

    /// <summary>
    /// Cleared on enable, so a gesture whose end was missed while the component was disabled does
    /// not leave moves flowing.
    /// </summary>
    private void OnEnable()
    {
        touchStart = false;
    }

    // Update is called once per frame
    private void Update ()
    {
        if (Application.isEditor)
        {
            if (Input.GetMouseButtonDown(0) && !touchStart)
            {
                // Raycasts every event-system raycaster at the mouse position. Any hit means the
                // pointer is over UI, and the begin is skipped.
                PointerEventData ped = new PointerEventData(EventSystem.current);
                ped.position = Input.mousePosition;
 
                List<RaycastResult> results = new List<RaycastResult>();

                EventSystem.current.RaycastAll(ped, results);
                if (results.Count == 0)
                {
                    touchStart = true;
                    // The screen point is converted with z 0 and narrowed to Vector2 for the
                    // event.
                    OnTouchBegin.doAction(camUI.ScreenToWorldPoint(Input.mousePosition));
                }
            }
            else if (Input.GetMouseButton(0) && touchStart)
            {
                OnTouchMove.doAction(camUI.ScreenToWorldPoint(Input.mousePosition));
            }
            else if (Input.GetMouseButtonUp(0) && touchStart)
            {
                touchStart = false;
                OnTouchEnd.doAction(camUI.ScreenToWorldPoint(Input.mousePosition));
            }
        }
        else
        {
            // Only the first touch is followed. Stationary frames produce no event.
            if (Input.touchCount > 0)
            {
                if (Input.touches[0].phase == TouchPhase.Began)
                {
                    // Passing fingerId makes the UI check apply to this particular touch.
                    if (!EventSystem.current.IsPointerOverGameObject(Input.touches[0].fingerId))
                    {
                        touchStart = true;
                        OnTouchBegin.doAction(camUI.ScreenToWorldPoint(Input.touches[0].position));
                    }
                }
                else if (Input.touches[0].phase == TouchPhase.Moved)
                {
                    if (touchStart)
                        OnTouchMove.doAction(camUI.ScreenToWorldPoint(Input.touches[0].position));
                }
                else if (Input.touches[0].phase == TouchPhase.Ended)
                {
                    if (touchStart)
                    {
                        touchStart = false;
                        OnTouchEnd.doAction(camUI.ScreenToWorldPoint(Input.touches[0].position));
                    }
                }
            }
            else if (touchStart)
            {
                touchStart = false;
                OnTouchEnd.doAction(Vector2.zero);
            }
        }

        
    }
}
