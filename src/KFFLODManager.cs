/// <summary>
/// The device's level of detail. This build runs as a full-detail device.
/// </summary>
public static class KFFLODManager
{
    public static bool IsLowEndDevice()
    {
        return false;
    }
}
