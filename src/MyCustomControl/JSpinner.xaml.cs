/*
 * Shows the item of ItemsSource at index Value and moves that index one step up or down on button
 * clicks. Setting either property redraws the text; with no list, or an index outside it, the text
 * is empty.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace DCS_100.MyCustomControl
{
    /// <summary>
    /// Steps an index through ItemsSource and shows the item at that index.
    /// </summary>
    public partial class JSpinner : UserControl
    {
        /// <summary>
        /// Raised only when the user steps the value, not when Value is set from code.
        /// </summary>
        public event Action<JSpinner, int> ValueChangedEvent;

        private IList _ItemsSource;
        private int _Value;

        public JSpinner()
        {
            InitializeComponent();
        }

        public IList ItemsSource
        {
            get { return _ItemsSource; }
            set
            {
                _ItemsSource = value;
                ShowValue();
            }
        }

        public int Value
        {
            get { return _Value; }
            set
            {
                _Value = value;
                ShowValue();
            }
        }

        private void ShowValue()
        {
            valueText.Text = _ItemsSource != null && _Value >= 0 && _Value < _ItemsSource.Count ? _ItemsSource[_Value].ToString() : "";
        }

        /// <summary>
        /// Moves only when the new index is inside the list, so at either end a click does nothing
        /// and there is no wrap: with three items and Value 2, Up gives 3, which fails the check.
        /// The event fires after Value is set, so handlers see the new value.
        /// </summary>
        private void Step(int step)
        {
            int value = _Value + step;
            if (_ItemsSource != null && value >= 0 && value < _ItemsSource.Count)
            {
                Value = value;
                ValueChangedEvent?.Invoke(this, value);
            }
        }

        private void Up_Click(object sender, RoutedEventArgs e)
        {
            Step(1);
        }

        private void Down_Click(object sender, RoutedEventArgs e)
        {
            Step(-1);
        }
    }
}
