/*
 * Code-behind for the settings panel, which binds to Global.Model once its XAML is loaded, as the
 * main window does.
 */
using RalnoBex.ViewModels;
using System.Windows.Controls;

namespace RalnoBex.Views
{
    /// <summary>
    /// SettingPanel.xaml 的互動邏輯
    /// </summary>
    public partial class SettingPanel : UserControl
    {
        /// <summary>
        /// 建構
        /// </summary>
        public SettingPanel()
        {
            InitializeComponent();
            this.DataContext = Global.Model;
        }
    }
}
