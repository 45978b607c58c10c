using System;
using System.Linq;
using System.Numerics;

namespace DCS_100.Model
{
    /// <summary>
    /// EQ tables and the response of one band, in dB over FreqTable.
    /// </summary>
    public static class FFTConstaint
    {
        /// <summary>
        /// The crossover types of main bands 8 (high pass) and 9 (low pass), in the order of
        /// CFinal.strHL_FILTER.
        /// </summary>
        public enum XoverType
        {
            Bypass,
            BW6,
            BW12,
            BW18,
            BW24,
            LR12,
            LR24
        }

        // 301 frequencies, 20 Hz to 20 kHz, 100 per decade.
        public static readonly double[] FreqTable = Enumerable.Range(0, 301).Select(i => 20 * Math.Pow(10, i / 100.0)).ToArray();

        public static readonly double[][] FreqTables = { Final.PEQFreq_0, Final.PEQFreq_1, Final.PEQFreq_2, Final.PEQFreq_3 };

        // Half-dB steps, index 36 = 0 dB: 12..60 is the main EQ's -12..+12 dB; the ends match the
        // drawer's +-18 dB axis.
        public static readonly double[] EqGain = Enumerable.Range(0, 73).Select(i => (i - 36) / 2.0).ToArray();

        /// <summary>
        /// Filter codes: 0 none, 1 peak, 2 low shelf, 3 high shelf, 4.. a crossover type (the
        /// device's number for it: XoverType + 3).
        /// </summary>
        public static int getFilterWithType(XoverType type)
        {
            return type == XoverType.Bypass ? 0 : (int)type + 3;
        }

        /// <summary>
        /// The band's gain in dB at each FreqTable frequency (analogue prototypes: RBJ cookbook peak
        /// and shelves, Butterworth sections for the crossovers); 0 everywhere when bypassed.
        /// </summary>
        public static double[] Response(EQParam band, bool lowPass)
        {
            return FreqTable.Select(f => band.ByPass != 0 ? 0
                : 20 * Math.Log10(Complex.Abs(Transfer(band, new Complex(0, f / band.Freq), lowPass)))).ToArray();
        }

        // s is j*f/f0.
        private static Complex Transfer(EQParam band, Complex s, bool lowPass)
        {
            double a = Math.Pow(10, band.Gain / 40);
            // Shelves have no Q control: slope 1 (Q = 0.707).
            double r = Math.Sqrt(2 * a);
            int code = band.TypeFilter;
            switch (code)
            {
                case 1:
                    return (s * s + s * (a / band.QValue) + 1) / (s * s + s / (a * band.QValue) + 1);
                case 2:
                    return a * (s * s + r * s + a) / (a * s * s + r * s + 1);
                case 3:
                    return a * (a * s * s + r * s + 1) / (s * s + r * s + a);
            }
            if (code < 4 || code > 9)
            {
                return 1;
            }
            // A high pass is the low pass at 1/s; Linkwitz-Riley is a Butterworth of half order, squared.
            Complex u = lowPass ? s : 1 / s;
            bool lr = code >= 8;
            int n = lr ? code - 7 : code - 3;
            Complex h = n % 2 == 1 ? 1 / (u + 1) : 1;
            for (int k = 0; k < n / 2; k++)
            {
                h /= u * u + 2 * Math.Sin((2 * k + 1) * Math.PI / (2 * n)) * u + 1;
            }
            return lr ? h * h : h;
        }
    }
}
