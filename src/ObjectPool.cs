/*
 * Keeps every item this pool has handed out in either a free list or a used list, with a cap on
 * the total. Get takes a random free item and calls Reset on it. If none is free, Get builds a new
 * one with the factory (or new T() when none was given) and calls Init, but only while under the
 * cap. Otherwise Get returns null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public interface ISession { void Init(); void Reset(); }
public class ObjectPool<T> where T : class, ISession, new()
{
    public delegate T dReturnClass();
    List<T> m_stackFree;
    List<T> m_stackUsed;

    dReturnClass m_CreateAction;

    int m_maxSize = 1;

    public ObjectPool(int maxSize, dReturnClass CreateAction = null)
    {
        m_maxSize = maxSize;
        m_stackFree = new List<T>();
        m_stackUsed = new List<T>();
        m_CreateAction = CreateAction;
    }

    /// <summary>
    /// Returns the live used list itself, so Free or Get during iteration changes it.
    /// </summary>
    public List<T> items { get { return m_stackUsed; } }

    public void Free(T item)
    {
        // Items that are not in use here are ignored, so freeing twice has no effect.
        if (m_stackUsed.Contains(item)) { m_stackUsed.Remove(item); m_stackFree.Add(item); }
    }

    public void FreeAll()
    {
        if (m_stackUsed.Count > 0)
        {
            for (int count = m_stackUsed.Count, i = 0; i < count; i++)
            {
                // Always index 0 because each removal shifts the list; the count was fixed before
                // the loop.
                var m_item = m_stackUsed[0];
                m_stackUsed.Remove(m_item);
                m_stackFree.Add(m_item);
            }
        }
    }

    public T Get()
    {
        if (m_stackFree.Count > 0)
        {
            // The random pick means reuse order follows no stack or queue.
            int rNum = UnityEngine.Random.Range(0, m_stackFree.Count);
            T item = m_stackFree[rNum];
            m_stackFree.RemoveAt(rNum);
            m_stackUsed.Add(item);
            item.Reset();
            return item;
        }
        else if (m_stackFree.Count + m_stackUsed.Count < m_maxSize)
        {
            T item = m_CreateAction != null ? m_CreateAction() : new T();
            item.Init();
            m_stackUsed.Add(item);
            return item;
        }
        return null;
    }
}
