using System.Collections.Generic;
using System.Linq;
using DefaultNamespace;
using TMPro;
using TopDownLibrary.StateMachine;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Xunit;
using static Game;
using Object = UnityEngine.Object;

/// <summary>
/// One test a job of the game, run through the scenes that play/ builds.
/// </summary>
public class JobTests
{
    [Fact]
    public void StartOnTheMenuBeginsPlayAndSpawning()
    {
        Load();
        SceneManager.LoadScene(0);
        Object.FindObjectOfType<StartGameButton>().StartGame();
        Assert.False(UiManager.Instance.isGamePlaying);
        Frame();

        Assert.True(UiManager.Instance.isGamePlaying);
        Assert.Equal(2, Logged("Sound: gameStart"));
        Assert.Single(All<BaseEnemy>());
    }

    [Fact]
    public void MoveGoesAtMoveSpeedAndFacesTheMouse()
    {
        Load();
        Input.SetAxis("Horizontal", 1);
        Input.SetAxis("Vertical", 1);
        Input.mousePosition = new Vector3(-5, 0);
        Wait(1);

        var position = PlayerUnit.transform.position;
        Assert.InRange(position.x, 3.4f, 3.6f);
        Assert.Equal(position.x, position.y, 3);
        Assert.True(PlayerUnit.GetAnimator().GetBool("IsWalking"));
        Assert.True(PlayerUnit.GetComponent<SpriteRenderer>().flipX);
    }

    [Fact]
    public void AimTurnsTheGunAndEasesTheCrosshair()
    {
        Load();
        Input.mousePosition = new Vector3(-3, 4);
        Wait(0.5f);

        var gun = Object.FindObjectOfType<WeaponController>();
        Assert.Equal(126.87f, gun.transform.localEulerAngles.z, 1);
        Assert.Equal(-1, Field<SpriteRenderer>(gun, "_graphics").transform.localScale.y);
        Assert.InRange(Object.FindObjectOfType<CrosshairUI>().transform.position.x, -3.05f, -2.9f);
    }

    [Fact]
    public void DashBurstsTrailsAndShakesTheCamera()
    {
        Load();
        Input.SetAxis("Horizontal", 1);
        Wait(0.1f);
        Press("LeftShift");
        Frame();

        var body = PlayerUnit.GetComponent<Rigidbody2D>();
        Assert.Equal(10, body.velocity.x, 3);
        Assert.True(Field<ParticleSystem>(PlayerUnit, "_trail").isPlaying);
        Assert.Equal(1, Logged("On Dash!"));
        Frame();
        Assert.NotEqual(Vector3.zero, Camera.main.transform.localPosition);
        Wait(1);
        Assert.InRange(body.velocity.magnitude, 0, 0.1f);
    }

    [Fact]
    public void HeldFire1ShootsEveryTenthOfASecondUntilReleased()
    {
        Load();
        Input.mousePosition = new Vector3(5, 0);
        Wait(0.2f);
        Press("Fire1");
        Frame();
        Assert.True(Field<GameObject>(Object.FindObjectOfType<WeaponController>(), "_muzzle").activeSelf);
        Wait(0.45f);
        Release("Fire1");
        Frame();

        var shots = Logged("Sound: bullet at volume 3");
        Assert.InRange(shots, 4, 5);
        Assert.All(All<Bullet>(), b => Assert.Equal(15, Field<Rigidbody2D>(b, "rb2D").velocity.x, 1));
        Wait(0.5f);
        Assert.Equal(shots, Logged("Sound: bullet"));

        Press("Fire1");
        Frame();
        Release("Fire1");
        Frame();
        Press("Fire1");
        Wait(0.45f);
        Assert.InRange(Logged("Sound: bullet") - shots, 5, 7);
    }

    [Fact]
    public void ShotgunFansItsPelletsAndEndsTheBurst()
    {
        Load();
        Input.mousePosition = new Vector3(5, 0);
        Wait(0.2f);
        Press("Fire1");
        Frame();
        Press("Fire2");
        Frame();

        var angles = All<Bullet>().Where(b => Field<BulletData>(b, "_bulletData").damage == 20)
            .Select(b => Mathf.Atan2(b.transform.right.y, b.transform.right.x) * Mathf.Rad2Deg).ToArray();
        Assert.Equal(5, angles.Length);
        Assert.InRange(angles.Max() - angles.Min(), 26, 34);
        Assert.Equal(1, Logged("Player has fired the weapon Shotgun!"));
        Assert.Equal(5, Logged("Sound: shotGun at volume 0.2"));
        Wait(0.5f);
        Assert.Equal(1, Logged("Sound: bullet"));
    }

