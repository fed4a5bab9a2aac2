using UnityEngine;

/// <summary>
/// The quest map's drum and how fast it spins.
/// </summary>
public class CylinderSpinScript : MonoBehaviour
{
    public float SpinSpeed;

    public float GetCylinderSpinSpeed()
    {
        return SpinSpeed;
    }
}
