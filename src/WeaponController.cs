/*
 * Aims a gun at the mouse and fires pooled bullets from it. While play is on, Update turns the gun
 * toward the mouse world position and flips its sprite when aiming left. Holding primary runs a
 * coroutine that fires one bullet every 0.1 seconds until release, and secondary fires one spread
 * of pellets at once. Each shot flashes the muzzle for 0.1 seconds, shakes the camera and plays a
 * sound, and each bullet is taken from the pool and given that pool.
 */
using System.Collections;
using DefaultNamespace;
using UnityEngine;

public class WeaponController : MonoBehaviour
{
    [SerializeField] private Transform _gunTransform;
    [SerializeField] private WeaponData _primaryWeaponData;
    [SerializeField] private WeaponData _secondaryWeaponData;
    [SerializeField] private GameObject _muzzle;
    [SerializeField] private SpriteRenderer _graphics;
    [SerializeField] private GameObjectPool _bulletPool;
    
    bool _isAutoGunFiring;
    private Coroutine _autoGunCoroutine;

    [SerializeField] private float _turnSpeed;

    private void Awake()
    {
        _muzzle.SetActive(false);
    }

    /// <summary>
    /// The InputManager events are static, so the handlers are removed in OnDisable to keep a
    /// disabled or destroyed controller from being called.
    /// </summary>
    private void OnEnable()
    {
        InputManager.StartOnPrimaryShoot += HandleStartPrimaryShoot;
        InputManager.EndOnPrimaryShoot += HandleEndPrimaryShoot;
        InputManager.OnSecondaryShoot += HandleSecondaryShoot;
    }

    private void OnDisable()
    {
        InputManager.StartOnPrimaryShoot -= HandleStartPrimaryShoot;
        InputManager.EndOnPrimaryShoot -= HandleEndPrimaryShoot;
        InputManager.OnSecondaryShoot -= HandleSecondaryShoot;
    }

    private void Update() 
    {
        if (!UiManager.Instance.isGamePlaying) return; 

        LookAt(InputManager.Instance.MouseWorldPosition, _turnSpeed);
    }

    private void HandleStartPrimaryShoot()
    {
        _isAutoGunFiring = true;
        // Each press starts a new loop in place of the last, so a quick release and press never
        // leaves two loops firing.
        if (_autoGunCoroutine != null) StopCoroutine(_autoGunCoroutine);
        _autoGunCoroutine = StartCoroutine(AutoGunShoot(_primaryWeaponData));
    }

    private void HandleEndPrimaryShoot()
    {
        // Clearing the flag ends the loop at its next check, after the current 0.1 s wait, so fire
        // stops within one interval of release.
        _isAutoGunFiring = false;
    }

    private void HandleSecondaryShoot()
    {
        ShotgunShoot(_secondaryWeaponData);
    }

    IEnumerator AutoGunShoot(WeaponData data)
    {
        while(_isAutoGunFiring) {
            StartCoroutine(DoMuzzleEffect());
            CameraController.Instance.DoShakeCamera(0.1f, 0.05f, 16);
            
            var bullet = _bulletPool.Get().GetComponent<Bullet>();
            bullet.SetStartState(_primaryWeaponData.bulletData, _gunTransform.position, _gunTransform.rotation, _gunTransform.right, _bulletPool, true);
            AudioManager.Instance.PlayBulletClip();
            
            yield return new WaitForSeconds(0.1f);
        }
    }

    void ShotgunShoot(WeaponData data)
    {        
        StartCoroutine(DoMuzzleEffect());
        CameraController.Instance.DoShakeCamera(0.1f, 0.2f, 16);
        
        Debug.Log($"Player has fired the weapon {data.name}!");

        // A shotgun blast also ends any held primary fire, which stays off until primary is
        // pressed again.
        _isAutoGunFiring = false;

        for (int i = 0; i < data.bulletCount; i++)
        {
            // Pellets are spaced by spread / (count - 1), e.g. 30 degrees over 5 pellets gives 7.5
            // degrees apart, from -15 to +15 before jitter. A bulletCount of zero skips the loop.
            var offsetPerSpread = data.spreadAngle / Mathf.Max(data.bulletCount - 1, 1);
            var angleOffset = i * offsetPerSpread - (data.spreadAngle / 2) + Random.Range(- data.spreadAngleOffset, data.spreadAngleOffset);

            // The offset is applied about Z on top of the gun's rotation, and the pellet's
            // direction is that rotation applied to the right vector.
            Quaternion spreadRotation = Quaternion.Euler(0, 0, angleOffset) * _gunTransform.rotation;

            var bullet = _bulletPool.Get().GetComponent<Bullet>();
            bullet.SetStartState(_secondaryWeaponData.bulletData, _gunTransform.position, spreadRotation, spreadRotation * Vector2.right, _bulletPool, true);
            AudioManager.Instance.PlayShotGunClip();
        }
    }

    IEnumerator DoMuzzleEffect() 
    {
        _muzzle.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        _muzzle.SetActive(false);
    }

    private void LookAt(Vector2 lookPosition, float turnSpeed = 10, float baseRotation = 0)
    {
        Vector2 lookDirection = lookPosition - (Vector2)transform.position;
        float lookAngle = Mathf.Atan2(lookDirection.y, lookDirection.x) * Mathf.Rad2Deg;
        // Lerp covers turnSpeed times deltaTime of the remaining turn each frame, e.g. 10 at 0.016
        // s closes 16 percent; a factor above 1 is clamped, so the gun snaps.
        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0, 0, lookAngle - baseRotation), turnSpeed * Time.deltaTime);
        var scale = Vector3.one;

        // Atan2 gives an angle in the range -180 to 180, so beyond 90 either way the target is on
        // the left, and the negative Y scale keeps the flipped gun sprite upright.
        if(lookAngle > 90 || lookAngle < -90)
        {
            scale.y = -1;
        }
        else
        {
            scale.y = 1;
        }
        _graphics.transform.localScale = scale;
    }
}
