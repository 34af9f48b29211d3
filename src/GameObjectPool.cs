/*
 * Pools copies of a prefab: an empty queue is refilled with itemCount new instances, under
 * container if set; queued items are deactivated and reset to local origin, then reactivated when
 * handed out.
 */
using UnityEngine;

public class GameObjectPool : ObjectPool<GameObject>
{
    public GameObject prefab;
    public Transform container;

    protected override void GrowQueue()
    {
        for (var i = 0; i < itemCount; i++)
        {
            GameObject instance = container ? Instantiate(prefab, container) : Instantiate(prefab);
            Add(instance);
        }
    }

    protected override void OnItemAdded(GameObject item)
    {
        item.SetActive(false);
        item.transform.localPosition = Vector3.zero;
        item.transform.localEulerAngles = Vector3.zero;
    }

    protected override void OnItemRemoved(GameObject item)
    {
        item.SetActive(true);
    }
}
