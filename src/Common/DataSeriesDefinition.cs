/*
 * Plain data holder that ties an index to a specific and a general series kind.
 */
using System;

namespace HTControlViewer.Common
{
    internal class DataSeriesDefinition
    {
        public int Index { get; set; }
        public SeriesType Type { get; set; }
        public GeneralSeriesType GeneralType { get; set; }
    }
}
