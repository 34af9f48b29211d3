using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Forwards detector enter and exit events, with the collider, to UnityEvents set in the inspector.
/// </summary>
public class ExecuteUnityEventOnCollision : ExecuteOnCollision
{
    public UnityEvent<Collider2D> OnColliderEnter;
    public UnityEvent<Collider2D> OnColliderExit;
    
    protected override void HandleCollisionEnter(Collider2D collider)
    {
        OnColliderEnter?.Invoke(collider);
    }

    protected override void HandleCollisionExit(Collider2D collider)
    {
        OnColliderExit?.Invoke(collider);
    }
}
