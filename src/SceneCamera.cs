/*
 * Drag and pinch each track their own start, move and end state, while scroll fires on any nonzero
 * wheel delta. Every callback receives this GameObject and is skipped when unset.
 */
using UnityEngine;

/// <summary>
/// On "scene_camera": turns a mouse drag with the left button, the scroll wheel and a two-finger
/// pinch into events. A disabled component gets no Update and sends nothing, which is how
/// CameraManager.SetMapDraggable(false) stops the map.
/// </summary>
public class SceneCamera : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void FloatDelegate(GameObject go, float delta);
    public delegate void VectorDelegate(GameObject go, Vector2 vec);

    public VoidDelegate onDragStart;
    public VectorDelegate onDrag;
    public VoidDelegate onDragEnd;
    public FloatDelegate onScroll;
    public VectorDelegate onScaleStart;
    public FloatDelegate onScale;
    public VoidDelegate onScaleEnd;

    private bool m_pressed;
    /// <summary>
    /// m_dragging is set once onDragStart has fired, so onDragEnd follows only a drag that actually
    /// moved.
    /// </summary>
    private bool m_dragging;
    private Vector3 m_last_mouse;
    private bool m_scaling;
    private float m_last_distance;

    void Update()
    {
        UpdateDrag();
        UpdatePinch();

        float scroll = Input.mouseScrollDelta.y;
        if (scroll != 0 && onScroll != null)
        {
            onScroll(gameObject, scroll);
        }
    }

    private void UpdateDrag()
    {
        // A drag needs the press to be seen here, so a button held while disabled drags nothing.
        if (Input.GetMouseButtonDown(0))
        {
            m_pressed = true;
            m_last_mouse = Input.mousePosition;
        }

        if (m_pressed && Input.GetMouseButton(0))
        {
            // The delta is in screen pixels since the last frame; the cast to Vector2 drops z.
            Vector2 delta = Input.mousePosition - m_last_mouse;
            m_last_mouse = Input.mousePosition;
            // A held button without movement sends nothing, so a click that never moves neither
            // starts nor ends a drag.
            if (delta.x == 0 && delta.y == 0)
            {
                return;
            }
            if (m_dragging == false)
            {
                m_dragging = true;
                if (onDragStart != null)
                {
                    onDragStart(gameObject);
                }
            }
            if (onDrag != null)
            {
                onDrag(gameObject, delta);
            }
            return;
        }

        // Reached when the button is up, or when it is held after a press this component never
        // saw.
        m_pressed = false;
        if (m_dragging)
        {
            m_dragging = false;
            if (onDragEnd != null)
            {
                onDragEnd(gameObject);
            }
        }
    }

    private void UpdatePinch()
    {
        if (Input.touchCount == 2)
        {
            Vector2 a = Input.GetTouch(0).position;
            Vector2 b = Input.GetTouch(1).position;
            float distance = (a - b).magnitude;
            // The first two-finger frame sends only the midpoint and records the distance. Later
            // frames send the change: fingers moving from 200 to 230 pixels apart send 30.
            if (m_scaling == false)
            {
                m_scaling = true;
                if (onScaleStart != null)
                {
                    onScaleStart(gameObject, (a + b) / 2);
                }
            }
            else if (distance != m_last_distance && onScale != null)
            {
                onScale(gameObject, distance - m_last_distance);
            }
            m_last_distance = distance;
        }
        else if (m_scaling)
        {
            m_scaling = false;
            if (onScaleEnd != null)
            {
                onScaleEnd(gameObject);
            }
        }
    }
}
