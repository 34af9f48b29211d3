/*
 * A pooled projectile that physics moves in a straight line at its BulletData speed until it hits
 * something or covers the data's distance. SetStartState arms it with direction, data, pool and
 * firing side, and enables the detector. FixedUpdate moves it and adds up distance travelled. On a
 * detector hit it plays effects and damages an enemy if the player fired it, or the player
 * otherwise. It then hides, and after 0.25 s Disable clears its state and returns it to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using DefaultNamespace;
using UnityEngine;

public class Bullet : ExecuteOnCollision
{
    [Header("References")] [SerializeField]
    private GameObject graphics;

    [SerializeField] private ParticleSystem explosionEffect;
    [SerializeField] private ParticleSystem _trail;
    [SerializeField] private Rigidbody2D rb2D;

    private Vector2 _direction = Vector2.zero;
    private BulletData _bulletData;
    private float _distanceTraveled;
    private GameObjectPool _pool;
    /// <summary>
    /// Chooses the victim type: true damages a BaseEnemy, false damages the Player.
    /// </summary>
    private bool _isFromPlayer;

    public void SetStartState(BulletData data, Vector3 position, Quaternion rotation, Vector2 direction,
        GameObjectPool pool, bool isFromPlayer)
    {
        transform.position = position;
        transform.rotation = rotation;
        _direction = direction;
        _pool = pool;
        _bulletData = data;
        _isFromPlayer = isFromPlayer;
        detector.enabled = true;
        detector.deactivateOnDetect = true;
        graphics.SetActive(true);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        graphics.SetActive(true);
        if (_trail != null)
        {
            _trail.Play();
        }
    }

    private void FixedUpdate()
    {
        if (!UiManager.Instance.isGamePlaying)
            return;
        // A bullet without direction or data stays still; both are cleared after a hit and in
        // Disable.
        if (_direction.magnitude <= 0 || _bulletData == null)
            return;
        
        rb2D.velocity = _direction * _bulletData.speed;

        // Distance grows by speed times the step: at speed 10 and 0.02 s steps that is 0.2 units
        // per step, so a distance of 5 is reached after 25 steps.
        _distanceTraveled += rb2D.velocity.magnitude * Time.fixedDeltaTime;

        if (_distanceTraveled >= _bulletData.distance)
        {
            Disable();
        }
    }

    protected override void HandleCollisionEnter(Collider2D col)
    {
        explosionEffect.Play();
        AudioManager.Instance.PlayExplosionClip();

        if (_isFromPlayer)
        {
            if (col.TryGetComponent(out BaseEnemy e))
            {
                e.GetDamage(_bulletData.damage);
            }
        }
        else
        {
            if (col.TryGetComponent(out Player player))
            {
                player.GetDamage(_bulletData.damage);
            }
        }

        // Stopping the bullet and disabling the detector at once keep it from moving or hitting
        // again during the 0.25 s wait while the explosion plays.
        _direction = Vector3.zero;
        rb2D.velocity = Vector2.zero;

        Debug.Log("I hit a collider: " + col.name);

        detector.enabled = false;
        graphics.SetActive(false);
        StartCoroutine(Wait(0.25f));
    }

    protected override void HandleCollisionExit(Collider2D col)
    {
    }

    private void GiveDamage()
    {
    }

    private void Disable()
    {
        graphics.SetActive(false);
        _direction = Vector3.zero;
        rb2D.velocity = Vector2.zero;
        _distanceTraveled = 0;
        detector.enabled = false;
        detector.deactivateOnDetect = false;
        
        _pool.Add(gameObject);
        // Data is cleared last, so FixedUpdate stays idle until SetStartState supplies new data.
        _bulletData = null;
    }

    private IEnumerator Wait(float sec)
    {
        yield return new WaitForSeconds(sec);
        Disable();
    }
}
