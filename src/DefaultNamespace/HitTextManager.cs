using DG.Tweening;
using TMPro;
using UnityEngine;

namespace DefaultNamespace
{
    public class HitTextManager : MonoSingleton<HitTextManager>
    {
        [SerializeField] private GameObjectPool _hitTextPool;
        [SerializeField] private TMP_Text _megaHitText;
        [SerializeField] private float _duration = 0.5f;

        /// <summary>
        /// Pops a pooled hit text up at the position and gives it back to the pool when the tween ends.
        /// </summary>
        public void SpawnHitText(Vector3 position)
        {
            GameObject hitText = _hitTextPool.Get();
            hitText.transform.position = position;
            hitText.transform.localScale = Vector3.zero;

            Sequence sequence = DOTween.Sequence();
            sequence.Append(hitText.transform.DOScale(Vector3.one, _duration).SetEase(Ease.OutBounce));
            sequence.AppendCallback(() => _hitTextPool.Add(hitText));
            sequence.Play();
        }

        public void MegaHit()
        {
            _megaHitText.gameObject.SetActive(true);
            AudioManager.Instance.PlayMegaHitClip();

            Sequence sequence = DOTween.Sequence();
            sequence.Append(_megaHitText.transform.DOShakeRotation(_duration, 30f, 20));
            sequence.AppendCallback(() => _megaHitText.gameObject.SetActive(false));
            sequence.Play();
        }
    }
}
