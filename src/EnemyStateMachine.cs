/*
 * Builds an enemy's four states under the ids Idle, Chase, Attack and Dead, which the states and
 * BaseEnemy look up by name, and starts in Idle.
 */
using System;
using Components.Enemies.EnemyStates;
using TopDownLibrary.StateMachine;
using UnityEngine;

[Serializable]
public class EnemyStateMachine : TopDownLibrary.StateMachine.StateMachine<BaseEnemy>
{
    public State<BaseEnemy> idleState = new EnemyIdleState("Idle");
    public State<BaseEnemy> chaseState = new EnemyChaseState("Chase");
    public State<BaseEnemy> attackState = new EnemyAttackState("Attack");
    public State<BaseEnemy> deadState = new EnemyDeadState("Dead");


    public EnemyStateMachine(BaseEnemy enemy) : base(enemy)
    {
        AddState(idleState);
        AddState(deadState);
        AddState(chaseState);
        AddState(attackState);
        // Runs in the constructor, so the enemy is in Idle from the moment BaseEnemy.Start builds
        // the machine.
        SetState(GetInitialState());
    }

    protected override TopDownLibrary.StateMachine.State<BaseEnemy> GetInitialState()
    {
        return idleState;
    }
}
