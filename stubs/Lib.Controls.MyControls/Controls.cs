// Stand-in for the controls library's WPF part: switch button, LED, index spinner, combo box
// that tells a user's choice from a set one, the EQ curve drawer and a panel walker.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Lib.Controls
{
    /// <summary>A button that shows IsSelected; its Click handlers set IsSelected.</summary>
    public class CSwitcher : Button
    {
        private bool isSelected;

        public CSwitcher()
        {
            MinWidth = 24;
            MinHeight = 20;
        }

        public int iTag { get; set; }

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                if (value)
                {
                    Background = Brushes.LightGreen;
                }
                else
                {
                    ClearValue(BackgroundProperty);
                }
            }
        }
    }

    public enum LED_Status
    {
        LED_Normal,
        LED_Green
    }

    public class CLed : FrameworkElement
    {
        private LED_Status ledStatus;

        public CLed()
        {
            MinWidth = 12;
            MinHeight = 12;
        }

        public LED_Status LedStatus
        {
            get { return ledStatus; }
            set
            {
                ledStatus = value;
                InvalidateVisual();
            }
        }

        protected override void OnRender(DrawingContext dc)
        {
            double r = Math.Min(ActualWidth, ActualHeight) / 2 - 1;
            Brush fill = ledStatus == LED_Status.LED_Green ? Brushes.LimeGreen : Brushes.DarkGray;
            dc.DrawEllipse(fill, new Pen(Brushes.DimGray, 1), new Point(ActualWidth / 2, ActualHeight / 2), r, r);
        }
    }

    /// <summary>Two arrows step Value by one and report it; the middle shows valueTxt.</summary>
    public class SpinnerControl : UserControl
    {
        public delegate void SpinValueClickChange(object sender, int value, EQFragType type, int iTag, EventArgs e);

        public event SpinValueClickChange onSpinValueClickChangeEvent;

        private readonly TextBlock text = new TextBlock
        {
            VerticalAlignment = VerticalAlignment.Center,
            TextAlignment = TextAlignment.Center
        };

        public SpinnerControl()
        {
            DockPanel panel = new DockPanel();
            panel.Children.Add(Arrow("\u25C0", -1, Dock.Left));
            panel.Children.Add(Arrow("\u25B6", 1, Dock.Right));
            panel.Children.Add(text);
            Content = panel;
        }

        public int Value { get; set; }

        public string valueTxt
        {
            get { return text.Text; }
            set { text.Text = value; }
        }

        public int iTag { get; set; }

        public EQFragType UpeqType { get; set; }

        private RepeatButton Arrow(string glyph, int step, Dock dock)
        {
            RepeatButton button = new RepeatButton { Content = glyph, Width = 18 };
            DockPanel.SetDock(button, dock);
            button.Click += (s, e) =>
            {
                Value += step;
                int last = LastIndex();
                if (last >= 0)
                {
                    Value = Math.Max(0, Math.Min(last, Value));
                }
                onSpinValueClickChangeEvent?.Invoke(this, Value, UpeqType, iTag, e);
            };
            return button;
        }

        /// <summary>
        /// Last index of the table this kind steps through: 301 frequencies, 101 Q values, 73
        /// gains. -1 for the other kinds, which their owner bounds.
        /// </summary>
        private int LastIndex()
        {
            switch (UpeqType)
            {
                case EQFragType.EQ_Freq:
                    return 300;
                case EQFragType.EQ_QV:
                    return 100;
                case EQFragType.EQ_Gain:
                    return 72;
                default:
                    return -1;
            }
        }
    }

    public class SelectionChangingEventArgs : EventArgs
    {
    }

    /// <summary>Raises SelectionChanging only for a user's choice, not for setSelectindex.</summary>
    public class TComboBox : ComboBox
    {
        private bool settingIndex;

        public event EventHandler<SelectionChangingEventArgs> SelectionChanging;

        public int iTg { get; set; }

        public void setSelectindex(int index)
        {
            settingIndex = true;
            SelectedIndex = index;
            settingIndex = false;
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            // A choice comes from the open list or the keyboard; a new ItemsSource resets the
            // selection without either.
            if (!settingIndex && SelectedIndex >= 0 && (IsDropDownOpen || IsKeyboardFocusWithin))
            {
                SelectionChanging?.Invoke(this, new SelectionChangingEventArgs());
            }
        }
    }

    public class FFTDrawer : FFT.FFTDrawer
    {
    }

    public class TraverseChildrenControls
    {
        /// <summary>The panel's children, and those of panels nested up to depth levels below.</summary>
        public List<UIElement> GetChildren(Panel panel, int depth)
        {
            List<UIElement> children = new List<UIElement>();
            foreach (UIElement child in panel.Children)
            {
                children.Add(child);
                if (depth > 0 && child is Panel inner)
                {
                    children.AddRange(GetChildren(inner, depth - 1));
                }
            }
            return children;
        }
    }
}
