/*
 * Exercises game rules against a loaded scene. Each test first calls Load, then drives input with
 * Press, Release and Input.SetAxis and advances time with Frame and Wait. It then checks counts of
 * log messages, private fields read through Field, enemy states and the singleton managers. The
 * helpers come in through the static import of Game, so the order of inputs and waits in each test
 * decides what it can observe.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DefaultNamespace;
using UnityEngine;
using Xunit;
using static Game;
using Object = UnityEngine.Object;

/// <summary>
/// The rules, branches and error paths that the jobs rest on.
/// </summary>
public class RuleTests
{
    [Fact]
    public void DashIsRefusedWithoutMovementAndInsideItsCooldown()
    {
        Load();
        // With no movement axis held, Left Shift produces no dash log.
        Press("LeftShift");
        Frame();
        Assert.Equal(0, Logged("On Dash!"));

        Input.SetAxis("Vertical", -1);
        Wait(0.1f);
        Press("LeftShift");
        // This press comes 1 s after the accepted one, so it is still inside the cooldown and the
        // count stays at one. The press 1.1 s later is accepted.
        Wait(1);
        Press("LeftShift");
        Frame();
        Assert.Equal(1, Logged("On Dash!"));
        Wait(1.1f);
        Press("LeftShift");
        Frame();
        Assert.Equal(2, Logged("On Dash!"));
    }

    [Fact]
    public void TornadoIsIgnoredBeforeItsCooldown()
    {
        Load();
        Wait(1);
        Press("Space");
        Wait(1);

        // About 2 s in, the fill image is roughly 0.6 full. So the Space press at 1 s came before
        // the cooldown ended, and the use text stays hidden.
        Assert.Equal(0, Logged("tornado"));
        Assert.False(Field<TMPro.TMP_Text>(PlayerUnit, "powerUpUseText").gameObject.activeSelf);
        Assert.InRange(Field<UnityEngine.UI.Image>(PlayerUnit, "tornadoFillImage").fillAmount, 0.55f, 0.65f);
    }

    [Fact]
    public void DeathComesAtZeroHealthAndTheDeadTakeNoDamage()
    {
        Load();
        var enemy = Spawn(s => s.NormalGuyPool, 4, 0);
        Frame();
        // The enemy starts at 100 health, so 99 damage leaves it at 1 and still Idle. One more
        // point brings it to 0, which switches it to Dead.
        enemy.GetDamage(99);
        Assert.Equal("Idle", State(enemy));
        enemy.GetDamage(1);
        Assert.Equal("Dead", State(enemy));
        // A hit on the dead enemy plays no third hit sound.
        enemy.GetDamage(1);
        Assert.Equal(2, Logged("Sound: hit"));
        Wait(0.6f);
        Assert.Equal(100, ScoreManager.Instance.score);

        PlayerUnit.GetDamage(99);
        Assert.True(UiManager.Instance.isGamePlaying);
        PlayerUnit.GetDamage(1);
        // A hit after death keeps health at 0 and logs game over only once.
        PlayerUnit.GetDamage(1);
        Assert.Equal(0, PlayerHealth);
        Assert.Equal(1, Logged("GAME OVER!!!"));
    }

    [Fact]
    public void SpawnIntervalShrinksButNeverBelowItsMinimum()
    {
        Load(spawning: true);
        GameScenes.Set(PlayerUnit, "health", 1e6f);
        EnemySpawner.Instance.SpawnerSpawnTime = new Vector2(100, 100);
        Wait(20);
        var spawned = All<BaseEnemy>().Length;

        // Shrinking from 4 s, 20 s hold more spawns than the 6 of a steady interval; then one every SpawnTimerMin.
        Assert.InRange(spawned, 9, 12);
        Wait(10);
        Assert.InRange(All<BaseEnemy>().Length - spawned, 9, 11);
    }

    [Fact]
    public void BulletsHurtOnlyTheOtherSide()
    {
        Load();
        var enemy = Spawn(s => s.NormalGuyPool, 3, 0);
        Frame();
        // The enemy's own bullet starts at its position and flies left, past it, to the player at
        // x=0. It leaves the enemy at 100 health and takes 5 from the player.
        EnemyBulletPool.Instance.SpawnBullet(enemy.transform.position, Quaternion.identity, new Vector2(-1, 0));
        Wait(0.4f);
        Assert.Equal(100, Field<float>(enemy, "_currentHealth"));
        Assert.Equal(95, PlayerHealth);

        Input.mousePosition = new Vector3(3, 0);
        Wait(0.3f);
        Press("Fire1");
        Frame();
        Release("Fire1");
        Wait(0.3f);
        Assert.Equal(95, PlayerHealth);
        // The player's shot, aimed at the enemy, takes 10 from it and leaves the player at 95.
        Assert.Equal(90, Field<float>(enemy, "_currentHealth"));
        Assert.Equal(new[] { "I hit a collider: Player", "I hit a collider: NormalGuy(Clone)" }.Select(Logged), new[] { 1, 1 });
    }

    [Fact]
    public void StateMachineRefusesUnknownIdsDuplicatesAndNullStates()
    {
        Load();
        var machine = new EnemyStateMachine(Spawn(s => s.NormalGuyPool, 4, 0));

        // An unknown id throws KeyNotFoundException, and re-adding Idle throws ArgumentException.
        Assert.Throws<KeyNotFoundException>(() => machine.SetState("Jump"));
        Assert.Throws<ArgumentException>(() => machine.AddState(new EnemyIdleState("Idle")));
        // A null target logs an error and keeps the machine in Idle.
        machine.SetState((TopDownLibrary.StateMachine.State<BaseEnemy>)null);
        Assert.Equal("Idle", machine.GetCurrentState().Id);
        Assert.Equal(1, Logged("Error: Target state is null!"));
    }

    [Fact]
    public void EmptyPoolGrowsByItemCount()
    {
        Load();
        var pool = EnemySpawner.Instance.SpawnerPool;
        var queue = Field<Queue<GameObject>>(pool, "Objects");
        var first = pool.Get();
        Assert.Single(queue);
        pool.Get();
        pool.Get();

        // After three gets, one object is still queued and three distinct spawner objects exist.
        // So an empty queue is refilled rather than handing back the same object.
        Assert.Single(queue);
        Assert.Equal(3, new[] { first }.Concat(All<Spawner>().Select(s => s.gameObject)).Distinct().Count());
    }
}
