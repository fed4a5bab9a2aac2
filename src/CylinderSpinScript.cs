using UnityEngine;

/// <summary>
/// Spins the quest map's drum: a flick sets SpinSpeed, which friction brings back to 0.
/// </summary>
public class CylinderSpinScript : MonoBehaviour
{
    public float SpinSpeed;

    /// <summary>
    /// The share of its speed the drum keeps each second.
    /// </summary>
    public float Friction = 0.1f;

    public float GetCylinderSpinSpeed()
    {
        return SpinSpeed;
    }

    private void Update()
    {
        SpinSpeed *= Mathf.Clamp01(1f - (1f - Friction) * Time.deltaTime);
    }
}
