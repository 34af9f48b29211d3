/*
 * Base for 2D characters: Awake finds a missing Rigidbody2D and records the sprite's starting
 * flip, Move steps the body by a fixed-timestep distance, and LookAt flips the sprite relative to
 * that start.
 */
using DefaultNamespace;
using UnityEngine;

public class Unit : MonoBehaviour
{
    [SerializeField] protected Rigidbody2D _rb2D;
    [SerializeField] protected Animator _animator;
    [SerializeField] protected SpriteRenderer _graphics;
    protected Vector2 moveDirection;
    protected Vector2 lookDirection;
    [SerializeField] protected float moveSpeed;
    
    bool _initialFlipX;
    private void Awake()
    {
        if (_rb2D == null)
        {
            _rb2D = GetComponent<Rigidbody2D>();
        }
        _initialFlipX = _graphics.flipX;
    }

    protected virtual void Update()
    {
    }

    protected virtual void FixedUpdate()
    {
        if (!UiManager.Instance.isGamePlaying) return; 
    }

    public virtual void GetDamage(float amount)
    {
        _animator.SetTrigger("Hurt");
    }
    public void Move(Vector2 moveDirection, float moveSpeed)
    {
        // Distance per call is speed times fixedDeltaTime, e.g. speed 5 at 0.02 s moves 0.1 units,
        // so it matches calls made once per physics step.
        _rb2D.MovePosition(_rb2D.position + moveDirection * (moveSpeed * Time.fixedDeltaTime));
    }

    public void LookAt(Vector2 lookPosition)
    {
        var lookToTheRight = lookPosition.x - transform.position.x >= 0;
        _graphics.flipX = lookToTheRight ? _initialFlipX : !_initialFlipX;
    }

    public Animator GetAnimator()
    {
        return _animator;
    }
}
