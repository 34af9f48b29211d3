/*
 * Moves a UI crosshair toward the screen-space mouse position each frame, easing by _speed *
 * deltaTime. It also has a helper that clamps a world point to the straight segment between a line
 * renderer's first and last points.
 */
using UnityEngine;

public class CrosshairUI : MonoBehaviour
{
    [SerializeField] private RectTransform _crosshair;
    [SerializeField] private LineRenderer lineRenderer;
    [SerializeField] private float _speed = 10f;

    void Update()
    {
        Vector3 mousePosition = InputManager.Instance.MousePosition;
        _crosshair.position = Vector2.Lerp(_crosshair.position, mousePosition, _speed * Time.deltaTime);
    }
    
    private Vector3 GetClosestPointOnLineRenderer(Vector3 mouseWorldPos)
{
    Vector3 closestPoint = Vector3.zero;

    // Calculate the closest point on the line renderer bounds
    Vector3 start = lineRenderer.GetPosition(0);
    Vector3 end = lineRenderer.GetPosition(lineRenderer.positionCount - 1);

    Vector3 lineDirection = (end - start).normalized;
    float lineLength = Vector3.Distance(start, end);
    // This is the length of the point's projection along the segment. With start (0,0,0), end
    // (4,0,0) and point (6,2,0) it is 6, which is beyond length 4, so end is returned. With point
    // (2,3,0) it is 2, which gives (2,0,0).
    float projectionLength = Vector3.Dot(mouseWorldPos - start, lineDirection);

    if (projectionLength <= 0)
    {
        closestPoint = start;
    }
    else if (projectionLength >= lineLength)
    {
        closestPoint = end;
    }
    else
    {
        Vector3 projectionPoint = lineDirection * projectionLength;
        closestPoint = start + projectionPoint;
    }

    return closestPoint;
}

}
