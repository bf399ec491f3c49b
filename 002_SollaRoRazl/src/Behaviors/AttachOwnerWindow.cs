/*
 * Gives a view model that implements IViewOwnerWindow the window that hosts the control the
 * attached property is set on. The first time the property gets a value, the change handler
 * subscribes to the control's IsVisibleChanged and tries to fill OwnerWindow at once. Each later
 * visibility change tries again, so a control that is not yet in a window when bound still gets
 * its owner once it is shown. OwnerWindow is written only while it is null, so the first window
 * found stays.
 */
using SollaRo.Razl.Behaviors.Contracts;
using System.Windows;
using System.Windows.Controls;

namespace SollaRo.Razl.Behaviors
{
    public static class AttachOwnerWindow
    {
        public static readonly DependencyProperty RegisterWindowProperty =
                DependencyProperty.RegisterAttached("RegisterWindow", typeof(IViewOwnerWindow), typeof(AttachOwnerWindow), new PropertyMetadata(null, OnRegisterWindowChanged));

        public static IViewOwnerWindow GetRegisterWindow(DependencyObject obj)
        {
            return (IViewOwnerWindow)obj.GetValue(RegisterWindowProperty);
        }

        public static void SetRegisterWindow(DependencyObject obj, IViewOwnerWindow value)
        {
            obj.SetValue(RegisterWindowProperty, value);
        }

        private static void OnRegisterWindowChanged(DependencyObject dpo, DependencyPropertyChangedEventArgs args)
        {
            Control c = dpo as Control;
            if (c == null)
            {
                return;
            }

            // Only a change from no value subscribes the visibility handler, so rebinding never
            // adds a second one; a view model assigned over an earlier one gets its window on the
            // next visibility change instead of at once.
            if (args.OldValue == null)
            {
                c.IsVisibleChanged += Control_IsVisibleChanged;
                IViewOwnerWindow viewModel = GetRegisterWindow(dpo);

                if (viewModel != null && viewModel.OwnerWindow == null)
                {
                    viewModel.OwnerWindow = Window.GetWindow(c);
                }
            }
        }


        static void Control_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            DependencyObject dpo = sender as DependencyObject;
            Control c = sender as Control;
            if (dpo != null && c != null)
            {
                IViewOwnerWindow viewModel = GetRegisterWindow(dpo);
                
                if (viewModel != null && viewModel.OwnerWindow == null)
                {
                    viewModel.OwnerWindow = Window.GetWindow(c);
                }
            }
        }


    }
}
