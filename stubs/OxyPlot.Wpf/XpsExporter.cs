// Stand-in for OxyPlot's XPS exporter: it writes a one-page XPS document of the given size and
// background, and draws no curves.
using System.IO;
using System.IO.Packaging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Xps.Packaging;

namespace OxyPlot.Xps
{
    public static class XpsExporter
    {
        public static void Export(IPlotModel model, string fileName, double width, double height, OxyColor background)
        {
            var page = new Canvas()
            {
                Width = width,
                Height = height,
                Background = new SolidColorBrush(Color.FromArgb(background.A, background.R, background.G, background.B))
            };
            page.Measure(new Size(width, height));
            page.Arrange(new Rect(0, 0, width, height));
            using (var package = Package.Open(fileName, FileMode.Create))
            using (var document = new XpsDocument(package))
            {
                XpsDocument.CreateXpsDocumentWriter(document).Write(page);
            }
        }
    }
}
