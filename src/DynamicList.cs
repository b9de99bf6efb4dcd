/*
 * Each LateUpdate, calls the assigned list's OnUpdate if one is set.
 */
using UnityEngine;
 
public class DynamicList : MonoBehaviour
{
    public DynamicObjList m_cur_dynamic = null;
    void LateUpdate()
    {
        if (m_cur_dynamic != null)
        {
            m_cur_dynamic.OnUpdate();
        }
    }
}
