/*
 * Attack behaviour for a BaseEnemy: while the target stays within attackRadius the enemy stands
 * still and attacks once per attackCooldown, and once the target moves out it hands control to the
 * state registered as "Chase".
 */
using TopDownLibrary.StateMachine;
using UnityEngine;

namespace Components.Enemies.EnemyStates
{
    public class EnemyAttackState : State<BaseEnemy>
    {
        private float _attackTimer;

        public EnemyAttackState(string stateId) : base(stateId)
        {
        }

        public override void OnEnter(StateMachine<BaseEnemy> stateMachine)
        {
            var enemy = stateMachine.Owner;
            enemy.StopFollowing();
            // Starting at the full cooldown delays the first attack by one cooldown, and
            // re-entering this state restarts that delay.
            _attackTimer = enemy.attackCooldown;
        }

        public override void OnUpdate(StateMachine<BaseEnemy> stateMachine)
        {
            var owner = stateMachine.Owner;
            _attackTimer -= Time.deltaTime;
            if (_attackTimer <= 0)
            {
                owner.Attack();
                _attackTimer = owner.attackCooldown;
            }

            if (owner.GetDistanceWithTarget() > owner.attackRadius)
            {
                stateMachine.SetState(stateMachine.GetState("Chase"));
            }
        }

        public override void OnExit(StateMachine<BaseEnemy> stateMachine)
        {
        }
    }
}
