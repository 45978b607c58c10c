namespace DCS_100.Model
{
    /// <summary>
    /// One band as drawn: frequency in Hz, gain in dB, Q, filter code (FFTConstaint.Response)
    /// and bypass (1 = bypassed).
    /// </summary>
    public class EQParam
    {
        public double Freq { get; set; }
        public double Gain { get; set; }
        public double QValue { get; set; }
        public int TypeFilter { get; set; }
        public byte ByPass { get; set; }
    }
}
