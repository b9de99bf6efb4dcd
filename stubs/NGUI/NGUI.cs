// Stand-in for NGUI's widgets (UIButton, UIButtonScale, UISprite, UIDraggableCamera): the state the project sets and reads.
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public bool isEnabled = true;
}

public class UIButtonScale : MonoBehaviour { }

public class UISprite : MonoBehaviour
{
    public float fillAmount = 1f;
}

/// <summary>A camera dragged by the pointer: the content follows the drag, so the camera moves against it.</summary>
public class UIDraggableCamera : MonoBehaviour
{
    private Vector3 m_press_position;

    public bool IsDraging { get; private set; }

    /// <summary>How far the camera moved since the press.</summary>
    public Vector3 GetCameraOffset()
    {
        return transform.localPosition - m_press_position;
    }

    public void Press(bool isPressed)
    {
        IsDraging = isPressed;
        if (isPressed)
            m_press_position = transform.localPosition;
    }

    public void Drag(Vector2 delta)
    {
        if (IsDraging)
            transform.localPosition -= (Vector3)delta;
    }
}
