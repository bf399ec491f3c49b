using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using SollaRo.Razl.Controllers;
using SollaRo.Razl.Properties;
using SollaRo.Razl.Support;
using SollaRo.Razl.ViewModel;

namespace SollaRo.Razl.Windows {

	/// <summary>
	///   Interaction logic for Razl.xaml
	/// </summary>
    public partial class Razl
    {
        /// <summary>
        ///   Initializes a new instance of the <see cref="Razl" /> class.
        /// </summary>
        public Razl()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                Utility.Log.Fatal("failed to open Razl", ex);
                Utility.ShowMessage(ex.Message, MessageBoxButton.OK, MessageBoxImage.Hand);
            }

            // Window_Closing is attached by XAML during InitializeComponent, so it runs before
            // this delegate saves the window size.
            Closing += delegate(object sender, CancelEventArgs args)
            {
                Properties.Settings.Default.Razl.WindowHeight = Height;
                Properties.Settings.Default.Razl.WindowWidth = Width;
                Properties.Settings.Default.Save();
            };

            // The size is assigned after InitializeComponent so the saved values take precedence
            // over any size in XAML.
            Height = Properties.Settings.Default.Razl.WindowHeight;
            Width = Properties.Settings.Default.Razl.WindowWidth;

            // The list's scroll bars exist in the visual tree only after the content has rendered,
            // so the search for them waits for ContentRendered.
            ContentRendered += delegate(object sender, EventArgs args1)
            {
                SetScrollerChangedEvent(ChangeDetails, Orientation.Vertical, delegate(object o, RoutedPropertyChangedEventArgs<double> args)
                {
                    var sb = o as System.Windows.Controls.Primitives.ScrollBar;
                    // Within one unit of Maximum counts as the bottom, which catches fractional
                    // positions that never equal Maximum exactly. The bottom runs
                    // HistoryPastRetrieve and Minimum runs HistoryFutureRetrieve.
                    if (sb.Value > (sb.Maximum - 1) || sb.Value == sb.Minimum)
                    {
                        // Any DataContext other than an ObjectDataProvider wrapping a
                        // RazlController makes the scroll change do nothing.
                        var odp = DataContext as ObjectDataProvider;
                        if (odp != null)
                        {
                            var controller = odp.ObjectInstance as RazlController;
                            if (controller != null)
                            {
                                if (sb.Value == sb.Minimum)
                                {
                                    controller.HistoryFutureRetrieve.Execute(null);
                                }
                                else
                                {
                                    controller.HistoryPastRetrieve.Execute(null);
                                }
                            }
                        }
                    }
                });
            };
        }

        /// <summary>
        /// Only scroll bars present at call time are wired. Scroll bars created later, for example
        /// by re-templating, get no handler.
        /// </summary>
        private void SetScrollerChangedEvent(object control, Orientation scrollerOrientation,
            RoutedPropertyChangedEventHandler<double> evt)
        {
            foreach (System.Windows.Controls.Primitives.ScrollBar sb in GetVisualChildCollection<System.Windows.Controls.Primitives.ScrollBar>(control))
            {
                if (sb.Orientation == scrollerOrientation)
                {
                    sb.ValueChanged += evt;
                }
            }
        }

        #region Events

        /// <summary>
        ///   Called when the main window has been closed. 
        /// </summary>
        /// <param name="sender">The controll that invoked the event</param>
        /// <param name="e">The events arguments</param>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Settings are saved before ShutdownRazl is called. The cast requires DataContext to
            // be an ObjectDataProvider.
            var vm = ((ObjectDataProvider)DataContext).ObjectInstance as RazlController;
            vm.SaveSettings.Execute(null);
            vm.ShutdownRazl();
        }

        #endregion

        /// <summary>
        ///   Updates the tree's layout accordingly when the main window has been updated
        /// </summary>
        /// <param name="sender">The control that invoked the event</param>
        /// <param name="e">The events arguments</param>
        private void SitecoreItems_LayoutUpdated(object sender, EventArgs e)
        {
            // LayoutUpdated fires after any layout pass, so widths are recomputed often and always
            // from scratch.
            SplitTreeView(SitecoreItems);
        }

        /// <summary>
        ///   Updates the tree's layout accordingly when the main window has been updated
        /// </summary>
        /// <param name="sender">The control that invoked the event</param>
        /// <param name="e">The events arguments</param>
        private void SitecoreFields_LayoutUpdated(object sender, EventArgs e)
        {
            SplitTreeView(SitecoreFields);
        }

        /// <summary>
        /// Gets all of the visual child collection of a certain type from a parent control
        /// </summary>
        /// <typeparam name="T">Generic type of the children that are have to searched for</typeparam>
        /// <param name="parent">Parent object whose children are to be searched</param>
        /// <returns>List of children objects that are of the required type</returns>
        public static List<T> GetVisualChildCollection<T>(object parent) where T : Visual
        {
            var visualCollection = new List<T>();
            GetVisualChildCollection(parent as DependencyObject, visualCollection);
            return visualCollection;
        }

        /// <summary>
        /// This gets the visual child collection of a certain type recursively from a parent control
        /// for each children in the parent control, this will check if that child is of the required type and add it to the list
        /// call the method again if the child has any children
        /// </summary>
        /// <typeparam name="T">Generic type of the children that are have to searched for</typeparam>
        /// <param name="parent">Parent object whose children are to be searched</param>
        /// <param name="visualCollection">List of children objects that are of the required type</param>
        private static void GetVisualChildCollection<T>(DependencyObject parent, List<T> visualCollection) where T : Visual
        {
            // The search is depth-first. A matching child is added but not searched further, so a
            // T nested inside another T is never returned.
            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (child is T)
                {
                    visualCollection.Add(child as T);
                }
                else if (child != null)
                {
                    GetVisualChildCollection(child, visualCollection);
                }
            }
        }

        /// <summary>
        ///   Splits a tree view vertically through the middle and based on level
        /// </summary>
        /// <param name="tree">The tree to split</param>
        private void SplitTreeView(TreeView tree)
        {
            // The tree's Parent must be a Grid with at least one column. The centre line is the
            // first column's actual width less 3, for example 503 gives 500.
            double width = ((Grid)tree.Parent).ColumnDefinitions[0].ActualWidth - 3;
            const double indent = 19;
            const double buttonWidth = 46;
            // Only top-level items are visited here. CalculateIndent descends into expanded
            // children.
            foreach (ISplittableTreeItem item in tree.Items)
            {
                CalculateIndent(item, 0, indent, width, buttonWidth);
            }
        }

        /// <summary>
        ///   Calculates the indent for a a tree item and all of its children
        /// </summary>
        /// <param name="item">The tree item to split</param>
        /// <param name="level">The current level in the tree the item is at</param>
        /// <param name="indent">The amount to indent per tree level</param>
        /// <param name="treeCenter">The location of the tree center</param>
        /// <param name="buttonWidth">The width of the tree expander buttons</param>
        private void CalculateIndent(ISplittableTreeItem item, int level, double indent, double treeCenter,
            double buttonWidth)
        {
            // With centre 500, indent 19 and button 46: level 0 gives leftWidth 458, rightWidth 477,
            // rightMargin 0; level 2 gives 420, 477 and 38. The level indent plus leftWidth always equals
            // centre minus 23, so the left column ends at the same x on every level.
            double levelIndent = indent * (level + 1); // +1 to save room for the expander button

            double leftWidth = treeCenter - (buttonWidth / 2) - levelIndent;
            double rightWidth = treeCenter - (buttonWidth / 2);
            double rightMargin = indent * level;

            if (item is SitecoreFieldPairView)
                // offset the width of the field values to handle alignment with folder icon
            {
                leftWidth -= 8.75;
                rightWidth -= 6.25;
            }

            // Deep nesting or a narrow column can push the left width below zero, so it is clamped
            // to 0.
            item.LeftColumnWidth = leftWidth < 0 ? 0 : leftWidth;
            item.RightColumnWidth = rightWidth;
            // This is a Thickness string of the form left,top,right,bottom. indent times level is
            // a whole number, so no culture decimal separator appears.
            item.RightColumnMargin = string.Format("{0},0,0,0", rightMargin);

            // Collapsed subtrees are skipped. Expanding one triggers another layout pass, which
            // sizes its children.
            if (item.IsExpanded)
            {
                if (item.Items != null)
                {
                    foreach (ISplittableTreeItem childItem in item.Items)
                    {
                        CalculateIndent(childItem, level + 1, indent, treeCenter, buttonWidth);
                    }
                }
            }
        }

        /// <summary>
        ///   Called when a tree node was expanded on the main window
        /// </summary>
        /// <param name="sender">The control that invoked the event</param>
        /// <param name="e">The events arguments</param>
        private void SitecoreItem_TreeViewItemExpanded(object sender, RoutedEventArgs e)
        {
            var item = e.OriginalSource as TreeViewItem;
            
            if (item != null && item.Header != null)
            {
                // Expanded bubbles up through the ancestor items, and OriginalSource stays the
                // node actually expanded. Every expanded item's Header must be a
                // SitecoreItemPairView, or the cast throws.
                var viewModel = (SitecoreItemPairView)item.Header;
                viewModel.Container = item;
            }
            
        }

        /// <summary>
        ///   Whether the license has already been checked
        /// </summary>
        private bool _wasLicenseChecked;
        /// <summary>
        /// Activated fires every time the window gains focus. The flag is set before the check, so
        /// a dialog that reactivates the window during validation cannot start a second check.
        /// </summary>
        private void MainWindow_Activated(object sender, EventArgs e)
        {
            if (!_wasLicenseChecked)
            {
                _wasLicenseChecked = true;
                CheckLicense();
            }
        }

        /// <summary>
        /// An exception during validation is shown and counts as failure. The application shuts
        /// down unless validation returned true.
        /// </summary>
        private void CheckLicense()
        {
            bool didValidate = false;
            try
            {
                didValidate = RazlLicenseSupport.ValidateRazlLicense(this);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            if (!didValidate)
            {
                Application.Current.Shutdown();
            }
        }

        #region Event Handlers

        /// <summary>
        ///   Refreshes the Tree when the Left tree context menu is launched
        /// </summary>
        /// <param name="sender">The form the invoked the event</param>
        /// <param name="e">The event parameters</param>
        private void LeftItemContextMenu_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // IsVisibleChanged also fires when the menu hides, so only the change to visible runs
            // the context command.
            if ((bool)e.NewValue)
            {
                ((sender as System.Windows.Controls.ContextMenu).DataContext as SitecoreItemPairView).ContextClickLeft.Execute(null);
            }
        }
      
        /// <summary>
        ///   Refreshes the Tree when the Right tree context menu is launched
        /// </summary>
        /// <param name="sender">The form the invoked the event</param>
        /// <param name="e">The event parameters</param>
        private void RightItemContextMenu_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only showing the menu runs ContextClickRight. The menu's DataContext must be a
            // SitecoreItemPairView.
            if ((bool)e.NewValue)
            {
                ((sender as System.Windows.Controls.ContextMenu).DataContext as SitecoreItemPairView).ContextClickRight.Execute(null);
            }
        }

        #endregion
    }
}
