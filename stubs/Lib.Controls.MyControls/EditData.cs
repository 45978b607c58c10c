// Stand-in for the controls library's data part: EQ band, channel and limiter settings, the
// spinner kinds, the filter and frequency tables and the nearest-entry search (no WPF types).
using System;

namespace Lib.Controls
{
    public class EQEdit
    {
        public byte eq_Filterindex;
        public int eq_freqindex;
        public int eq_gainindex;
        public byte eq_qfactorindex;
        public byte eq_byPass;

        public void copyEQ(EQEdit source)
        {
            eq_Filterindex = source.eq_Filterindex;
            eq_freqindex = source.eq_freqindex;
            eq_gainindex = source.eq_gainindex;
            eq_qfactorindex = source.eq_qfactorindex;
            eq_byPass = source.eq_byPass;
        }
    }

    public class CHEdit
    {
        public EQEdit[] m_eqEdit;
        public byte eqAll_bypas;

        public CHEdit(int bands)
        {
            m_eqEdit = new EQEdit[bands];
            for (int i = 0; i < bands; i++)
            {
                m_eqEdit[i] = new EQEdit();
            }
        }
    }

    public class LimitEdit
    {
        public byte limit_bypas;
        public byte limit_threshold;
        public byte limit_ratio;
        public byte limit_gain;
        public int limit_attack;
        public int limit_release;

        public void copyLimitData(LimitEdit source)
        {
            limit_bypas = source.limit_bypas;
            limit_threshold = source.limit_threshold;
            limit_ratio = source.limit_ratio;
            limit_gain = source.limit_gain;
            limit_attack = source.limit_attack;
            limit_release = source.limit_release;
        }
    }

    public enum EQFragType
    {
        EQ_Freq,
        EQ_Gain,
        EQ_QV,
        Delay_Ms,
        Delay_Meter,
        Delay_Feet,
        OtherType
    }

    public static class CFinal
    {
        // Filter types of the main EQ's high pass (band 8) and low pass (band 9); BW Butterworth,
        // LR Linkwitz-Riley, slope per octave.
        public static readonly string[] strHL_FILTER =
        {
            "Bypass", "BW 6dB", "BW 12dB", "BW 18dB", "BW 24dB", "LR 12dB", "LR 24dB"
        };
    }

    public static class FinalConst
    {
        // Default index into the 301-entry 20 Hz..20 kHz table per main band: 63 Hz..8 kHz in
        // octaves, then the high pass at 20 Hz and the low pass at 20 kHz.
        public static readonly int[] FrequencyArray = { 50, 80, 110, 140, 170, 200, 230, 260, 0, 300 };
    }

    public static class HalfSearcher
    {
        /// <summary>Index of the entry nearest to value in a sorted (either way) table.</summary>
        public static int search(double[] table, int length, double value)
        {
            bool ascending = table[length - 1] >= table[0];
            int lo = 0, hi = length - 1;
            while (hi - lo > 1)
            {
                int mid = (lo + hi) / 2;
                if ((table[mid] <= value) == ascending)
                {
                    lo = mid;
                }
                else
                {
                    hi = mid;
                }
            }
            return Math.Abs(table[hi] - value) < Math.Abs(table[lo] - value) ? hi : lo;
        }
    }
}
