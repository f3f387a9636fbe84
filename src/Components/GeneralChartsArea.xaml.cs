/*
 * Code-behind for a chart-area user control that loads its XAML and then replaces the plot view's
 * mouse bindings with its own controller.
 */
using HTControlViewer.Common;
using OxyPlot;
using OxyPlot.Series;
using System.Windows;
using System.Windows.Controls;

namespace HTControlViewer.Components
{
    public partial class GeneralChartsArea : UserControl
    {
        public GeneralChartsArea()
        {
            InitializeComponent();
            InitializePlotViewController();
        }

        private void InitializePlotViewController()
        {
            PlotController controller = new PlotController();
            // Both default bindings are cleared first, so the left button only pans and the right
            // button only shows the tracker.
            controller.UnbindMouseDown(OxyMouseButton.Right);
            controller.UnbindMouseDown(OxyMouseButton.Left);
            controller.BindMouseDown(OxyMouseButton.Left, PlotCommands.PanAt);
            controller.BindMouseDown(OxyMouseButton.Right, PlotCommands.Track);

            PlotViewControl.Controller = controller;
        }
    }
}
