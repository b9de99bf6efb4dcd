using System.Collections.Generic;

/// <summary>
/// A pool of at most capacity entries. Past it, the oldest entry that CanRemove allows is dropped
/// and handed to HandleRemove; when none is allowed, the pool stays over capacity.
/// </summary>
public class ObjectPool<TKey, TValue>
{
    public System.Action<TKey, TValue> HandleRemove;
    public System.Func<TKey, TValue, bool> CanRemove;

    private int m_capacity;
    private List<TKey> m_order = new List<TKey>();
    private Dictionary<TKey, TValue> m_objects = new Dictionary<TKey, TValue>();

    public ObjectPool(int capacity)
    {
        m_capacity = capacity;
    }

    public bool GetObject(TKey key, out TValue value)
    {
        return m_objects.TryGetValue(key, out value);
    }

    /// <summary>
    /// path names where the value was loaded from; the pool keeps only the value.
    /// </summary>
    public void AddObject(TKey key, TValue value, string path = null)
    {
        if (m_objects.ContainsKey(key) == false)
        {
            m_order.Add(key);
        }
        m_objects[key] = value;

        while (m_objects.Count > m_capacity)
        {
            int index = m_order.FindIndex(k => CanRemove == null || CanRemove(k, m_objects[k]));
            if (index < 0)
            {
                return;
            }
            TKey old_key = m_order[index];
            TValue old_value = m_objects[old_key];
            m_order.RemoveAt(index);
            m_objects.Remove(old_key);
            if (HandleRemove != null)
            {
                HandleRemove(old_key, old_value);
            }
        }
    }
}
