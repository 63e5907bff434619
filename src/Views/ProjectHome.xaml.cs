/*
 * Keeps the project tree and the open tabs in step with ProjectHomeViewModel. Picking a
 * DotnetProject in the tree sets the view model's SelectedItem. A SelectedTabIndex change selects
 * the matching tree node, or clears the tree's selection when the index is negative. Tabs can be
 * reordered by dragging one onto another, which swaps their places in the view model's Tabs
 * collection. Middle-clicking a tab header runs its close button's command.
 */
using TelleBex.Interfaces;
using TelleBex.ViewModels;
using ModernWpf.Controls;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace TelleBex.Views
{
    /// <summary>
    /// Interaction logic for ProjectHome.xaml
    /// </summary>
    public partial class ProjectHome : UserControl
    {
        public ProjectHome()
        {
            this.DataContextChanged += new DependencyPropertyChangedEventHandler(ProjectHome_DataContextChanged);
            InitializeComponent();
        }

        private void ProjectHome_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.DataContext is ProjectHomeViewModel)
            {
                (this.DataContext as ProjectHomeViewModel).PropertyChanged += new PropertyChangedEventHandler(ProjectHome_PropertyChanged);
            }
            // Unsubscribed after the first change, so only the first ProjectHomeViewModel gets the
            // PropertyChanged hook.
            this.DataContextChanged -= new DependencyPropertyChangedEventHandler(ProjectHome_DataContextChanged);
        }

        private void ProjectHome_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ProjectHomeViewModel vm = this.DataContext as ProjectHomeViewModel;
            if (e.PropertyName == "SelectedTabIndex")
            {
                // A non-negative index selects the tree node holding that tab's project; nothing
                // happens if the node's container isn't generated.
                if (vm.SelectedTabIndex >= 0)
                {
                    var project = vm.Tabs[vm.SelectedTabIndex].Project;
                    var treeViewItem = FindTreeViewItemFromObjectRecursive(this.ProjectTreeView, project);
                    if (treeViewItem != null)
                    {
                        if (treeViewItem.IsSelected == false)
                        {
                            treeViewItem.IsSelected = true;
                        }
                    }
                }
                else
                {
                    // A negative index means no tab is selected, so the tree node for the current
                    // selection is found and deselected.
                    var treeItem = FindTreeViewItemFromObjectRecursive(ProjectTreeView, ProjectTreeView.SelectedItem);
                    ProjectTreeView.Focus();
                    if (treeItem != null)
                    {
                        treeItem.IsSelected = false;
                    }
                }
            }
        }

        private void TreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            object item = this.ProjectTreeView.SelectedItem;
            if (item is Models.DotnetProject && this.DataContext is ProjectHomeViewModel)
            {
                (this.DataContext as ProjectHomeViewModel).SelectedItem = item as Models.DotnetProject;
            }
        }

        /// <summary>
        /// Depth-first search. ContainerFromItem only covers the direct items of ic, so each child
        /// that has a generated container is searched in turn. Items without a generated container
        /// are skipped, so nodes that haven't been realized return null.
        /// </summary>
        public static TreeViewItem FindTreeViewItemFromObjectRecursive(ItemsControl ic, object o)
        {
            //Search for the object model in first level children (recursively)
            TreeViewItem tvi = ic.ItemContainerGenerator.ContainerFromItem(o) as TreeViewItem;
            if (tvi != null) { return tvi; }
            //Loop through user object models
            foreach (object i in ic.Items)
            {
                //Get the TreeViewItem associated with the iterated object model
                TreeViewItem tvi2 = ic.ItemContainerGenerator.ContainerFromItem(i) as TreeViewItem;
                if (tvi2 == null) { continue; }
                tvi = FindTreeViewItemFromObjectRecursive(tvi2, o);
                if (tvi != null) { return tvi; }
            }
            return null;
        }

        private void StackPanel_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Middle && e.ButtonState == MouseButtonState.Pressed && this.DataContext is ProjectHomeViewModel)
            {
                // Finds the element named TabCloseButton under the clicked header and runs its
                // command with its parameter, as a click on it would.
                DependencyObject dependencyObject = LogicalTreeHelper.FindLogicalNode(sender as DependencyObject, "TabCloseButton");
                if (dependencyObject != null)
                {
                    (dependencyObject as Button).Command.Execute((dependencyObject as Button).CommandParameter);
                }
            }
        }

        //This removes the expander effect on treeview items when individual projects are clicked on to get the list first.
        private void TreeView_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // ClickCount above one covers double and triple clicks. A single click still passes
            // through, so selection works.
            if (e.ClickCount > 1)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Walks up the visual tree from the hit element to the nearest TabItem ancestor, or
        /// returns null at the root.
        /// </summary>
        private TabItem GetTargetTabItem(object originalSource)
        {
            for (DependencyObject currentObject = originalSource as DependencyObject; currentObject != null; currentObject = VisualTreeHelper.GetParent(currentObject))
            {
                TabItem tabItem = currentObject as TabItem;
                if (tabItem != null)
                {
                    return tabItem;
                }
            }
            return null;
        }

        private void TabItem_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // Presses that start on a button, such as the close button, never begin a drag.
            if (!(e.OriginalSource is Button))
            {
                var tab_item = GetTargetTabItem(e.OriginalSource);

                if (tab_item == null)
                    return;

                if (Mouse.PrimaryDevice.LeftButton == MouseButtonState.Pressed)
                {
                    // The TabItem itself is the drag data, which TabItem_Drop reads back by type;
                    // DoDragDrop returns only when the drag ends.
                    DragDrop.DoDragDrop(tab_item, tab_item, DragDropEffects.All);
                }
            }
        }

        private void TabItem_Drop(object sender, DragEventArgs e)
        {
            TabItem target = GetTargetTabItem(e.OriginalSource);
            if (target != null)
            {
                TabItem draggedTab = (TabItem)e.Data.GetData(typeof(TabItem));
                if (draggedTab != null && target != draggedTab && this.DataContext is ProjectHomeViewModel)
                {
                    var home_view_model = this.DataContext as ProjectHomeViewModel;
                    var collection = home_view_model.Tabs;
                    var currentSelectedIndex = home_view_model.SelectedTabIndex;
                    // Both indexes are read before any change, because removals shift positions.
                    int dragged_index = collection.IndexOf((IProjectTabItem)draggedTab.Content);
                    int target_index = collection.IndexOf((IProjectTabItem)target.Content);
                    bool is_selected = dragged_index == currentSelectedIndex;
                    IProjectTabItem draggedDocument = draggedTab.Content as IProjectTabItem;
                    IProjectTabItem targetDocument = target.Content as IProjectTabItem;

                    // These four steps swap the two tabs. Example: Tabs [A,B,C], dragging A (0)
                    // onto C (2): remove A gives [B,C], insert at 2 gives [B,C,A], remove C gives
                    // [B,A], insert at 0 gives [C,B,A].
                    collection.Remove(draggedDocument);
                    collection.Insert(target_index, draggedDocument);
                    collection.Remove(targetDocument);
                    collection.Insert(dragged_index, targetDocument);
                    
                    // If the dragged tab was selected, the selection follows it to its new index;
                    // otherwise the index read before the swap is set again.
                    home_view_model.SelectedTabIndex = is_selected ? target_index : currentSelectedIndex;
                }
            }
        }


    }

}
