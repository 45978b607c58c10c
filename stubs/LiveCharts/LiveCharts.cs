// Stand-in for the LiveCharts chart library (not served by any registry): the series and values
// that ConferenceProgressWindowViewModel builds, and a plain PieChart that lists each slice.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LiveCharts.Wpf;

namespace LiveCharts
{
    public class SeriesCollection : ObservableCollection<PieSeries>
    {
    }

    public class ChartValues<T> : ObservableCollection<T>
    {
    }
}

namespace LiveCharts.Defaults
{
    public class ObservableValue
    {
        public ObservableValue(double value)
        {
            Value = value;
        }

        public double Value { get; set; }
    }
}

namespace LiveCharts.Wpf
{
    public class PieSeries
    {
        public string Title { get; set; }

        public IEnumerable Values { get; set; }

        // Shows the slice's value beside its title.
        public bool DataLabels { get; set; }
    }

    public class ColorsCollection : List<System.Windows.Media.Color>
    {
    }
}
