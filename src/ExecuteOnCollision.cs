using UnityEngine;

/// <summary>
/// A base for components that react to a CollisionDetector. OnEnable subscribes the two abstract
/// handlers to its enter and exit events and OnDisable removes them, so subclasses that override
/// either must call the base.
/// </summary>
public abstract class ExecuteOnCollision : MonoBehaviour
{
    [Header("References")] public CollisionDetector detector;


    protected abstract void HandleCollisionEnter(Collider2D col);

    protected abstract void HandleCollisionExit(Collider2D col);

    protected virtual void OnEnable()
    {
        // detector must be assigned before the object is enabled.
        detector.OnEnter += HandleCollisionEnter;
        detector.OnExit += HandleCollisionExit;
    }

    protected virtual void OnDisable()
    {
        detector.OnEnter -= HandleCollisionEnter;
        detector.OnExit -= HandleCollisionExit;
    }
}
