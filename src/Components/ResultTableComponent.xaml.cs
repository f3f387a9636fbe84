/*
 * Code-behind for the result table user control, which only loads its XAML content.
 */
using System.Windows;
using System.Windows.Controls;

namespace HTControlViewer.Components
{
    public partial class ResultTableComponent : UserControl
    {
        public ResultTableComponent()
        {
            InitializeComponent();
        }
    }
}