    [Fact]
    public void BulletsHitExplodeAndGoBackToTheirPool()
    {
        Load();
        var enemy = Spawn(s => s.NormalGuyPool, 3, 0);
        Input.mousePosition = new Vector3(3, 0);
        Wait(0.3f);
        Press("Fire1");
        Frame();
        Release("Fire1");
        Wait(0.2f);

        Assert.Equal(90, Field<float>(enemy, "_currentHealth"));
        Assert.Equal(1, Logged("I hit a collider: NormalGuy(Clone)"));
        Assert.Equal(1, Logged("Sound: explosion"));
        var bullet = All<Bullet>().Single();
        Assert.True(Field<ParticleSystem>(bullet, "explosionEffect").isPlaying);
        Wait(0.3f);
        Assert.False(bullet.gameObject.activeSelf);

        Input.mousePosition = new Vector3(-3, 0);
        Wait(0.3f);
        Press("Fire1");
        Frame();
        Release("Fire1");
        Wait(0.6f);
        bullet = All<Bullet>().Single();
        Wait(0.1f);
        Assert.False(bullet.gameObject.activeSelf);
    }

    [Fact]
    public void EnemyIdlesChasesAttacksAndChasesAgain()
    {
        Load();
        var enemy = Spawn(s => s.NormalGuyPool, 4, 0);
        Wait(0.3f);
        Assert.Equal("Idle", State(enemy));
        Wait(0.5f);
        Assert.Equal("Chase", State(enemy));
        Assert.InRange(enemy.transform.position.x, 3.3f, 3.7f);
        Wait(2.4f);

        Assert.Equal("Attack", State(enemy));
        Assert.Equal(90, PlayerHealth);
        Assert.InRange(enemy.GetDistanceWithTarget(), 0.95f, 1);
        PlayerUnit.GetComponent<Rigidbody2D>().position = new Vector2(-5, 0);
        Frame();
        Assert.Equal("Chase", State(enemy));
    }

    [Fact]
    public void CasterShootsEnemyBulletsAtThePlayer()
    {
        Load();
        Spawn(s => s.CasterPool, 3, 0);
        Wait(2.6f);

        Assert.Equal(95, PlayerHealth);
        Assert.Equal(1, Logged("I hit a collider: Player"));
    }

    [Fact]
    public void EnemyFlashesOnHitAndDiesBackToItsPool()
    {
        Load();
        var enemy = Spawn(s => s.NormalGuyPool, 4, 0);
        Frame();
        var sprite = enemy.GetComponent<SpriteRenderer>();
        var color = sprite.color;
        enemy.GetDamage(50);
        Wait(0.25f);

        Assert.Equal(Color.white, sprite.color);
        Assert.Equal(1.5f, enemy.transform.localScale.x, 2);
        Assert.Equal(1, Logged("Sound: hit at volume 1.5"));
        Wait(0.55f);
        Assert.Equal(color, sprite.color);
        Assert.Equal(1, enemy.transform.localScale.x);

        enemy.GetDamage(60);
        Assert.Equal("Dead", State(enemy));
        Assert.Equal("HIT!", All<TMP_Text>().Single(t => t.name == "HitText(Clone)").text);
        Wait(0.55f);
        Assert.False(enemy.gameObject.activeSelf);
        Assert.Equal(100, ScoreManager.Instance.score);

        Spawn(s => s.NormalGuyPool, 2, 2);
        Spawn(s => s.NormalGuyPool, 2, 2);
        var reused = Spawn(s => s.NormalGuyPool, 2, 2);
        Assert.Same(enemy, reused);
        Assert.Equal(100, Field<float>(reused, "_currentHealth"));
    }

    [Fact]
    public void SpawnerSpawnsAtOnceThenOnItsTimersAndSpawnMarksSpawnEnemies()
    {
        Load(spawning: true);
        Assert.Single(All<BaseEnemy>());
        Assert.Single(All<Spawner>());

        Wait(1.1f);
        Assert.Equal(2, All<BaseEnemy>().Length);
        Assert.Empty(All<Spawner>());
        Assert.Equal(1, Logged("Sound: spawn"));
        Wait(3);
        Assert.Equal(3, All<BaseEnemy>().Length);
    }

    [Fact]
    public void TornadoKillsEveryEnemyNearbyAndMegaHits()
    {
        Load();
        Wait(5.1f);
        var readyText = Field<TMP_Text>(PlayerUnit, "powerUpUseText");
        Assert.True(readyText.gameObject.activeSelf);
        Assert.InRange(Field<UnityEngine.UI.Image>(PlayerUnit, "tornadoFillImage").fillAmount, -0.1f, 0);

        var enemies = new[] { Spawn(s => s.TankPool, 3, 0), Spawn(s => s.TankPool, -3, 0), Spawn(s => s.TankPool, 0, 3) };
        Frame();
        Press("Space");
        Wait(0.7f);
        Assert.All(enemies, e => Assert.NotEqual("Dead", State(e)));
        Wait(0.2f);

        Assert.All(enemies, e => Assert.Equal("Dead", State(e)));
        Assert.False(readyText.gameObject.activeSelf);
        Assert.Contains(All<TMP_Text>(), t => t.text == "MEGA HIT!");
        Assert.Equal(1, Logged("Sound: megaHit"));
        Assert.Equal(1, Logged("Sound: tornado"));
    }

