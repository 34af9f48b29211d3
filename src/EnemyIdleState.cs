/*
 * A pause state that halts pathfinding on entry and moves the enemy to Chase after 0.5 s.
 */
using TopDownLibrary.StateMachine;
using UnityEngine;

public class EnemyIdleState : State<BaseEnemy>
{
    private float idleTimer = 0f;

    public EnemyIdleState(string stateId) : base(stateId)
    {
    }

    public override void OnEnter(StateMachine<BaseEnemy> stateMachine)
    {
        stateMachine.Owner.StopFollowing();
        // Reset on entry because the dead state returns here and the same instance is reused.
        idleTimer = 0f;
    }

    public override void OnUpdate(StateMachine<BaseEnemy> stateMachine)
    {
        idleTimer += Time.deltaTime;

        if (idleTimer >= .5f)
        {
            stateMachine.SetState("Chase");
        }
    }

    public override void OnExit(StateMachine<BaseEnemy> stateMachine)
    {
    }
}
