// Stand-in for the FFT drawing library: draws an EQ response and its band points on a
// log-frequency axis and turns a drag or a wheel turn on a point into index changes.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace FFT
{
    public class FFTDrawer : FrameworkElement
    {
        public delegate void fftDrawMouseMove(int freqindex, int gaindex, int qindex, int pkindex, MouseEventArgs e);

        public event fftDrawMouseMove onFFTMouseMoveEvent;

        private const double MinFreq = 20, MaxFreq = 20000, MaxDb = 18, HitRadius = 8;

        private double[] curveFreqs, curveGains;
        private int[] freqIndexes, gainIndexes, qIndexes;
        private int dragBand = -1, lastFreqIndex, lastGainIndex;

        public FFTDrawer()
        {
            MinHeight = 120;
            IsEnabledChanged += (s, e) => InvalidateVisual();
        }

        /// <summary>Per band: the frequency (Hz) of each frequency index.</summary>
        public double[][] FreqTables { get; set; }

        /// <summary>The gain (dB) of each gain index.</summary>
        public double[] GainTable { get; set; }

        /// <summary>The wheel keeps the Q index within 0..QIndexMax.</summary>
        public int QIndexMax { get; set; }

        /// <summary>
        /// Shows the curve (Hz, dB pairs) and one point per band, placed by its frequency and gain
        /// indexes; qIndexes are the bands' current Q indexes for the wheel.
        /// </summary>
        public void Draw(double[] curveFreqs, double[] curveGains, int[] freqIndexes, int[] gainIndexes, int[] qIndexes)
        {
            this.curveFreqs = curveFreqs;
            this.curveGains = curveGains;
            this.freqIndexes = freqIndexes;
            this.gainIndexes = gainIndexes;
            this.qIndexes = qIndexes;
            InvalidateVisual();
        }

        private double X(double freq)
        {
            return Math.Log(freq / MinFreq) / Math.Log(MaxFreq / MinFreq) * ActualWidth;
        }

        private double Y(double db)
        {
            db = Math.Max(-2 * MaxDb, Math.Min(2 * MaxDb, db));
            return (MaxDb - db) / (2 * MaxDb) * ActualHeight;
        }

        private Point BandPoint(int band)
        {
            return new Point(X(FreqTables[band][freqIndexes[band]]), Y(GainTable[gainIndexes[band]]));
        }

        private void Label(DrawingContext dc, string text, double x, double y, Brush brush)
        {
            dc.DrawText(new FormattedText(text, CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                new Typeface("Segoe UI"), 10, brush, VisualTreeHelper.GetDpi(this).PixelsPerDip), new Point(x, y));
        }

        protected override void OnRender(DrawingContext dc)
        {
            double w = ActualWidth, h = ActualHeight;
            dc.DrawRectangle(Brushes.Black, null, new Rect(0, 0, w, h));
            Pen grid = new Pen(Brushes.DimGray, 1);
            foreach (double f in new double[] { 20, 50, 100, 200, 500, 1000, 2000, 5000, 10000, 20000 })
            {
                dc.DrawLine(grid, new Point(X(f), 0), new Point(X(f), h));
                Label(dc, f >= 1000 ? f / 1000 + "k" : f.ToString(), Math.Min(X(f) + 2, w - 16), h - 14, Brushes.Gray);
            }
            for (double db = 6 - MaxDb; db < MaxDb; db += 6)
            {
                dc.DrawLine(grid, new Point(0, Y(db)), new Point(w, Y(db)));
                Label(dc, db + "dB", 2, Y(db) - 13, Brushes.Gray);
            }
            if (curveFreqs == null || FreqTables == null || GainTable == null)
            {
                return;
            }
            dc.PushClip(new RectangleGeometry(new Rect(0, 0, w, h)));
            StreamGeometry curve = new StreamGeometry();
            using (StreamGeometryContext ctx = curve.Open())
            {
                for (int i = 0; i < curveFreqs.Length; i++)
                {
                    Point p = new Point(X(curveFreqs[i]), Y(curveGains[i]));
                    if (i == 0)
                    {
                        ctx.BeginFigure(p, false, false);
                    }
                    else
                    {
                        ctx.LineTo(p, true, false);
                    }
                }
            }
            dc.DrawGeometry(null, new Pen(IsEnabled ? Brushes.Lime : Brushes.Gray, 2), curve);
            for (int i = 0; i < freqIndexes.Length; i++)
            {
                Point p = BandPoint(i);
                Brush brush = !IsEnabled ? Brushes.Gray : i == dragBand ? Brushes.Red : Brushes.Orange;
                dc.DrawEllipse(brush, null, p, 5, 5);
                Label(dc, (i + 1).ToString(), p.X - 3, p.Y - 19, brush);
            }
            dc.Pop();
        }

        private int HitBand(Point mouse)
        {
            if (freqIndexes == null || FreqTables == null || GainTable == null)
            {
                return -1;
            }
            int best = -1;
            double bestDist = HitRadius;
            for (int i = 0; i < freqIndexes.Length; i++)
            {
                double dist = (BandPoint(i) - mouse).Length;
                if (dist <= bestDist)
                {
                    best = i;
                    bestDist = dist;
                }
            }
            return best;
        }

        private static int Nearest(double[] table, double value, bool log)
        {
            int best = 0;
            for (int i = 1; i < table.Length; i++)
            {
                double d = Math.Abs((log ? Math.Log(table[i]) : table[i]) - value);
                if (d < Math.Abs((log ? Math.Log(table[best]) : table[best]) - value))
                {
                    best = i;
                }
            }
            return best;
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            dragBand = HitBand(e.GetPosition(this));
            if (dragBand >= 0)
            {
                lastFreqIndex = freqIndexes[dragBand];
                lastGainIndex = gainIndexes[dragBand];
                CaptureMouse();
                InvalidateVisual();
            }
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            ReleaseMouseCapture();
        }

        protected override void OnLostMouseCapture(MouseEventArgs e)
        {
            base.OnLostMouseCapture(e);
            dragBand = -1;
            InvalidateVisual();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (dragBand < 0)
            {
                return;
            }
            Point p = e.GetPosition(this);
            double freq = MinFreq * Math.Pow(MaxFreq / MinFreq, p.X / ActualWidth);
            int freqIndex = Nearest(FreqTables[dragBand], Math.Log(freq), true);
            int gainIndex = Nearest(GainTable, MaxDb - p.Y / ActualHeight * 2 * MaxDb, false);
            if (freqIndex != lastFreqIndex || gainIndex != lastGainIndex)
            {
                lastFreqIndex = freqIndex;
                lastGainIndex = gainIndex;
                onFFTMouseMoveEvent?.Invoke(freqIndex, gainIndex, -100, dragBand, e);
            }
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            base.OnMouseWheel(e);
            int band = HitBand(e.GetPosition(this));
            if (band < 0)
            {
                return;
            }
            e.Handled = true;
            int q = Math.Max(0, Math.Min(QIndexMax, qIndexes[band] + Math.Sign(e.Delta)));
            onFFTMouseMoveEvent?.Invoke(-101, gainIndexes[band], q, band, e);
        }
    }
}
