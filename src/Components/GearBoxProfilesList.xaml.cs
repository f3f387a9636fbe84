/*
 * Code-behind for a user control that only loads its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace HTControlViewer.Components
{
    public partial class GearBoxProfilesList : UserControl
    {
        public GearBoxProfilesList()
        {
            InitializeComponent();
        }
    }
}
