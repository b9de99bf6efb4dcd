/*
 * Every fifth frame, while the camera given to Init is being dragged, calls one of two callbacks
 * based on its vertical offset, and repeats on each check for as long as the drag lasts.
 */
using UnityEngine;
 
public class DragReleaseItem : MonoBehaviour
{
    UIDraggableCamera m_cur_camera;
    int m_distance;
 
    Callback m_callback;
    Callback m_callback2;
    int i;
 
    public void Init(UIDraggableCamera drag_camera, Callback callback = null, Callback callback2 = null, int distance = 50)
    {
        m_cur_camera = drag_camera;
        m_callback = callback;
        m_callback2 = callback2;
        m_distance = distance;
    }
 
    // Update is called once per frame
    void Update()
    {
        if (Time.frameCount % 5 == 0)
        {
            if (m_cur_camera == null)
            {
                return;
            }
 
            if (m_cur_camera.IsDraging)
            {
                Vector3 vec = m_cur_camera.GetCameraOffset();
                
                // With the default distance of 50, an offset y of -60 gives -10 and calls the
                // second callback, while -30 gives 20 and calls the first.
                if (vec.y + m_distance < 0)
                {
                    if (m_callback2 != null)
                    {
                        m_callback2();
                    }
                }
                else if (vec.y + m_distance >= 0)
                {
                    if (m_callback != null)
                    {
                        m_callback();
                    }
                }
            }
        }
    }
}
