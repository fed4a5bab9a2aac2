namespace Multiplayer
{
    public enum ChatChannel
    {
        /// <summary>
        /// Global is 0, so an unset channel reads as Global. Faction is 1 and FFeud is 2, because
        /// both follow implicitly.
        /// </summary>
        Global = 0,
        Faction,
        FFeud
    }

    public delegate void SuccessCallback(MisaFen.ResponseFlag flag);
}
