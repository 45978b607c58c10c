/*
 * Renders a compressor curve on a black background: a grid line and label for each AxisTexts
 * entry, then an orange line that keeps output equal to input up to the threshold and rises at
 * 1/ratio past it. Every setter stores its value and calls InvalidateVisual, so OnRender redraws
 * from the four fields on the next pass and nothing is cached between renders. Number reads the
 * leading number of each text, and the first and last axis texts set the dB range used for both
 * axes.
 */
using DCS_100.Model;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace DCS_100.MyCustomControl
{
    /// <summary>
    /// Draws the compressor's transfer curve: input level (x) against output level (y), both on the
    /// dB scale of AxisTexts, bending at the threshold to the slope of the ratio.
    /// </summary>
    public class JLimitGDSlider : FrameworkElement
    {
        /// <summary>
        /// Room left of and below the plot for the axis labels; the top and right keep a 6 pixel
        /// margin.
        /// </summary>
        private const double LabelSpace = 28;
        private IList<string> _AxisTexts;
        private IList<string> _RatioStrings;
        private int _RatioIndex;
        private int _ThresholdIndex;

        public IList<string> AxisTexts
        {
            get { return _AxisTexts; }
            set { _AxisTexts = value; InvalidateVisual(); }
        }

        public IList<string> RatioStrings
        {
            get { return _RatioStrings; }
            set { _RatioStrings = value; InvalidateVisual(); }
        }

        /// <summary>
        /// Position in RatioStrings; "n:1" gives the slope 1/n above the threshold, any text without
        /// a number ("Limit") a flat line.
        /// </summary>
        public int RatioIndex
        {
            get { return _RatioIndex; }
            set { _RatioIndex = value; InvalidateVisual(); }
        }

        /// <summary>
        /// Position in Final.COMPThresholdStrings.
        /// </summary>
        public int ThresholdIndex
        {
            get { return _ThresholdIndex; }
            set { _ThresholdIndex = value; InvalidateVisual(); }
        }

        /// <summary>
        /// The number at the start of a text such as "-30", "-30dB" or "2.5:1"; NaN when none.
        /// </summary>
        private static double Number(string text)
        {
            int end = 0;
            // Stops at the first character that is not a digit, '-' or '.', so "2.5:1" gives "2.5"
            // and "-30dB" gives "-30"; an empty prefix fails to parse.
            while (end < text.Length && (char.IsDigit(text[end]) || text[end] == '-' || text[end] == '.'))
            {
                end++;
            }
            return double.TryParse(text.Substring(0, end), NumberStyles.Float, CultureInfo.InvariantCulture, out double value) ? value : double.NaN;
        }

        protected override void OnRender(DrawingContext dc)
        {
            // Math.Max keeps the size non-negative, because Rect rejects a negative width or
            // height when the control is smaller than its margins.
            Rect plot = new Rect(LabelSpace, 6, Math.Max(0, ActualWidth - LabelSpace - 6), Math.Max(0, ActualHeight - LabelSpace - 6));
            dc.DrawRectangle(Brushes.Black, null, new Rect(0, 0, ActualWidth, ActualHeight));
            // With fewer than two axis texts there is no range to scale by, so only the black
            // background is drawn.
            if (_AxisTexts == null || _AxisTexts.Count < 2)
            {
                return;
            }
            double low = Number(_AxisTexts[0]);
            double high = Number(_AxisTexts[_AxisTexts.Count - 1]);
            // Linear maps from dB to pixels, with y flipped so higher levels sit higher. With low
            // -60, high 0 and a 200 pixel wide plot, -30 lands 100 pixels right of the left edge.
            Func<double, double> x = v => plot.Left + (v - low) / (high - low) * plot.Width;
            Func<double, double> y = v => plot.Bottom - (v - low) / (high - low) * plot.Height;

            Pen grid = new Pen(Brushes.DimGray, 1);
            double dip = VisualTreeHelper.GetDpi(this).PixelsPerDip;
            foreach (string text in _AxisTexts)
            {
                double v = Number(text);
                dc.DrawLine(grid, new Point(x(v), plot.Top), new Point(x(v), plot.Bottom));
                dc.DrawLine(grid, new Point(plot.Left, y(v)), new Point(plot.Right, y(v)));
                FormattedText label = new FormattedText(text, CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface("Segoe UI"), 10, Brushes.Silver, dip);
                dc.DrawText(label, new Point(x(v) - label.Width / 2, plot.Bottom + 4));
                dc.DrawText(label, new Point(plot.Left - label.Width - 4, y(v) - label.Height / 2));
            }

            // Without a valid ThresholdIndex the threshold is the top of the range, so every input
            // is at or below it and the curve is the straight 1:1 line.
            double threshold = high;
            if (_ThresholdIndex >= 0 && _ThresholdIndex < Final.COMPThresholdStrings.Length)
            {
                threshold = Number(Final.COMPThresholdStrings[_ThresholdIndex]);
            }
            double ratio = 1;
            if (_RatioStrings != null && _RatioIndex >= 0 && _RatioIndex < _RatioStrings.Count)
            {
                ratio = Number(_RatioStrings[_RatioIndex]);
                if (double.IsNaN(ratio))
                {
                    // A ratio text with no leading number becomes an infinite ratio, so (v -
                    // threshold) / ratio is 0 and the line stays flat at the threshold.
                    ratio = double.PositiveInfinity;
                }
            }
            // Below the threshold output equals input; above it the excess is divided by the
            // ratio. With threshold -20 and ratio 4, input 0 gives -20 + 20 / 4 = -15.
            Func<double, Point> at = v => new Point(x(v), y(v <= threshold ? v : threshold + (v - threshold) / ratio));
            // The knee is clamped into the axis range so the bend and its dot stay on the plot
            // even when the threshold lies outside it.
            Point knee = at(Math.Min(Math.Max(threshold, low), high));
            Pen curve = new Pen(Brushes.Orange, 2);
            // Clipping to the plot keeps a line that leaves the range, for example with a ratio
            // below 1, from being drawn over the labels.
            dc.PushClip(new RectangleGeometry(plot));
            dc.DrawLine(curve, at(low), knee);
            dc.DrawLine(curve, knee, at(high));
            dc.DrawEllipse(Brushes.White, null, knee, 3, 3);
            dc.Pop();
        }
    }
}
