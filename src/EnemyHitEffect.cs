using DG.Tweening;
using UnityEngine;

/// <summary>
/// Plays a flash and pulse when an enemy is hit. It tints the sprite toward hitColor while scaling
/// up over half of effectDuration, then eases back to the original colour and scale over
/// fadeOutDuration. The original values are captured once in Awake.
/// </summary>
public class EnemyHitEffect : MonoBehaviour
{
    [SerializeField] private SpriteRenderer spriteRenderer;
    [SerializeField] private Color hitColor = Color.white;
    [SerializeField] private float scaleUpSize = 1.5f;
    [SerializeField] private float effectDuration = 0.5f;
    [SerializeField] private float fadeOutDuration = 0.5f;

    private Vector3 originalScale;
    private Color originalColor;

    private void Awake()
    {
        // Captured before any effect runs, so each effect ends at these values and overwrites
        // later scale or colour changes made elsewhere.
        originalScale = transform.localScale;
        originalColor = spriteRenderer.color;
    }

    public void PlayHitEffect()
    {
        // Killing the running effect and resetting first keeps repeated hits from growing from an
        // already enlarged, tinted state.
        DOTween.Kill(this);
        transform.localScale = originalScale;
        spriteRenderer.color = originalColor;
        
        Sequence sequence = DOTween.Sequence().SetId(this);
        // With the defaults, 0.25 s to hitColor at 1.5x scale, then 0.5 s back, for 0.75 s in
        // total.
        sequence.Append(spriteRenderer.DOColor(hitColor, effectDuration / 2));
        sequence.Join(transform.DOScale(originalScale * scaleUpSize, effectDuration / 2));
        sequence.Append(spriteRenderer.DOColor(originalColor, fadeOutDuration));
        sequence.Join(transform.DOScale(originalScale, fadeOutDuration));
        sequence.AppendCallback(() =>
        {
            transform.localScale = originalScale;
            spriteRenderer.color = originalColor;
        });
        sequence.Play();
    }
}
