namespace MisaFen
{
    /// <summary>
    /// The two sides of a match as a type-safe enum: one shared instance each, so == compares them.
    /// IntValue indexes per-side state (the player 0, the opponent 1).
    /// </summary>
    public sealed class PlayerType
    {
        public static readonly PlayerType Player = new PlayerType(0);
        public static readonly PlayerType Opponent = new PlayerType(1);

        private PlayerType(int intValue)
        {
            IntValue = intValue;
        }

        public int IntValue { get; private set; }
    }
}
