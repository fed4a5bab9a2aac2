/// <summary>
/// Stand-in for the device's level-of-detail query: this build runs as a full-detail device.
/// </summary>
public static class KFFLODManager
{
    public static bool IsLowEndDevice()
    {
        return false;
    }
}
