/*
 * An enemy unit whose behaviour is run by an EnemyStateMachine that Start builds, and that Update
 * ticks each frame while the game is playing, turning the enemy toward its target. Instances are
 * pooled. SetStartState revives one by restoring health and the collider and clearing _isDead.
 * GetDamage lowers health and switches the machine to "Dead" once it reaches zero. Disable, called
 * later by the dead state, awards score and hands the object back to its pool. The _isDead flag is
 * what makes targeting, following, attacks and damage do nothing between a death and the next
 * SetStartState.
 */
using Components.Enemies.EnemyStates;
using DefaultNamespace;
using Pathfinding;
using TopDownLibrary.StateMachine;
using UnityEngine;

public class BaseEnemy : Unit
{
    public float rotationSpeed = 180;

    public float health = 100;
    public float damage = 10;
    public float attackRadius = 1f;
    public float attackCooldown = 1f;
    public int score = 100;
    
    
    private float _currentHealth;
    private GameObjectPool _pool;

    [SerializeField] private AIDestinationSetter _aiDestinationSetter;
    [SerializeField] private AIPath _aiPath;
    protected Transform target;
    [SerializeField] private EnemyHitEffect hitEffect;

    /// <summary>
    /// Starts true, so the enemy ignores targeting, following, attacks and damage until
    /// SetStartState clears it; Die and Disable set it again.
    /// </summary>
    private bool _isDead = true;
    private EnemyStateMachine _stateMachine;

    private void Start()
    {
        _stateMachine = new EnemyStateMachine(this);
        _currentHealth = health;
        // The first object tagged Player becomes the target; if there is none, target stays null
        // and Update skips turning.
        target = GameObject.FindWithTag("Player")?.transform;

        if (target != null && _aiPath.canMove)
        {
            SetTarget(target);
        }
    }

    /// <summary>
    /// Prepares a pooled instance for reuse: it places the enemy, restores full health and turns
    /// the collider back on after Disable switched it off. It also clears leftover velocity and
    /// marks the enemy alive.
    /// </summary>
    public void SetStartState(Vector3 position, Quaternion rotation, Vector2 direction, GameObjectPool pool)
    {
        transform.position = position;
        transform.rotation = rotation;
        _currentHealth = health;

        if (TryGetComponent(out Collider2D col))
        {
            col.enabled = true;
        }

        _rb2D.velocity = Vector2.zero;
        _pool = pool;
        _isDead = false;
    }

    protected override void Update()
    {
        // While the UI reports the game is not playing, nothing advances, the state machine
        // included.
        if (!UiManager.Instance.isGamePlaying)
            return;
        
        _stateMachine.OnUpdate();

        if (target != null)
        {
            LookAt(target.position);
        }
    }

    private void OnDetect(Collider2D col)
    {
    }

    #region With Behaviour

    public void SetTarget(Transform target)
    {
        if (_isDead) return;
        
        this.target = target;
    }

    public void StopFollowing()
    {
        // Only halts AIPath; the destination setter keeps its target, so FollowTarget can resume
        // movement.
        _aiPath.isStopped = true;
    }

    public void FollowTarget()
    {
        if (_isDead) return;
        
        if (target == null)
        {
            Debug.Log("Target is not set for this agent.");
            return;
        }

        // The pathfinding agent moves at this unit's moveSpeed, and the destination setter keeps
        // steering it to the target's transform.
        _aiPath.maxSpeed = moveSpeed;
        _aiPath.isStopped = false;
        _aiDestinationSetter.target = target;
    }

    public float GetDistanceWithTarget()
    {
        // target must be non-null here; the chase state calls this every update.
        return Vector3.Distance(target.position, transform.position);
    }

    public Transform GetTarget()
    {
        return target;
    }


    public virtual void Attack()
    {
        if (_isDead) return;

        // Damage reaches the target only when it carries a Player component; otherwise the call
        // does nothing.
        if (target.TryGetComponent(out Player player))
        {
            player.GetDamage(damage);
        }
    }

    #endregion

    // ReSharper disable Unity.PerformanceAnalysis
    
    public virtual void Die()
    {
        // Only marks the enemy dead, so later hits, attacks and targeting are ignored; removal
        // from play happens afterwards in Disable.
        _isDead = true;
    }

    public override void GetDamage(float damage)
    {
        // This check also stops hits that land during the dead state's delay from entering Dead a
        // second time.
        if (_isDead) return;
        
        base.GetDamage(damage);
        _currentHealth -= damage;
        TakeDamageEffect();
        
        // Death comes once health reaches zero: with 100 health and 10 damage per hit, the tenth
        // hit kills.
        if (_currentHealth <= 0)
        {
            _stateMachine.SetState("Dead");
        }
    }

    protected virtual void TakeDamageEffect()
    {
        hitEffect.PlayHitEffect();
        AudioManager.Instance.PlayHitClip();
    }

    /// <summary>
    /// Called by the dead state after its delay. It awards score, turns off the collider so the
    /// enemy can no longer be hit, and returns the object to the pool; SetStartState must run
    /// before the object is reused.
    /// </summary>
    public void Disable()
    {
        _isDead = true;
        _rb2D.velocity = Vector2.zero;
        
        if (TryGetComponent(out Collider2D col))
        {
            col.enabled = false;
        }
        ScoreManager.Instance.AddScore(score);
        _pool.Add(gameObject);
    }
}
