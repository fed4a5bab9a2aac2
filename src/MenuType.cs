/// <summary>
/// Names a menu: None, Main, FightModal, PVPHub or PVPVSScreen.
/// </summary>
public enum MenuType
{
    None,
    Main,
    FightModal,
    PVPHub,
    PVPVSScreen
}
