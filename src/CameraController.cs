using DG.Tweening;
using DefaultNamespace;
using UnityEngine;

/// <summary>
/// A singleton that eases a camera container toward a target plus offset each frame while following
/// is on, and shakes the camera itself through DOTween.
/// </summary>
public class CameraController : MonoSingleton<CameraController>
{
    [SerializeField] private Camera _camera;
    [SerializeField] private Transform cameraContainer;
    public Transform target;
    public Vector3 offset;
    public float smoothSpeed = 0.125f;

    private bool _shouldFollow;

    public Camera Camera => _camera;

    void Awake()
    {
        if (_camera == null)
        {
            _camera = Camera.main;
        }

        SetFollowState(true);

    }

    private void Update()
    {
        if (!_shouldFollow) return;
        if (target == null) return;

        Vector3 desiredPosition = target.position + offset;
        // Lerp uses smoothSpeed * deltaTime: with 0.125 at 60 fps the container closes about 0.2%
        // of the remaining gap per frame, so it trails the target.
        Vector3 smoothedPosition = Vector3.Lerp(cameraContainer.position, desiredPosition, smoothSpeed * Time.deltaTime);
        cameraContainer.position = smoothedPosition;
    }

    public void SetFollowState(bool val)
    {
        _shouldFollow = val;
    }

    public void SetTarget(Transform newTarget)
    {
        target = newTarget;
    }

    public void DoShakeCamera(float duration, float strength, int vibrato = 16)
    {
        // The id is unique to this instance, so Kill stops only this camera's previous shake
        // before a new one starts. Shaking the camera rather than the container keeps the shake
        // apart from the follow movement.
        string id = GetInstanceID() + "CameraShake";

        DOTween.Kill(id);
        _camera.transform.DOShakePosition(duration, strength, vibrato)
            .SetId(id)
            .OnKill(() => { })
            .OnComplete(() => { });
    }
}
