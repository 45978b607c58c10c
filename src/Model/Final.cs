using System.Linq;

namespace DCS_100.Model
{
    /// <summary>
    /// Display tables of the secondary unit's compressor and 4-band PEQ. Each index is the byte
    /// the device sends and receives; every table rises, as HalfSearcher needs.
    /// </summary>
    public static class Final
    {
        public static string sysTitle;

        // Index 0 is -42 dB, as on the JLimitGDSlider axis.
        public static readonly string[] COMPThresholdStrings = Enumerable.Range(-42, 43).Select(v => v + "dB").ToArray();

        public static readonly string[] COMPRatios =
        {
            "1:1", "1.5:1", "2.0:1", "2.5:1", "3.0:1", "3.5:1", "4.0:1", "4.5:1", "5.0:1", "5.5:1", "6.0:1", "6.5:1",
            "7.0:1", "7.5:1", "8.0:1", "8.5:1", "9.0:1", "9.5:1", "10:1", "10.5:1", "11:1", "11.5:1", "12.0:1", "Limit"
        };

        public static readonly string[] COMPAttacks = Enumerable.Range(1, 100).Select(v => v + "ms").ToArray();

        public static readonly string[] COMPReleases = Enumerable.Range(1, 100).Select(v => v * 10 + "ms").ToArray();

        public static readonly double[] CompBoost = Enumerable.Range(0, 25).Select(v => (double)v).ToArray();

        public static readonly string[] COMPVol = Enumerable.Range(-60, 61).Select(v => v + "dB").ToArray();

        // 1 dB steps, index 12 = 0 dB.
        public static readonly double[] EqGain = Enumerable.Range(-12, 25).Select(v => (double)v).ToArray();

        // The first 29 steps of StrValueTables.QVFactorTable, which MinorData draws the bands with.
        public static readonly double[] PEQ_Q = Enumerable.Range(1, 29).Select(v => v / 10.0).ToArray();

        // Third-octave centres; the shelves (bands 0 and 3) take the low and the high end.
        private static readonly double[] ThirdOctaves =
        {
            20, 25, 31.5, 40, 50, 63, 80, 100, 125, 160, 200, 250, 315, 400, 500, 630,
            800, 1000, 1250, 1600, 2000, 2500, 3150, 4000, 5000, 6300, 8000, 10000, 12500, 16000, 20000
        };

        public static readonly double[] PEQFreq_0 = ThirdOctaves.Take(18).ToArray();
        public static readonly double[] PEQFreq_1 = ThirdOctaves.Take(25).ToArray();
        public static readonly double[] PEQFreq_2 = ThirdOctaves.Skip(10).ToArray();
        public static readonly double[] PEQFreq_3 = ThirdOctaves.Skip(17).ToArray();
    }
}
