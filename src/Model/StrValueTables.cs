using System.Linq;

namespace DCS_100.Model
{
    /// <summary>
    /// Main EQ values per index and the texts shown for them (plain numbers, dB, Hz or kHz, so
    /// MainEQManager.StrTodouble reads them back).
    /// </summary>
    public static class StrValueTables
    {
        // Q 0.1 to 10.1 in steps of 0.1.
        public static readonly double[] QVFactorTable = Enumerable.Range(1, 101).Select(v => v / 10.0).ToArray();

        public static readonly string[] strQFactorTable = QVFactorTable.Select(q => q.ToString("0.0")).ToArray();

        public static readonly string[] strGainTable = FFTConstaint.EqGain.Select(g => g.ToString("0.0") + "dB").ToArray();

        public static readonly string[] strFreqTable = FFTConstaint.FreqTable
            .Select(f => f < 1000 ? f.ToString("0.#") + "Hz" : (f / 1000).ToString("0.##") + "kHz").ToArray();
    }
}
