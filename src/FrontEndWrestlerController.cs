using MisaFen;

/// <summary>
/// The 3-D wrestler model of the front end and the camera on it. Nothing is drawn here: the state is kept.
/// </summary>
public class FrontEndWrestlerController : Singleton<FrontEndWrestlerController>
{
    public bool IsModelLoaded { get; private set; } = true;

    public WrestlerCamMode CamMode { get; private set; }

    public void UnloadWrestlerModel()
    {
        IsModelLoaded = false;
    }

    public void SwitchWrestlerCam(WrestlerCamMode mode)
    {
        CamMode = mode;
    }
}
