/*
 * Event data pairing a legend item's series index with its newly picked colour, raised by
 * ActiveLegendItemViewModel and passed on unchanged by ActiveLegendViewModel.
 */
using System;
using System.Windows.Media;

namespace HTControlViewer.ViewModels
{
    public class SeriesVMColorChangedEventArgs : EventArgs
    {
        private int _index;
        private Color _color;

        public int Index
        {
            get { return _index; }
        }

        public Color Color
        {
            get { return _color; }
        }

        public SeriesVMColorChangedEventArgs(int index, Color color)
        {
            _index = index;
            _color = color;
        }
    }
}
