using UnityEngine;

/// <summary>
/// A car wheel; turned by the car as it drives, by the angle that matches the distance rolled.
/// </summary>
public class Wheel : MonoBehaviour
{
    /// <summary>
    /// Turns the wheel further by angle degrees about axis (Vector3.back: a positive angle turns
    /// it clockwise, as when driving right).
    /// </summary>
    public void RotateTo(Vector3 axis, float angle)
    {
        transform.localRotation = transform.localRotation * Quaternion.AngleAxis(angle, axis);
    }
}
