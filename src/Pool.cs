using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ListExt;

/// <summary>
/// Holds released objects for reuse. Objects that implement Poolable get Activate when obtained and
/// Deactivate when freed.
/// </summary>
public abstract class Pool<T>
{
    protected abstract T NewObject();

    public int max;

    protected List<T> freeObjects;



    public Pool() : this(16, int.MaxValue)
    {
    }

    public Pool(int initialCapacity) : this(initialCapacity, int.MaxValue)
    {
    }

    public Pool(int initialCapacity, int max)
    {
        freeObjects = new List<T>(initialCapacity);
        this.max = max;
    }

    /** Adds objects to the pool until it is full. **/
    public void Fill()
    {
        // Loops from the objects already held to Capacity, which equals initialCapacity here, so a
        // pool built with (20, 20) ends up with 20 free objects. If max is below the capacity, the
        // extra objects are created but not kept.
        for (int i = freeObjects.Count; i < freeObjects.Capacity; i++)
        {
            Free(NewObject());
        }
    }

    /** Returns an object from the pool if not empty, else a new object. **/
    public T Obtain()
    {
        // An empty pool never fails. It creates a new object instead.
        T obj = (freeObjects.Count == 0) ? NewObject() : freeObjects.Pop();

        Poolable item = obj as Poolable;
        if (item != null)
        {
            item.Activate();
        }
        return obj;
    }

    public IEnumerator GetEnumerator()
    {
        for(int i = 0; i < freeObjects.Count; i++)
        {
            yield return freeObjects[i];
        }
        yield break;
    }

    /** Puts the spec'd object in the pool. Null objects are not welcome. **/
    public void Free(T obj)
    {
        if (obj == null)
        {
            throw new System.ArgumentException("object cannot be null.");
        }
        // Once max objects are held, a freed object is not kept, but it is still deactivated.
        if (freeObjects.Count < max)
        {
            freeObjects.Add(obj);
        }

        Poolable item = obj as Poolable;
        if (item != null)
        {
            item.Deactivate();
        }
    }

    /** Puts the specified objects in the pool. **/
    public void Free(List<T> objects)
    {
        // Only as many objects as fit under max are added and deactivated. For example, with max
        // 20, 15 free and 8 passed in, only the first 5 are handled.
        for (int i = 0, n = Mathf.Min(objects.Count, max - freeObjects.Count); i < n; i++)
        {
            T obj = objects[i];
            freeObjects.Add(obj);

            Poolable item = obj as Poolable;
            if (item != null)
            {
                item.Deactivate();
            }
        }
    }

    /** Removes all free objects from this pool. **/
    public void Clear()
    {
        // Cleared objects are only dropped from the list. They are neither destroyed nor
        // deactivated.
        freeObjects.Clear();
    }
}

/// <summary>
/// Creates new objects by instantiating prefab. SetPrefab must be called before Fill or before
/// Obtain on an empty pool, or NewObject throws.
/// </summary>
public class PoolWithPrefab<T> : Pool<T> where T : UnityEngine.Object
{
    protected Transform parent;
    protected T prefab;
    protected bool dontDestroyOnLoad;

    public PoolWithPrefab() : base()
    {
    }

    public PoolWithPrefab(int initialCapacity) : base(initialCapacity)
    {
    }

    public PoolWithPrefab(int initialCapacity, int max) : base(initialCapacity, max)
    {
    }


    protected override T NewObject()
    {
        if (prefab == null) {
            throw new System.ArgumentNullException("prefab is null!");
        }

        UnityEngine.Object obj = UnityEngine.Object.Instantiate(prefab);

        // Only GameObject instances are parented. A component prefab such as an AudioSource yields
        // a component and skips this step.
        GameObject go = obj as GameObject;
        if (go != null)
        {
            go.transform.parent = this.parent;
        }

        if (dontDestroyOnLoad)
        {
            UnityEngine.Object.DontDestroyOnLoad(obj);
        }

        // The cast goes through object because T is only known to derive from UnityEngine.Object.
        return (T)(object)obj;
    }

    public void SetPrefab(T prfb)
    {
        this.prefab = prfb;
    }

    /// <summary>
    /// Touches only free GameObject entries. Objects handed out, and pools of components, are
    /// unaffected.
    /// </summary>
    public void SetActive(bool active)
    {
        for (int i = 0; i < freeObjects.Count; i++)
        {
            UnityEngine.Object obj = freeObjects[i];
            GameObject go = obj as GameObject;
            if (go != null)
            {
                go.SetActiveRecursively(active);
            }
        }
    }

    public void SetParent(Transform par)
    {
        parent = par;
    }

    public void SetDontDestroyOnLoad(bool dontDestr)
    {
        this.dontDestroyOnLoad = dontDestr;
    }

    public Transform Parent
    {
        get { return parent; }
    }
}
