/*
 * Handles an enemy's death. On entry it marks the enemy dead, spawns hit text at its position,
 * stops pathfinding and triggers the Die animation. After 0.5 s it disables the enemy and resets
 * the machine to Idle, so a reused enemy starts idle.
 */
using DefaultNamespace;
using TopDownLibrary.StateMachine;
using UnityEngine;

public class EnemyDeadState : State<BaseEnemy>
{
    private float _deadTimer;
    
    public EnemyDeadState(string stateId) : base(stateId)
    {
    }

    public override void OnEnter(StateMachine<BaseEnemy> stateMachine)
    {
        // Reset on each entry because the same state object serves every death of this enemy.
        _deadTimer = 0f;
        stateMachine.Owner.Die();
        HitTextManager.Instance.SpawnHitText(stateMachine.Owner.transform.position);
        stateMachine.Owner.StopFollowing();
        stateMachine.Owner.GetAnimator().SetTrigger("Die");
    }

    public override void OnUpdate(StateMachine<BaseEnemy> stateMachine)
    {
        _deadTimer += Time.deltaTime;

        if (_deadTimer >= .5f)
        {
            stateMachine.Owner.Disable();
            stateMachine.SetState("Idle");
        }
    }

    public override void OnExit(StateMachine<BaseEnemy> stateMachine)
    {
    }
}
