/*
 * A state that starts pathfinding toward the enemy's target on entry and turns on the walking
 * animation. Once the target is within attackRadius it switches to Attack, and on exit it stops
 * following and ends the walk animation.
 */
using DefaultNamespace;
using TopDownLibrary.StateMachine;
using UnityEngine;

public class EnemyChaseState : State<BaseEnemy>
{
    private BaseEnemy owner;

    public EnemyChaseState(string stateId) : base(stateId)
    {
    }
    
    public override void OnEnter(StateMachine<BaseEnemy> stateMachine)
    {
        stateMachine.Owner.FollowTarget();
        // owner is cached here; OnUpdate and RotateToPlayer rely on OnEnter having run first.
        owner = stateMachine.Owner;
        owner.GetAnimator().SetBool("IsWalking", true);
    }
    
    public override void OnUpdate(StateMachine<BaseEnemy> stateMachine)
    {
        if (owner.GetDistanceWithTarget() <= owner.attackRadius)
        {
            stateMachine.SetState(stateMachine.GetState("Attack"));
        }
    }

    protected void RotateToPlayer()
    {
        Vector2 direction = (owner.GetTarget().position.ToXY() - owner.transform.position.ToXY()).normalized;
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        // Subtracting 90 degrees turns the sprite's up axis, not its right axis, toward the
        // target.
        owner.transform.rotation = Quaternion.Lerp(owner.transform.rotation, Quaternion.Euler(0f, 0f, angle - 90f), Time.fixedDeltaTime * owner.rotationSpeed);
    }

    public override void OnExit(StateMachine<BaseEnemy> stateMachine)
    {
        stateMachine.Owner.StopFollowing();
        owner.GetAnimator().SetBool("IsWalking", false);
    }
}
