using UnityEngine;

/// <summary>
/// Marks a button whose taps are ignored while Lock is set (a tutorial's boundary).
/// </summary>
public class IgnoreButtonInput : MonoBehaviour
{
    public bool Lock;
}
