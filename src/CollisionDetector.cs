using System;
using UnityEngine;

/// <summary>
/// Raises OnEnter and OnExit for trigger contacts with colliders whose layer is in the mask, so a
/// bullet never detects the side that fired it.
/// </summary>
public class CollisionDetector : MonoBehaviour
{
    [SerializeField] private LayerMask _layerMask;
    public bool deactivateOnDetect;

    public event Action<Collider2D> OnEnter;
    public event Action<Collider2D> OnExit;

    private void OnTriggerEnter2D(Collider2D col)
    {
        // Trigger messages reach disabled scripts too, so a disabled detector ignores them here.
        if (!enabled || !_layerMask.Contains(col.gameObject.layer)) return;

        OnEnter?.Invoke(col);

        if (deactivateOnDetect)
        {
            enabled = false;
        }
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        if (!enabled || !_layerMask.Contains(col.gameObject.layer)) return;

        OnExit?.Invoke(col);
    }
}
