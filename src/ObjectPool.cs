/*
 * Generic queue-backed pool: Add runs the subclass hook then enqueues, and Get refills an empty
 * queue through GrowQueue before dequeuing and running the removal hook.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class ObjectPool<T> : MonoBehaviour where T : Object
{
    protected abstract void GrowQueue();
    protected abstract void OnItemAdded(T item);
    protected abstract void OnItemRemoved(T item);

    public void Add(T item) 
    {
        OnItemAdded(item);
        Objects.Enqueue(item);
    }

	public T Get()
    {
        if (Objects.Count == 0) GrowQueue();

        T item = Objects.Dequeue();
        OnItemRemoved(item);

        return item;
	}

    protected readonly Queue<T> Objects = new Queue<T>();
    public int itemCount = 1;
}
