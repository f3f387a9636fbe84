/*
 * Event data telling which series of a legend item to show or hide: the item index, a series type
 * number and the new visibility.
 */
using System;

namespace HTControlViewer.ViewModels
{
    public class SeriesVMVisibilityEventArgs : EventArgs
    {
        private int _index;
        private int _seriesType;
        private bool _isVisible;

        public int Index
        {
            get { return _index; }
        }

        /// <summary>
        /// ActiveLegendViewModel sets 0 for IsMainChecked, 1 for IsMasterChecked and 2 for
        /// IsMaster2Checked.
        /// </summary>
        public int SeriesType
        {
            get { return _seriesType; }
        }

        public bool IsVisible
        {
            get { return _isVisible; }
        }

        public SeriesVMVisibilityEventArgs(int index, int seriesType, bool isVisible)
        {
            _index = index;
            _seriesType = seriesType;
            _isVisible = isVisible;
        }

    }
}
