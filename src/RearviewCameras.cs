using UnityEngine;

/// <summary>
/// The camera of one rear-view mirror and its adjustment: while active, the input axes turn it
/// (x yaw, y pitch, in degrees per second) from the mirror's rest pose.
/// </summary>
public class RearviewCameras : MonoBehaviour
{
    public float degreesPerSecond = 5f;
    public bool _isVrAdjustable;

    private bool _active;
    private Vector2 _angles;

    public void Activate()
    {
        _active = true;
    }

    public void DeActivate()
    {
        _active = false;
    }

    public void SetInput(float x, float y)
    {
        if (!_active)
            return;
        SetAngles(_angles + new Vector2(x, y) * degreesPerSecond * Time.deltaTime);
    }

    /// <summary>
    /// Whether both angles are within the correct range.
    /// </summary>
    public bool CheckSingleMirror(Vector2 correctMin, Vector2 correctMax)
    {
        return _angles.x >= correctMin.x && _angles.x <= correctMax.x
            && _angles.y >= correctMin.y && _angles.y <= correctMax.y;
    }

    /// <summary>
    /// Puts each angle at random outside the correct range, no farther than the random cap.
    /// </summary>
    public void RandomizeSingleMirror(Vector2 correctMin, Vector2 correctMax, Vector2 randomMin, Vector2 randomMax)
    {
        SetAngles(new Vector2(RandomOutside(correctMin.x, correctMax.x, randomMin.x, randomMax.x),
            RandomOutside(correctMin.y, correctMax.y, randomMin.y, randomMax.y)));
    }

    private static float RandomOutside(float correctMin, float correctMax, float randomMin, float randomMax)
    {
        return Random.value < 0.5f ? Random.Range(randomMin, correctMin) : Random.Range(correctMax, randomMax);
    }

    private void SetAngles(Vector2 angles)
    {
        _angles = angles;
        transform.localRotation = Quaternion.Euler(-angles.y, angles.x, 0f);
    }
}
