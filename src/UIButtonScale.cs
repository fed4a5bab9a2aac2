using UnityEngine;

/// <summary>
/// Scales a button while it is pressed.
/// </summary>
public class UIButtonScale : MonoBehaviour
{
}
