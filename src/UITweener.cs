using UnityEngine;

/// <summary>
/// One tween of a UITweenController: after delay, it runs for duration seconds.
/// </summary>
public class UITweener : MonoBehaviour
{
    public float delay;

    public float duration;
}
