/*
 * Links a StackPanel to a ListBox and caps the panel's MaxWidth from the list's current width.
 * Setting the attached property adds the panel to a List<StackPanel> kept in the ListBox's Tag and
 * hooks the list's SizeChanged. Every resize then recomputes the cap for each panel in that list,
 * so the Tag is the state shared between the change handler and the resize handler.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace SollaRo.Razl.Behaviors
{
    public class CompareVersionColumnWidth
    {
        public static readonly DependencyProperty OwnerProperty =
            DependencyProperty.RegisterAttached("Owner", typeof(object), 
                typeof(CompareVersionColumnWidth), new PropertyMetadata(false, OnOwnerPropertyChanged));

        public static object GetOwner(DependencyObject obj)
        {
            return obj.GetValue(OwnerProperty);
        }

        public static void SetOwner(DependencyObject obj, object value)
        {
            obj.SetValue(OwnerProperty, value);
        }


        private static void OnOwnerPropertyChanged(DependencyObject dpo, DependencyPropertyChangedEventArgs args)
        {
            StackPanel panel = dpo as StackPanel;
            if (panel == null)
            {
                return;
            }


            ListBox newList = args.NewValue as ListBox;
            ListBox oldList = args.OldValue as ListBox;
            // When the owner changes, the resize handler is unhooked from the previous list.
            if (oldList != null)
            {
                oldList.SizeChanged -= SizeChanged;
            }

            if (newList != null)
            {
                newList.SizeChanged += SizeChanged;
                // Reuses the collection that an earlier panel on the same list created, so several
                // panels share one list; the width is set now so it does not wait for the first
                // resize.
                List <StackPanel> stackPanels = newList.Tag as List<StackPanel> ??  new List<StackPanel>();
                stackPanels.Add(panel);
                newList.Tag = stackPanels;
                UpdateStackPanelMaxWidth(newList, panel);
            }

            
        }

        private static void UpdateStackPanelMaxWidth(ListBox listBox, StackPanel stackPanelBlock)
        {
            // Half of the list width left after a 93-pixel allowance, minus the panel's left
            // margin; a width of 493 with a margin of 10 gives 190, and a narrower list gives 0.
            stackPanelBlock.MaxWidth = Math.Max(0, ((listBox.ActualWidth - 93) / 2) - stackPanelBlock.Margin.Left);
        }


        private static void SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ListBox listBox = sender as ListBox;
            List<StackPanel> stackPanels = listBox?.Tag as List<StackPanel>;
            stackPanels.ForEach(sp => UpdateStackPanelMaxWidth(listBox, sp));
        }
    }
}
