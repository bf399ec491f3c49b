/*
 * Attached boolean that, when true, keeps an element from handling the mouse wheel itself and
 * passes the wheel on to its visual parent. The change handler adds or removes the
 * PreviewMouseWheel handler only on a real false-to-true or true-to-false change, so setting the
 * same value twice never doubles the subscription.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace SollaRo.Razl.Behaviors
{
    public static class IgnoreMouseWheel
    {
        public static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.RegisterAttached("IsEnabled", typeof(bool), typeof(IgnoreMouseWheel), new PropertyMetadata(false, OnIsEnabledPropertyChanged));

        public static bool GetIsEnabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsEnabledProperty);
        }

        public static void SetIsEnabled(DependencyObject obj, bool value)
        {
            obj.SetValue(IsEnabledProperty, value);
        }

        private static void OnIsEnabledPropertyChanged(DependencyObject dpo, DependencyPropertyChangedEventArgs args)
        {
            UIElement element = dpo as UIElement;
            if (element == null)
            {
                return;
            }

            bool oldValue = (bool)args.OldValue;
            bool newValue = (bool)args.NewValue;

            if (!oldValue && newValue)
            {
                element.PreviewMouseWheel += PreviewMouseWheel;
            }
            else if (oldValue && !newValue)
            {
                element.PreviewMouseWheel -= PreviewMouseWheel;
            }
        }

        /// <summary>
        /// Marks the preview as handled and raises a fresh MouseWheel event on the element's visual
        /// parent, so the element's own wheel handling is skipped and the event bubbles from its
        /// parent instead.
        /// </summary>
        private static void PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            e.Handled = true;
            // A new event object is raised because the original is already marked handled; Source
            // is set to the element so handlers higher up can see where the wheel came from.
            var eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
            eventArg.RoutedEvent = UIElement.MouseWheelEvent;
            eventArg.Source = sender;

            // An element with no visual parent simply swallows the wheel.
            UIElement element = VisualTreeHelper.GetParent((DependencyObject)sender) as UIElement;
            element?.RaiseEvent(eventArg);
        }
    }
}
