public enum MenuType
{
    None,
    FightModal,
    PVPHub
}
