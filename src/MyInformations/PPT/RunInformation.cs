using System.Windows;
using System.Windows.Media;

namespace DCS_100.MyInformations.PPT
{
    /// <summary>
    /// The text of one slide shape and how it is drawn.
    /// </summary>
    public class RunInformation
    {
        public string Text { get; set; }

        public int FontSize { get; set; }

        // The shape's position on the slide.
        public double OffsetX { get; set; }

        public double OffsetY { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }

        public FontStyle FontStyle { get; set; } = FontStyles.Normal;

        public FontWeight FontWeight { get; set; } = FontWeights.Normal;

        public Brush Foreground { get; set; }

        public FontFamily FontFamily { get; set; }
    }
}
