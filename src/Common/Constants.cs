/*
 * Declares the series-kind enums and shared constants for line drawing, data periods and
 * resolutions.
 */
using OxyPlot;

namespace HTControlViewer.Common
{
    /// <summary>
    /// Each general kind appears plain and with _1 and _2 suffixes, while GeneralSeriesType keeps
    /// only the two plain kinds.
    /// </summary>
    enum SeriesType { Channel, Channel_1, Channel_2, PWM, PWM_1, PWM_2 }

    enum GeneralSeriesType { Channel, PWM }

    static class Constants
    {
        public const double MinSegmentLength = 10.0;
        public const LineJoin LineJoin = OxyPlot.LineJoin.Miter;
        public const int ChannelsDataPeriod = 2;
        public const int PWMDataPeriod = 10;

        public const double ChannelResolution = 4095.0;
        public const double PWMResolution = 4095.0;
    }
}