    [Fact]
    public void PlayerFallsAndTheGameOverPanelShowsTheScore()
    {
        Load();
        ScoreManager.Instance.AddScore(250);
        PlayerUnit.GetDamage(60);
        Assert.Equal(40, PlayerHealth);
        PlayerUnit.GetDamage(50);

        Assert.False(UiManager.Instance.isGamePlaying);
        Assert.Contains(All<TMP_Text>(), t => t.name == "ScoreText" && t.text == "250");
        Assert.Equal(1, Logged("GAME OVER!!!"));
        Assert.Equal(1, Logged("Sound: gameOver"));
        Input.SetAxis("Horizontal", 1);
        Wait(0.5f);
        Assert.Equal(Vector3.zero, PlayerUnit.transform.position);
    }

    [Fact]
    public void CameraContainerFollowsThePlayerWithItsOffset()
    {
        Load();
        Input.SetAxis("Horizontal", 1);
        Wait(1);
        var container = Object.FindObjectOfType<CameraController>().transform;
        Assert.InRange(container.position.x, 2, PlayerUnit.transform.position.x - 0.5f);
        Input.SetAxis("Horizontal", 0);
        Wait(3);

        Assert.Equal(PlayerUnit.transform.position.x, container.position.x, 2);
        Assert.Equal(-10, container.position.z, 2);
    }

    [Fact]
    public void CollisionDetectorHitInvokesTheUnityEvents()
    {
        Load();
        var zone = new GameObject("Zone", typeof(CircleCollider2D));
        zone.SetActive(false);
        zone.transform.position = new Vector3(5, 5);
        var detector = zone.AddComponent<CollisionDetector>();
        GameScenes.Set(detector, "_layerMask", new LayerMask { value = 1 << GameScenes.EnemyLayer });
        var events = zone.AddComponent<ExecuteUnityEventOnCollision>();
        events.detector = detector;
        events.OnColliderEnter = new UnityEvent<Collider2D>();
        var entered = new List<Collider2D>();
        events.OnColliderEnter.AddListener(entered.Add);
        zone.SetActive(true);

        var enemy = Spawn(s => s.ReplicaPool, 5, 5.5f);
        Frame();
        Frame();
        Assert.Equal(new Collider2D[] { enemy.GetComponent<Collider2D>() }, entered);
    }

    private class Step : State<List<string>>
    {
        public Step(string id) : base(id)
        {
        }

        public override void OnEnter(StateMachine<List<string>> machine) => machine.Owner.Add("enter " + Id);
        public override void OnUpdate(StateMachine<List<string>> machine) => machine.Owner.Add("update " + Id);
        public override void OnExit(StateMachine<List<string>> machine) => machine.Owner.Add("exit " + Id);
    }

    private class Steps : StateMachine<List<string>>
    {
        public Steps() : base(new List<string>())
        {
            AddState(new Step("A"));
            AddState(new Step("B"));
            OnStateChanged = s => Owner.Add("changed " + s.Id);
        }
    }

    [Fact]
    public void StateMachineSetsByIdIndexAndStateUpdatesAndAborts()
    {
        var machine = new Steps();
        machine.SetState("A");
        machine.SetState(1);
        machine.OnUpdate();
        machine.SetState(machine.GetState("A"));
        machine.Abort();
        machine.OnUpdate();

        Assert.Equal(new[]
        {
            "changed A", "enter A", "exit A", "changed B", "enter B", "update B", "exit B", "changed A", "enter A",
            "exit A"
        }, machine.Owner);
        Assert.Equal(0, machine.StateCount);
    }

    [Fact]
    public void PoolHandsOutActiveCopiesAndTakesThemBackReset()
    {
        Load();
        var pool = Field<GameObjectPool>(Object.FindObjectOfType<WeaponController>(), "_bulletPool");
        var item = pool.Get();

        Assert.True(item.activeInHierarchy);
        Assert.Equal("PlayerBullet(Clone)", item.name);
        Assert.Same(pool.container, item.transform.parent);
        var bullet = item.GetComponent<Bullet>();
        Assert.Same(item.transform, Field<GameObject>(bullet, "graphics").transform.parent);
        Assert.Same(item.GetComponent<CollisionDetector>(), bullet.detector);
        item.transform.position = new Vector3(2, 3);
        pool.Add(item);
        Assert.False(item.activeSelf);
        Assert.Equal(Vector3.zero, item.transform.localPosition);
    }

    [Fact]
    public void AudioManagerPlaysEachClipAtItsVolume()
    {
        Load();
        var audio = AudioManager.Instance;
        audio.PlayBulletClip();
        audio.PlayShotGunClip();
        audio.PlayExplosionClip();
        audio.PlayHitClip();
        audio.PlayMegaHitClip();
        audio.PlayTornadoClip();
        audio.PlaySpawnClip();
        audio.PlayGameOverClip();

        foreach (var line in new[] { "bullet at volume 3", "shotGun at volume 0.2", "explosion at volume 1", "hit at volume 1.5",
                     "megaHit at volume 1", "tornado at volume 1", "spawn at volume 1", "gameOver at volume 1" })
            Assert.Equal(1, Logged("Sound: " + line));
    }
}
