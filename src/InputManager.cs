using DefaultNamespace;
using UnityEngine;

/// <summary>
/// A singleton over Unity's legacy input. Movement axes and mouse positions are exposed as
/// properties. Dash, primary-fire press and release, and secondary-fire press are raised as static
/// events, but only on frames when the game is playing.
/// </summary>
public class InputManager : MonoSingleton<InputManager>
{
    private Camera _mainCam;
    /// <summary>
    /// The events are static, so subscribers such as Player need no instance reference but must
    /// unsubscribe themselves.
    /// </summary>
    public static event System.Action OnDash;
    public static event System.Action StartOnPrimaryShoot;
    public static event System.Action EndOnPrimaryShoot;
    public static event System.Action OnSecondaryShoot;

    public float HorizontalInput => Input.GetAxisRaw("Horizontal");
    public float VerticalInput => Input.GetAxisRaw("Vertical");

    /// <summary>
    /// Uses the camera found in Awake, so a main camera must exist in the scene at that point.
    /// </summary>
    public Vector3 MouseWorldPosition => _mainCam.ScreenToWorldPoint(Input.mousePosition);

    public Vector3 MousePosition => Input.mousePosition;
    private void Awake()
    {
        _mainCam = Camera.main;
    }

    private void Update()
    {
        if (!UiManager.Instance.isGamePlaying)
            return;
        
        if (Input.GetKeyDown(KeyCode.LeftShift))
        {
            OnDash?.Invoke();
        }

        if (Input.GetButtonDown("Fire1"))
        {
            StartOnPrimaryShoot?.Invoke();
        }

        if (Input.GetButtonUp("Fire1"))
        {
            EndOnPrimaryShoot?.Invoke();
        }

        if (Input.GetButtonDown("Fire2"))
        {
            OnSecondaryShoot?.Invoke();
        }
    }
}
