/*
 * The player unit. FixedUpdate applies movement input and mouse aim while the game is playing,
 * Update runs the tornado ability, and InputManager's OnDash event triggers the dash. The tornado
 * charges over tornadoCooldown and shows a prompt when ready; Space plays an animation and then
 * deals 1000 damage to every enemy collider within radius 6. Die stops the player, kills every
 * tween and shows the game-over panel with the current score.
 */
using System.Collections;
using System.Linq;
using DG.Tweening;
using DefaultNamespace;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Player : Unit
{
    [SerializeField] private float dashSpeed = 10f;
    [SerializeField] private float dashDuration = 0.5f;
    [SerializeField] private float dashCooldown = 2f;
    [SerializeField] private float maxHealth;
    [SerializeField] private TMP_Text powerUpUseText;
    [SerializeField] private Image tornadoFillImage;
    [SerializeField] private float tornadoCooldown;
    [SerializeField] private SpriteRenderer TornadoImage;

    private float _tornadoCooldownTimer;
    private float health;
    private bool isDead;

    /// <summary>
    /// Negative infinity lets the first dash pass the cooldown check at any time.
    /// </summary>
    private float lastDashTime = float.NegativeInfinity;
    [SerializeField] private bool dashActive;
    [SerializeField] private ParticleSystem _trail;
    private bool isDashing;
    /// <summary>
    /// Set by HandleDash and cleared after one FixedUpdate, so that step neither calls Move nor
    /// LookAt and the dash velocity stands.
    /// </summary>
    private bool _onDash;

    private void Start()
    {
        health = maxHealth;
    }

    private void FixedUpdate()
    {
        if (!UiManager.Instance.isGamePlaying)
            return;

        if (isDead) return;

        moveDirection = new Vector2(InputManager.Instance.HorizontalInput, InputManager.Instance.VerticalInput)
            .normalized;
        _animator.SetBool("IsWalking", moveDirection != Vector2.zero);
        if (!_onDash)
        {
            Move(moveDirection, moveSpeed);
            LookAt(InputManager.Instance.MouseWorldPosition);
        }
        _onDash = false;
    }

    protected override void Update()
    {
        if (isDead) return;

        if (!UiManager.Instance.isGamePlaying)
            return;

        HandleTornado();
    }

    private void HandleTornado()
    {
        // The timer counts up to tornadoCooldown; once past it the ability stays ready until Space
        // is pressed.
        if (_tornadoCooldownTimer <= tornadoCooldown)
        {
            _tornadoCooldownTimer += Time.deltaTime;
        }
        else
        {
            // The activeSelf check starts the prompt and its animation once per charge instead of
            // every frame.
            if (!powerUpUseText.gameObject.activeSelf)
            {
                powerUpUseText.gameObject.SetActive(true);
                PlayTornadoTextEffect();
            }
            
            if (Input.GetKeyDown(KeyCode.Space))
            {
                _tornadoCooldownTimer = 0f;
                StartCoroutine(DoTornado());
            }
        }

        // The fill runs from 1 right after use down to 0 when charged: with a 10 s cooldown, 4 s
        // in gives 1 - 0.4 = 0.6.
        tornadoFillImage.fillAmount = 1 - _tornadoCooldownTimer / tornadoCooldown;
    }

    private IEnumerator DoTornado()
    {
        powerUpUseText.gameObject.SetActive(false);
        Debug.Log("tornado");
        AudioManager.Instance.PlayTornadoClip();
        Vector3 originalScale = TornadoImage.transform.localScale;
        TornadoImage.transform.localScale = Vector3.zero;
        TornadoImage.gameObject.SetActive(true);

        Sequence sequence = DOTween.Sequence();
        sequence.Append(TornadoImage.transform.DOScale(originalScale, 1).SetEase(Ease.OutBounce));
        sequence.Join(TornadoImage.transform.DORotate(new Vector3(0, 0, 360), 1, RotateMode.FastBeyond360));
        sequence.AppendCallback(() =>
        {
            TornadoImage.gameObject.SetActive(false);
            TornadoImage.transform.localScale = originalScale;
        });
        sequence.Play();

        // The 0.8 s delay makes the damage land near the end of the 1 s grow-and-spin animation.
        yield return new WaitForSeconds(.8f);

        // Only enemies within radius 6 count toward the MegaHit threshold of 3.
        Collider2D[] enemyColliders = Physics2D.OverlapCircleAll(transform.position, 6f);
        // Counts only colliders that carry a BaseEnemy, so an enemy with several colliders is
        // counted, and hit, once per collider.
        if (enemyColliders.Count(col => col.TryGetComponent(out BaseEnemy _)) >= 3)
        {
            HitTextManager.Instance.MegaHit();
        }
        foreach (Collider2D col in enemyColliders)
        {
            if (col.TryGetComponent(out BaseEnemy enemy))
            {
                Debug.Log("enemy got hit by tornado");
                enemy.GetDamage(1000);
            }
        }
    }

    public void PlayTornadoTextEffect()
    {
        // Store the original scale
        Vector3 originalScale = powerUpUseText.transform.localScale;

        // Set the text scale to 0
        powerUpUseText.transform.localScale = Vector3.zero;
        powerUpUseText.color = Color.white;
        Sequence sequence = DOTween.Sequence();
        float duration = .5f;
        sequence.Append(powerUpUseText.DOColor(Color.magenta, duration/2));
        sequence.Join(powerUpUseText.transform.DOScale(originalScale * 1.2f, duration/2));
        sequence.Join(powerUpUseText.transform.DOShakeRotation(.5f, 60f, 20));
        sequence.Append(powerUpUseText.DOColor(Color.white, .5f));
        sequence.Join(powerUpUseText.transform.DOScale(originalScale, .5f));
        sequence.AppendCallback(() =>
        {
            powerUpUseText.color = Color.white;
            powerUpUseText.transform.localScale = Vector3.one;
        });
        sequence.Play();
    }

    public override void GetDamage(float damage)
    {
        base.GetDamage(damage);
        // base.GetDamage still runs after death; only the health change and Die are skipped.
        if (isDead) return;
        health -= damage;
        // Death comes once health reaches zero.
        if (health <= 0)
        {
            Die();
        }
    }

    public void Die()
    {
        isDead = true;
        Debug.Log("GAME OVER!!!");
        _rb2D.velocity = Vector2.zero;
        if (TryGetComponent(out Collider2D col))
        {
            col.enabled = false;
        }

        // Kills all active DOTween tweens, including enemy hit effects and camera shakes.
        DOTween.KillAll();
        UiManager.Instance.ShowGameOverPanel(ScoreManager.Instance.score);
    }

    #region DashImplementation

    private void OnEnable()
    {
        // The subscription follows enable state, so a disabled player ignores dash input.
        InputManager.OnDash += HandleDash;
    }

    private void OnDisable()
    {
        InputManager.OnDash -= HandleDash;
    }

    private void HandleDash()
    {
        if (!dashActive) return;
        // A dash needs a movement direction; a player standing still cannot dash.
        if (moveDirection == Vector2.zero) return;
        // The comparison is strict: with a 2 s cooldown, a dash at 5 s allows the next one only
        // after 7 s.
        if (Time.time > lastDashTime + dashCooldown)
        {
            lastDashTime = Time.time;
            _onDash = true;
            _rb2D.velocity = moveDirection.normalized * dashSpeed;
            _trail.Play();
            CameraController.Instance.DoShakeCamera(.1f, .1f);
            Debug.Log("On Dash!");
        }
    }

    #endregion
}
