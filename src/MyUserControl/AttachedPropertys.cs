/*
 * Two attached properties for XAML. Setting Angle rotates the element by that many degrees, and
 * setting GroupName adds the control to a process-wide dictionary of lists keyed by the name, so
 * other code can reach every control of a group.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DCS_100.MyUserControl.AttachedPropertys
{
    /// <summary>
    /// Angle turns the element about its RenderTransformOrigin, in degrees.
    /// </summary>
    public static class RotationProperty
    {
        /// <summary>
        /// The default is written as 0.0 because a double property needs a double default value; an
        /// int 0 would be rejected at registration.
        /// </summary>
        public static readonly DependencyProperty AngleProperty = DependencyProperty.RegisterAttached(
            "Angle", typeof(double), typeof(RotationProperty), new PropertyMetadata(0.0, OnAngleChanged));

        public static void SetAngle(UIElement element, double value)
        {
            element.SetValue(AngleProperty, value);
        }

        /// <summary>
        /// A new RotateTransform is assigned on each change, so any other transform already set on
        /// the element is replaced.
        /// </summary>
        private static void OnAngleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((UIElement)d).RenderTransform = new RotateTransform((double)e.NewValue);
        }
    }

    /// <summary>
    /// Setting GroupName on a control files it under that name in GroupControls.
    /// </summary>
    public static class GroupProperty
    {
        public static Dictionary<string, List<Control>> GroupControls = new Dictionary<string, List<Control>>();

        public static readonly DependencyProperty GroupNameProperty = DependencyProperty.RegisterAttached(
            "GroupName", typeof(string), typeof(GroupProperty), new PropertyMetadata(null, OnGroupNameChanged));

        public static void SetGroupName(Control element, string value)
        {
            element.SetValue(GroupNameProperty, value);
        }

        private static void OnGroupNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            string name = (string)e.NewValue;
            // The list for a name is created the first time that name is set; later controls with
            // the same name join the same list.
            if (!GroupControls.TryGetValue(name, out List<Control> controls))
            {
                GroupControls[name] = controls = new List<Control>();
            }
            controls.Add((Control)d);
        }
    }
}
