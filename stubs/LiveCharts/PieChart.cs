// Stand-in for the LiveCharts pie chart control: one row per slice, a colour square and
// "Title: value" (the value only with DataLabels).
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using LiveCharts.Defaults;

namespace LiveCharts.Wpf
{
    public class PieChart : UserControl
    {
        public static readonly DependencyProperty SeriesProperty = DependencyProperty.Register(
            "Series", typeof(SeriesCollection), typeof(PieChart), new PropertyMetadata(null, OnChartChanged));

        public static readonly DependencyProperty SeriesColorsProperty = DependencyProperty.Register(
            "SeriesColors", typeof(ColorsCollection), typeof(PieChart), new PropertyMetadata(null, OnChartChanged));

        public SeriesCollection Series
        {
            get { return (SeriesCollection)GetValue(SeriesProperty); }
            set { SetValue(SeriesProperty, value); }
        }

        public ColorsCollection SeriesColors
        {
            get { return (ColorsCollection)GetValue(SeriesColorsProperty); }
            set { SetValue(SeriesColorsProperty, value); }
        }

        /// <summary>
        /// Redraws only when Series or SeriesColors is replaced; in this stub, adding slices or
        /// changing an ObservableValue's Value leaves the rows stale, whereas LiveCharts follows
        /// collection and value changes.
        /// </summary>
        private static void OnChartChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((PieChart)d).Rebuild();
        }

        private void Rebuild()
        {
            StackPanel rows = new StackPanel();
            if (Series != null)
            {
                for (int i = 0; i < Series.Count; i++)
                {
                    PieSeries slice = Series[i];
                    double value = 0;
                    if (slice.Values != null)
                    {
                        foreach (object item in slice.Values)
                        {
                            value += item is ObservableValue observable ? observable.Value : Convert.ToDouble(item);
                        }
                    }
                    Color color = SeriesColors != null && SeriesColors.Count > 0 ? SeriesColors[i % SeriesColors.Count] : Colors.Gray;
                    StackPanel row = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(2) };
                    row.Children.Add(new Rectangle { Width = 14, Height = 14, Fill = new SolidColorBrush(color), Margin = new Thickness(0, 0, 6, 0) });
                    row.Children.Add(new TextBlock { Text = slice.DataLabels ? slice.Title + ": " + value : slice.Title, VerticalAlignment = VerticalAlignment.Center });
                    rows.Children.Add(row);
                }
            }
            Content = rows;
        }
    }
}
