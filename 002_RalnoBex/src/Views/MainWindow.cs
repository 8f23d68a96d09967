/*
 * Code-behind for the main window. It hands the title, minimize, maximize and close elements to a
 * BorderlessWindowHelper and binds the window to Global.Model. It also handles a few view-only
 * actions: opening context menus, moving the selected playlist item, showing the playback time
 * while a slider is dragged, flipping three menu indicators, and calling Global.Terminate when the
 * window closes.
 */
using RalnoBex.Utilities;
using RalnoBex.ViewModels;
using JTool;
using JTool.Controls;
using JTool.Helpers;
using JTool.Markups;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace RalnoBex.Views
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : Window
    {
        private readonly BorderlessWindowHelper HELPER;

        /// <summary>
        /// 建構
        /// </summary>
        public MainWindow()
        {
            // Must run before the helper is built, because it creates the named elements title,
            // minimize, maximize and close, which are null until then.
            InitializeComponent();

            this.HELPER = new BorderlessWindowHelper(this)
            {
                Title    = this.title,
                Minimize = this.minimize,
                Maximize = this.maximize,
                Close    = this.close,
            };
            this.DataContext = Global.Model;
        }

        private void OpenContextMenu(object sender, RoutedEventArgs e)
        {
            if (sender is not FrameworkElement o || o.ContextMenu is null)
                return;
 
            if (!o.ContextMenu.IsOpen)
            {
                // Opened from code, the menu takes its DataContext from the target only when one is set.
                o.ContextMenu.PlacementTarget = o;
                o.ContextMenu.IsOpen = true;
            }
        }

        /// <summary>
        /// Moves the selected playlist item by the step in the menu item's Tag.
        /// </summary>
        private void MovePlaylistItem(object sender, RoutedEventArgs e)
        {
            // Tag holds a signed step as text, so with index 3 and Tag "-1" the target is 2. A Tag
            // that is not an integer string throws.
            int index = this.playlist.SelectedIndex, target = index + int.Parse((string)((FrameworkElement)sender).Tag);
            // With no selection the index is -1, and a target outside the list would move the item
            // past either end, so both cases do nothing.
            if (index < 0 || target < 0 || target >= this.playlist.Items.Count)
                return;

            Global.Model.Playlist.MoveItemCommand.Execute((index, target));
            // Set after the move so the selection follows the moved item.
            this.playlist.SelectedIndex = target;
        }

        private void PlayerSlider_StopDrag(object sender, MouseButtonEventArgs e)
        {
            if (sender is not RoundedSlider o || o.ToolTip is not ToolTip t)
                return;
            
            // The tooltip is cleared, not just closed, because PlayerSlider_Drag opens only a
            // tooltip it creates itself. A kept, closed tooltip would stay hidden on the next
            // drag.
            t.IsOpen = false;
            o.ToolTip = null;
        }

        private void PlayerSlider_Drag(object sender, MouseEventArgs e)
        {
            if (e.LeftButton != MouseButtonState.Pressed || sender is not RoundedSlider o)
                return;
            
            if (o.ToolTip is not ToolTip t)
            {
                o.ToolTip = t = new ToolTip()
                {
                    Placement       = PlacementMode.Bottom,
                    PlacementTarget = o
                };
                t.IsOpen = true;
            }

            t.Content = o.Value.ToHumanReadableTime(Global.Model.TimeFormatDisplayHour, Global.Model.TimeFormatDecimalPlaces);
            // Centres the tooltip under the slider: a 300-wide slider and a 60-wide tooltip give
            // an offset of 120.
            t.HorizontalOffset = (o.ActualWidth - t.ActualWidth) / 2;
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            Global.Terminate();
        }

        private void SettingPanel_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // NewValue carries the new IsVisible value, so hiding the panel turns the indicators
            // back down.
            if (e.NewValue is bool b && b)
            {
                ContextMenuIndicator.SetPlacement(this.sort, IndicatorPlacement.Up);
                ContextMenuIndicator.SetPlacement(this.tmpBookmark, IndicatorPlacement.Up);
                ContextMenuIndicator.SetPlacement(this.tmpSaveAs, IndicatorPlacement.Up);
            }
            else
            {
                ContextMenuIndicator.SetPlacement(this.sort, IndicatorPlacement.Down);
                ContextMenuIndicator.SetPlacement(this.tmpBookmark, IndicatorPlacement.Down);
                ContextMenuIndicator.SetPlacement(this.tmpSaveAs, IndicatorPlacement.Down);
            }
        }
    }
}
