using MisaFen;

/// <summary>
/// The 3-D wrestler model of the front end and the camera on it. Nothing is drawn here.
/// </summary>
public class FrontEndWrestlerController : Singleton<FrontEndWrestlerController>
{
    public void UnloadWrestlerModel()
    {
    }

    public void SwitchWrestlerCam(WrestlerCamMode mode)
    {
    }
}
