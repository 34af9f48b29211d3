/*
 * Singleton that plays each game sound effect through one shared AudioSource, so callers only pick
 * a method while the clips and the source are assigned as serialized fields.
 */
using UnityEngine;

namespace DefaultNamespace
{
    public class AudioManager : MonoSingleton<AudioManager>
    {
        [SerializeField] private AudioClip _bulletClip;
        [SerializeField] private AudioClip _shotGunClip;
        [SerializeField] private AudioClip _explosionClip;
        [SerializeField] private AudioClip _hitClip;
        [SerializeField] private AudioClip _megaHitClip;
        [SerializeField] private AudioClip _tornadoClip;
        [SerializeField] private AudioClip _spawnClip;
        [SerializeField] private AudioClip _gameOverClip;
        [SerializeField] private AudioClip _gameStartClip;
        
        [SerializeField] private AudioSource _audioSource;

        public void PlayBulletClip()
        {
            // PlayOneShot lets clips overlap on the same source instead of cutting each other off;
            // the second argument scales the source volume, here three times for bullets.
            _audioSource.PlayOneShot(_bulletClip, 3);
        }
        
        public void PlayShotGunClip()
        {
            // The shotgun plays at a fifth of the source volume, hits at 1.5, and methods passing
            // no scale use 1.
            _audioSource.PlayOneShot(_shotGunClip, 0.2f);
        }

        public void PlayExplosionClip()
        {
            _audioSource.PlayOneShot(_explosionClip);
        }

        public void PlayHitClip()
        {
            _audioSource.PlayOneShot(_hitClip, 1.5f);
        }

        public void PlayMegaHitClip()
        {
            _audioSource.PlayOneShot(_megaHitClip);
        }

        public void PlayTornadoClip()
        {
            _audioSource.PlayOneShot(_tornadoClip);
        }

        public void PlaySpawnClip()
        {
            _audioSource.PlayOneShot(_spawnClip);
        }

        public void PlayGameOverClip()
        {
            _audioSource.PlayOneShot(_gameOverClip);
        }

        public void PlayGameStartClip()
        {
            _audioSource.PlayOneShot(_gameStartClip);
        }
    }
}
