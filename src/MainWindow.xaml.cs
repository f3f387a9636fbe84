/*
 * Code-behind for the main window; the constructor only loads the XAML, and App_Startup assigns
 * the data context.
 */
using HTControl.Controls.ViewModels.Common;
using HTControlViewer.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace HTControlViewer
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
