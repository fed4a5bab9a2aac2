namespace MisaFen
{
    public static class UnityUtils
    {
        /// <summary>
        /// Shortens a number to one decimal of thousands, millions or billions, cut rather than rounded:
        /// 999 stays "999", 1250 gives "1.2K", 3000000 gives "3M".
        /// </summary>
        public static string FormatTruncateLargeNum(int num)
        {
            string[] suffixes = { "B", "M", "K" };
            long[] scales = { 1000000000L, 1000000L, 1000L };
            for (int i = 0; i < scales.Length; i++)
            {
                if (System.Math.Abs((long)num) >= scales[i])
                {
                    long tenths = num * 10L / scales[i];
                    return (tenths / 10).ToString() + (tenths % 10 != 0 ? "." + System.Math.Abs(tenths % 10) : string.Empty) + suffixes[i];
                }
            }
            return num.ToString();
        }
    }
}
