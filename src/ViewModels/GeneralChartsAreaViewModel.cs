/*
 * Builds and maintains one OxyPlot chart of pressure and solenoid PWM curves over time, with two
 * legend models that show or hide and recolour individual curves. The parent view model supplies
 * measured objects and result lists; UpdateCharts turns one result set into line series, then
 * rebuilds both legends and recomputes the axis limits. Every series carries a
 * DataSeriesDefinition tag (index and series type), which is how the legend handlers and the
 * lookup helpers find curves again. Four axes are created once by ProcessEmptyPlot. The
 * constructor links them in pairs through AxisChanged handlers, so zooming or panning one axis
 * moves its partner.
 */
using HTControl.Common.Entities;
using HTControlViewer.Common;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace HTControlViewer.ViewModels
{
    internal class GeneralChartsAreaViewModel : HTControl.Controls.ViewModels.Common.ViewModelBase
    {
        #region Fields
        /// <summary>
        /// Bottom axis in seconds; kept in lockstep with ZStepNamesAxis, which sits on top and
        /// labels the same time range with step names.
        /// </summary>
        LinearAxis XTimeAxis;
        LinearAxis YDataAxis;
        /// <summary>
        /// Right-hand axis for PWM series; its range is always the pressure axis range times
        /// _pwmZoomFactor.
        /// </summary>
        LinearAxis YPWMAxis;
        LinearAxis ZStepNamesAxis;

        /// <summary>
        /// Ratio of the PWM axis to the pressure axis. With 0.5, a pressure view of 0 to 20 shows
        /// PWM 0 to 10 at the same height on screen.
        /// </summary>
        private const double _pwmZoomFactor = .5;
        private MainViewModel _parent;

        private ActiveLegendViewModel _pressureActiveLegendVM;


        private ActiveLegendViewModel _solenoidActiveLegendVM;

        private PlotModel _plotViewModel;

        private bool _isLegendVisible;

        #endregion

        #region Properties

        public ActiveLegendViewModel PressureActiveLegendVM
        {

            get
            {
                return _pressureActiveLegendVM;
            }
            set
            {
                _pressureActiveLegendVM = value;
                OnPropertyChanged("PressureActiveLegendVM");
            }
        }

        public ActiveLegendViewModel SolenoidActiveLegendVM
        {
            get
            {
                return _solenoidActiveLegendVM;
            }

            set
            {
                _solenoidActiveLegendVM = value;
                OnPropertyChanged("SolenoidActiveLegendVM");
            }
        }

        public PlotModel PlotViewModel
        {
            get
            {
                return _plotViewModel;
            }
            set
            {
                _plotViewModel = value;
                OnPropertyChanged("PlotViewModel");
            }
        }

        public bool IsLegendVisible
        {
            get
            {
                return _isLegendVisible;
            }
            set
            {
                _isLegendVisible = value;
                OnPropertyChanged("IsLegendVisible");
                // Pushes the flag into the plot model so the built-in OxyPlot legend follows the
                // property.
                ChangeLegendVisibility(value);
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Both legends share the same two handlers; the handlers tell them apart by comparing the
        /// sender with the stored legend instances.
        /// </summary>
        public GeneralChartsAreaViewModel(MainViewModel parent)
        {
            _parent = parent;

            _plotViewModel = new PlotModel();

            _pressureActiveLegendVM = new ActiveLegendViewModel();
            _pressureActiveLegendVM.Title = "Pressures:";

            _pressureActiveLegendVM.ItemColorChanged += _activeLegendVM_ItemColorChanged;
            _pressureActiveLegendVM.ItemVisibilityChanged += _activeLegendVM_ItemVisibilityChanged;

            _solenoidActiveLegendVM = new ActiveLegendViewModel();
            _solenoidActiveLegendVM.ItemColorChanged += _activeLegendVM_ItemColorChanged;
            _solenoidActiveLegendVM.ItemVisibilityChanged += _activeLegendVM_ItemVisibilityChanged;

            _solenoidActiveLegendVM.Title = "Solenoids:";


            // Must run before the AxisChanged subscriptions below, because this call is what
            // creates the four axis objects.
            ProcessEmptyPlot();

            XTimeAxis.AxisChanged += XAxis_AxisChanged;
            ZStepNamesAxis.AxisChanged += ZAxis_AxisChanged;
            YDataAxis.AxisChanged += YDataAxis_AxisChanged;
            YPWMAxis.AxisChanged += YPWMAxis_AxisChanged;
        }

        /// <summary>
        /// Keeps the pressure axis in step with the PWM axis by dividing by the factor (PWM 0..10
        /// gives pressure 0..20). The partner's handler is detached during the zoom; otherwise that
        /// zoom would raise AxisChanged on YDataAxis, which would zoom this axis again, and the two
        /// would keep calling each other.
        /// </summary>
        private void YPWMAxis_AxisChanged(object sender, AxisChangedEventArgs e)
        {
            YDataAxis.AxisChanged -= YDataAxis_AxisChanged;
            YDataAxis.Zoom(YPWMAxis.ActualMinimum / _pwmZoomFactor, YPWMAxis.ActualMaximum / _pwmZoomFactor);
            PlotViewModel.InvalidatePlot(false);
            YDataAxis.AxisChanged += YDataAxis_AxisChanged;
        }

        /// <summary>
        /// Mirror of YPWMAxis_AxisChanged: multiplies by the factor (pressure 0..20 gives PWM
        /// 0..10) and detaches the partner's handler so the two axes do not keep re-triggering each
        /// other.
        /// </summary>
        private void YDataAxis_AxisChanged(object sender, AxisChangedEventArgs e)
        {
            YPWMAxis.AxisChanged -= YPWMAxis_AxisChanged;
            YPWMAxis.Zoom(YDataAxis.ActualMinimum * _pwmZoomFactor, YDataAxis.ActualMaximum * _pwmZoomFactor);
            PlotViewModel.InvalidatePlot(false);
            YPWMAxis.AxisChanged += YPWMAxis_AxisChanged;
        }

        /// <summary>
        /// Leaves the plot, legends and axes unset, so the members that use them can only run on
        /// instances made with the other constructor.
        /// </summary>
        public GeneralChartsAreaViewModel()
        {
        }


        #endregion

        #region Methods

        private void ChangeLegendVisibility(bool param)
        {
            if (PlotViewModel != null)
            {
                PlotViewModel.IsLegendVisible = param;
                PlotViewModel.InvalidatePlot(false);
            }
        }

        /// <summary>
        /// Finds the single series matching the legend row's index and type, and toggles its
        /// visibility. The cast below assumes every series in the plot has a DataSeriesDefinition
        /// tag, which ProcessSeries always sets.
        /// </summary>
        private void _activeLegendVM_ItemVisibilityChanged(object sender, SeriesVMVisibilityEventArgs e)
        {
            if (sender is ActiveLegendViewModel)
            {
                DataSeriesDefinition def = new DataSeriesDefinition();
                def.Index = e.Index;
                if (sender.Equals(_pressureActiveLegendVM))
                {
                    def.Type = (SeriesType)e.SeriesType;
                }
                else if (sender.Equals(_solenoidActiveLegendVM))
                {
                    // Solenoid rows report a type value from the same range as pressure rows;
                    // adding 3 selects the SeriesType value three places further on for solenoid
                    // curves.
                    def.Type = (SeriesType)e.SeriesType + 3;
                }
                else
                {
                    return;
                }

                var series = _plotViewModel.Series.FirstOrDefault(ser => ((DataSeriesDefinition)ser.Tag).Index == def.Index
                            && ((DataSeriesDefinition)ser.Tag).Type == def.Type);
                if (series != null)
                {
                    series.IsVisible = e.IsVisible;
                    _plotViewModel.InvalidatePlot(false);
                    _plotViewModel.ZoomAllAxes(1);
                }

            }
        }
        /// <summary>
        /// Recolours every curve of the group (main, master and master 2) that shares the row's
        /// index, so one colour choice applies to all three variants of a channel.
        /// </summary>
        private void _activeLegendVM_ItemColorChanged(object sender, SeriesVMColorChangedEventArgs e)
        {
            if (sender is ActiveLegendViewModel)
            {
                if (sender.Equals(_pressureActiveLegendVM))
                {
                    foreach (var series in ReturnAllPressureSeries().Where(lser => ((DataSeriesDefinition)lser.Tag).Index == e.Index))
                    {
                        series.Color = OxyChartsHelper.ColorToOxyColor(e.Color);
                    }
                }
                else if (sender.Equals(_solenoidActiveLegendVM))
                {
                    foreach (var series in ReturnAllPWMSeries().Where(lser => ((DataSeriesDefinition)lser.Tag).Index == e.Index))
                    {
                        series.Color = OxyChartsHelper.ColorToOxyColor(e.Color);
                    }
                }
                else
                {
                    return;
                }

                _plotViewModel.InvalidatePlot(false);
            }
        }

        /// <summary>
        /// Clears the plot and rebuilds the four axes. Their Key strings are what ProcessSeries
        /// assigns to XAxisKey and YAxisKey, so renaming a key here also changes which axis the
        /// series bind to.
        /// </summary>
        private void ProcessEmptyPlot()
        {
            PlotViewModel.Series.Clear();
            PlotViewModel.Axes.Clear();
            PlotViewModel.Culture = CultureInfo.InvariantCulture;
            XTimeAxis = new LinearAxis();
            XTimeAxis.Position = AxisPosition.Bottom;
            // Lets the view pan one unit left of zero; MinimumRange stops zooming in below a
            // one-second span.
            XTimeAxis.AbsoluteMinimum = -Axis.ToDouble(1);
            XTimeAxis.MinimumRange = Axis.ToDouble(1);
            XTimeAxis.Key = "MainX";
            XTimeAxis.MinorGridlineStyle = LineStyle.None;
            XTimeAxis.MajorGridlineStyle = LineStyle.Solid;
            XTimeAxis.Title = "Time (seconds)";
            XTimeAxis.LabelFormatter = _timeFormatter;
            XTimeAxis.MaximumRange = 100;


            ZStepNamesAxis = new LinearAxis();
            ZStepNamesAxis.MinorTickSize = 0;
            ZStepNamesAxis.MajorTickSize = 0;
            ZStepNamesAxis.MinorGridlineStyle = LineStyle.None;
            ZStepNamesAxis.MajorGridlineStyle = LineStyle.None;
            ZStepNamesAxis.Position = AxisPosition.Top;
            ZStepNamesAxis.AbsoluteMinimum = -Axis.ToDouble(1);
            ZStepNamesAxis.MinimumRange = Axis.ToDouble(1);
            ZStepNamesAxis.Key = "MainZ";
            ZStepNamesAxis.MaximumRange = 100;
            ZStepNamesAxis.LabelFormatter = _stepNamesFormatter;


            YDataAxis = new LinearAxis();
            YDataAxis.Position = AxisPosition.Left;
            YDataAxis.AbsoluteMinimum = -1;
            YDataAxis.MinimumRange = 1;
            YDataAxis.Key = "MainYPressure";
            YDataAxis.MinorGridlineStyle = LineStyle.None;
            YDataAxis.MajorGridlineStyle = LineStyle.None;
            YDataAxis.Title = "Pressure (Bar)";

            YPWMAxis = new LinearAxis();
            YPWMAxis.Position = AxisPosition.Right;
            // Starts the PWM axis floor at the pressure floor times the factor (-1 * 0.5 = -0.5),
            // so both axes line up from the start.
            YPWMAxis.AbsoluteMinimum = YDataAxis.AbsoluteMinimum * _pwmZoomFactor;
            YPWMAxis.MinimumRange = 1;
            YPWMAxis.Key = "MainYPWM";
            YPWMAxis.MinorGridlineStyle = LineStyle.None;
            YPWMAxis.MajorGridlineStyle = LineStyle.None;
            YPWMAxis.Title = "PWM (A)";

            PlotViewModel.Axes.Add(XTimeAxis);
            PlotViewModel.Axes.Add(YDataAxis);
            PlotViewModel.Axes.Add(YPWMAxis);
            PlotViewModel.Axes.Add(ZStepNamesAxis);

            PlotViewModel.LegendPlacement = LegendPlacement.Inside;
            PlotViewModel.LegendPosition = LegendPosition.RightTop;
            PlotViewModel.LegendOrientation = LegendOrientation.Vertical;

            PlotViewModel.IsLegendVisible = _isLegendVisible;
            PlotViewModel.InvalidatePlot(true);
        }

        

        /// <summary>
        /// Copies the time range onto the step-name axis, with the same detach and reattach guard
        /// as the Y axis pair, so the step labels stay over the matching times.
        /// </summary>
        private void XAxis_AxisChanged(object sender, AxisChangedEventArgs e)
        {
            ZStepNamesAxis.AxisChanged -= ZAxis_AxisChanged;
            ZStepNamesAxis.Zoom(XTimeAxis.ActualMinimum, XTimeAxis.ActualMaximum);
            PlotViewModel.InvalidatePlot(false);
            ZStepNamesAxis.AxisChanged += ZAxis_AxisChanged;
        }

        private void ZAxis_AxisChanged(object sender, AxisChangedEventArgs e)
        {
            XTimeAxis.AxisChanged -= XAxis_AxisChanged;
            XTimeAxis.Zoom(ZStepNamesAxis.ActualMinimum, ZStepNamesAxis.ActualMaximum);
            PlotViewModel.InvalidatePlot(false);
            XTimeAxis.AxisChanged += XAxis_AxisChanged;
        }

        /// <summary>
        /// Two decimals with an invariant culture, so a value of 2.5 always shows as "2.50",
        /// whatever the locale.
        /// </summary>
        static string _timeFormatter(double d)
        {
            return string.Format(CultureInfo.InvariantCulture,"{0:0.00}", d);
        }
        
        /// <summary>
        /// Axis values are seconds while the scenario lookup uses whole milliseconds, so 2.5
        /// becomes 2500. Without a current profile each tick gets an empty label.
        /// </summary>
        private string _stepNamesFormatter(double d)
        {
            if (_parent.CurrentGearBoxProfile == null)
            {
                return string.Empty;
            }


            return _parent.CurrentGearBoxProfile.MainTestScenario.GetPeriodNameByTime((long)(d * 1000));
        }

        /// <summary>
        /// Appends one point per avg_count source samples: each point holds the mean value and the
        /// time of the last sample in the group. For example, with 25 samples and avg_count 10, the
        /// first sample is added unchanged, then the mean of samples 0–9 at sample 9's time, then
        /// 10–19 at 19's time, then the leftover 20–24 at the last sample's time. Times are divided
        /// by 1000, so they go in as seconds.
        /// </summary>
        static void ProcessPlotPoints(LineSeries ser, List<HTControl.Common.Entities.DataPoint> source, int avg_count)
        {
            if (source == null || source.Count < 1)
            {
                return;
            }
            // Values of zero or below are treated as 1, which keeps every sample unchanged.
            avg_count = avg_count < 1 ? 1 : avg_count;
            if (avg_count > 1)
            {
                // Anchors the curve at the first sample's time; otherwise an averaged curve would
                // only start at the end of its first group.
                ser.Points.Add(new OxyPlot.DataPoint(Axis.ToDouble(source[0].Time / 1000d), source[0].Value));
            }
            int count = 0;
            double val = 0;
            for (int i = 0; i < source.Count; i++)
            {
                count++;
                val += source[i].Value;
                if (count == avg_count)
                {
                    ser.Points.Add(new OxyPlot.DataPoint(Axis.ToDouble(source[i].Time / 1000d), val / count));
                    count = 0; val = 0;
                }
            }
            if (count != 0)
            {
                ser.Points.Add(new OxyPlot.DataPoint(Axis.ToDouble(source.Last().Time / 1000d), val / count));
            }
        }

        /// <summary>
        /// Replaces all series of one SeriesType with fresh ones built from source, so calling it
        /// again for the same type does not stack duplicate curves. Series of other types stay
        /// untouched, which lets the main, master and master 2 curves stay on the plot together.
        /// </summary>
        static void ProcessSeries(PlotModel plotViewModel, IEnumerable<IMeasuredObject> measuredObjects, List<IMeasureResult> source, SeriesType type, GeneralSeriesType gType, string xAxisKey, string yAxisKey, int points_average)
        {
            var forRemove = plotViewModel.Series.Where(t => (t.Tag is DataSeriesDefinition && ((DataSeriesDefinition)t.Tag).Type == type)).ToList();
            if (forRemove != null)
            {
                foreach (var s in forRemove)
                {
                    plotViewModel.Series.Remove(s);
                }
            }
            foreach (var result in source)
            {                
                // A result with no matching measured object still gets a curve, with a generic
                // title and the default colour for its index.
                var curMO = measuredObjects.FirstOrDefault(t => t.Index == result.Index);
                LineSeries lineSeries = new LineSeries();
                ProcessPlotPoints(lineSeries, result.Result, points_average);
                lineSeries.XAxisKey = xAxisKey;
                lineSeries.YAxisKey = yAxisKey;
                switch (type)
                {
                    case SeriesType.Channel:
                    case SeriesType.PWM:
                        // For example, an unnamed index 0 gives "Pressure 1". The master variants
                        // below add ": Master" or ": Master 2" and use dashed line styles to set
                        // them apart.
                        lineSeries.Title = string.Format("{0}", curMO == null ? string.Format("{0} {1}", type == SeriesType.Channel ? "Pressure" : "PWM", result.Index + 1) : curMO.DisplayName);
                        lineSeries.LineStyle = LineStyle.Solid;
                        break;
                    case SeriesType.Channel_1:
                    case SeriesType.PWM_1:
                        lineSeries.Title = string.Format("{0}: Master", curMO == null ? string.Format("{0} {1}", type == SeriesType.Channel_1 ? "Pressure" : "PWM", result.Index + 1) : curMO.DisplayName);
                        lineSeries.LineStyle = LineStyle.Dash;
                        break;
                    case SeriesType.Channel_2:
                    case SeriesType.PWM_2:
                        lineSeries.Title = string.Format("{0}: Master 2", curMO == null ? string.Format("{0} {1}", type == SeriesType.Channel_2 ? "Pressure" : "PWM", result.Index + 1) : curMO.DisplayName);
                        lineSeries.LineStyle = LineStyle.DashDotDot;
                        break;
                }

                lineSeries.Color = curMO == null ? OxyChartsHelper.OxyColorByDefault(result.Index) :
                    OxyChartsHelper.ColorToOxyColor(HTControl.Common.Util.ConvertColorFromString(curMO.PreferredColor, OxyChartsHelper.ColorByDefault(result.Index)));
                // No smoothing: points are drawn as straight segments between the averaged
                // samples.
                lineSeries.InterpolationAlgorithm = null;
                lineSeries.MinimumSegmentLength = Constants.MinSegmentLength;
                lineSeries.LineJoin = Constants.LineJoin;
                // This tag is the only link that the legend handlers and lookup helpers use to
                // find the series again; every series needs one.
                lineSeries.Tag = new DataSeriesDefinition { Index = result.Index, Type = type, GeneralType = gType };
                // Only pressure curves start visible; PWM curves stay hidden until they are
                // switched on from the solenoid legend.
                lineSeries.IsVisible = type == SeriesType.Channel || type == SeriesType.Channel_1 || type == SeriesType.Channel_2;
                plotViewModel.Series.Add(lineSeries);
            }
            plotViewModel.InvalidatePlot(true);
        }

        /// <summary>
        /// 0 draws the main results, 1 the master results and 2 the master 2 results. Each one
        /// builds a pressure set and a PWM set, averaging every 10 samples. Any other value changes
        /// no series, but the legends and axis limits are still refreshed.
        /// </summary>
        public void UpdateCharts(int typeOfChart)
        {
            switch (typeOfChart)
            {
                case 0:
                    ProcessSeries(_plotViewModel, _parent.CurrentPressures, _parent.DataResults, SeriesType.Channel, GeneralSeriesType.Channel,
                        XTimeAxis.Key, YDataAxis.Key, 10);

                    ProcessSeries(_plotViewModel, _parent.CurrentSolenoids, _parent.PWMResults, SeriesType.PWM, GeneralSeriesType.PWM,
                        XTimeAxis.Key, YPWMAxis.Key, 10);

                    break;
                case 1:
                    ProcessSeries(_plotViewModel, _parent.CurrentPressures, _parent.MasterDataResults, SeriesType.Channel_1, GeneralSeriesType.Channel,
                        XTimeAxis.Key, YDataAxis.Key, 10);

                    ProcessSeries(_plotViewModel, _parent.CurrentSolenoids, _parent.MasterPWMResults, SeriesType.PWM_1, GeneralSeriesType.PWM,
                        XTimeAxis.Key, YPWMAxis.Key, 10);
                    break;
                case 2:
                    ProcessSeries(_plotViewModel, _parent.CurrentPressures, _parent.Master2DataResults, SeriesType.Channel_2, GeneralSeriesType.Channel,
                        XTimeAxis.Key, YDataAxis.Key, 10);

                    ProcessSeries(_plotViewModel, _parent.CurrentSolenoids, _parent.Master2PWMResults, SeriesType.PWM_2, GeneralSeriesType.PWM,
                        XTimeAxis.Key, YPWMAxis.Key, 10);
                    break;
            }
            UpdateActiveLegend();
            UpdateMaxMinValues();
        }

        private void UpdateActiveLegend()
        {
            UpdateActiveLegendViewModel(0);
            UpdateActiveLegendViewModel(1);
        }




        /// <summary>
        /// 0 rebuilds the pressure legend and 1 the solenoid legend. Each row is one channel index,
        /// with enable and check flags for its main, master and master 2 curves.
        /// </summary>
        private void UpdateActiveLegendViewModel(int type)
        {
            SeriesType chanelType;
            SeriesType chanelMasterType;
            SeriesType chanelMaster2Type;
            IEnumerable<IMeasuredObject> measuredObjects;
            string des = string.Empty;
            ActiveLegendViewModel curTypeLegendVM;

            switch (type)
            {
                case 0:
                    chanelType = SeriesType.Channel;
                    chanelMasterType = SeriesType.Channel_1;
                    chanelMaster2Type = SeriesType.Channel_2;
                    measuredObjects = _parent.CurrentPressures;
                    des = "Pressure";
                    curTypeLegendVM = PressureActiveLegendVM;
                    break;
                case 1:
                    chanelType = SeriesType.PWM;
                    chanelMasterType = SeriesType.PWM_1;
                    chanelMaster2Type = SeriesType.PWM_2;
                    measuredObjects = _parent.CurrentSolenoids;
                    des = "Solenoid";
                    curTypeLegendVM = SolenoidActiveLegendVM;
                    break;
                default:
                    return;
            }

            // Builds the union of indexes from the three series types and the measured objects,
            // each index listed once. Except drops those already listed, so an index that appears
            // in several sources gives only one legend row.
            List<int> indexes = ReturnCurrentSeriesIndexList(chanelType);
            indexes.AddRange(
                ReturnCurrentSeriesIndexList(chanelMasterType).Except(indexes)
            );
            indexes.AddRange(
               ReturnCurrentSeriesIndexList(chanelMaster2Type).Except(indexes)
            );
            indexes.AddRange(
               measuredObjects.Select(t => t.Index).Except(indexes)
            );


            List<LineSeries> items = ReturnCurrentLineSeries(chanelType);
            List<LineSeries> masterItems = ReturnCurrentLineSeries(chanelMasterType);
            List<LineSeries> master2Items = ReturnCurrentLineSeries(chanelMaster2Type);

            List<ActiveLegendItemViewModel> rItems = new List<ActiveLegendItemViewModel>();

            foreach (var index in indexes)
            {
                var channel = items.FirstOrDefault(ser => ((DataSeriesDefinition)ser.Tag).Index == index);
                var masterChannel = masterItems.FirstOrDefault(ser => ((DataSeriesDefinition)ser.Tag).Index == index);
                var master2Channel = master2Items.FirstOrDefault(ser => ((DataSeriesDefinition)ser.Tag).Index == index);

                var mo = measuredObjects.FirstOrDefault(t => t.Index == index);
                ActiveLegendItemViewModel alivm = new ActiveLegendItemViewModel(index);
                alivm.DisplayName = mo == null ? string.Format("{0} {1}", des, index + 1) : mo.DisplayName;
                alivm.Color = mo != null ? HTControl.Common.Util.ConvertColorFromString(mo.PreferredColor, OxyChartsHelper.ColorByDefault(index)) : OxyChartsHelper.ColorByDefault(index);

                // A variant with no curve is disabled; a checked box reflects the curve's current
                // visibility.
                alivm.IsMainEnabled = channel != null;
                alivm.IsMainChecked = channel != null && channel.IsVisible;

                alivm.IsMasterEnabled = masterChannel != null;
                alivm.IsMasterChecked = masterChannel != null && masterChannel.IsVisible;

                alivm.IsMaster2Enabled = master2Channel != null;
                alivm.IsMaster2Checked = master2Channel != null && master2Channel.IsVisible;
                rItems.Add(alivm);
            }

            // Rows are sorted by channel index no matter which source listed them first.
            curTypeLegendVM.UpdateItems(rItems.OrderBy(t => t.Index));
        }

        /// <summary>
        /// Maps series of one type to legend items built from their index, actual colour and title.
        /// </summary>
        private List<ActiveLegendItemViewModel> ReturnCurrentSeriesAsActiveItems(SeriesType seriesType)
        {
            if (_plotViewModel != null && _plotViewModel.Series != null)
            {
                return _plotViewModel
                   .Series.OfType<LineSeries>().Where((series) => ((DataSeriesDefinition)series.Tag).Type == seriesType)
                    .Select<LineSeries, ActiveLegendItemViewModel>((x) => new ActiveLegendItemViewModel(((DataSeriesDefinition)x.Tag).Index, OxyChartsHelper.OxyColorToColor(x.ActualColor), x.Title)).ToList();
            }
            return new List<ActiveLegendItemViewModel>();
        }

        private List<int> ReturnCurrentSeriesIndexList(SeriesType seriesType)
        {
            if (_plotViewModel != null && _plotViewModel.Series != null)
            {
                return _plotViewModel
                   .Series.OfType<LineSeries>().Where((series) => ((DataSeriesDefinition)series.Tag).Type == seriesType)
                    .Select<LineSeries, int>((x) => ((DataSeriesDefinition)x.Tag).Index).ToList();
            }
            return new List<int>();
        }

        private List<LineSeries> ReturnCurrentLineSeries(SeriesType seriesType)
        {
            if (_plotViewModel != null && _plotViewModel.Series != null)
            {
                return _plotViewModel
                   .Series.OfType<LineSeries>().Where((series) => ((DataSeriesDefinition)series.Tag).Type == seriesType).ToList();
            }
            return new List<LineSeries>();
        }


        /// <summary>
        /// All pressure curves, whatever their variant; the color handler and UpdateMaxMinValues
        /// rely on this grouping.
        /// </summary>
        private List<LineSeries> ReturnAllPressureSeries()
        {
            if (_plotViewModel != null && _plotViewModel.Series != null)
            {
                return _plotViewModel
                   .Series.OfType<LineSeries>()
                   .Where((series) => ((DataSeriesDefinition)series.Tag).Type == SeriesType.Channel ||
                   ((DataSeriesDefinition)series.Tag).Type == SeriesType.Channel_1 ||
                   ((DataSeriesDefinition)series.Tag).Type == SeriesType.Channel_2)
                    .ToList();
            }
            return new List<LineSeries>();
        }

        private List<LineSeries> ReturnAllPWMSeries()
        {
            if (_plotViewModel != null && _plotViewModel.Series != null)
            {
                return _plotViewModel
                   .Series.OfType<LineSeries>()
                   .Where((series) => ((DataSeriesDefinition)series.Tag).Type == SeriesType.PWM ||
                   ((DataSeriesDefinition)series.Tag).Type == SeriesType.PWM_1 ||
                   ((DataSeriesDefinition)series.Tag).Type == SeriesType.PWM_2).ToList();
            }
            return new List<LineSeries>();
        }


        /// <summary>
        /// Lets the owner redraw the plot; true also asks OxyPlot to refresh series data.
        /// </summary>
        public void InvalidatePlot(bool updateData)
        {
            _plotViewModel.InvalidatePlot(updateData);
        }

        /// <summary>
        /// Sets the absolute pan and zoom limits from the largest plotted values, starting from
        /// floors of 10 s, 5 bar and 1 A, so an empty plot still has a usable range.
        /// </summary>
        public void UpdateMaxMinValues()
        {
            double maxX = 10.0;
            double maxYPressure = 5.0;
            double maxYSolenoid = 1.0;

            foreach (var series in ReturnAllPressureSeries())
            {
                if (series.Points.Count > 0)
                {
                    double valX = series.Points.Max(t => t.X);
                    double valY = series.Points.Max(t => t.Y);
                    if (maxX < valX)
                    {
                        maxX = valX;
                    }
                    if (maxYPressure < valY)
                    {
                        maxYPressure = valY;
                    }
                }
            }

            foreach (var series in ReturnAllPWMSeries())
            {
                if (series.Points.Count > 0)
                {
                    double valX = series.Points.Max(t => t.X);
                    double valY = series.Points.Max(t => t.Y);
                    if (maxX < valX)
                    {
                        maxX = valX;
                    }
                    if (maxYSolenoid < valY)
                    {
                        maxYSolenoid = valY;
                    }
                }
            }


            // Both time axes get the same limit with 5 s of headroom, for example 37.2 s gives
            // Round(42.2) = 42.
            XTimeAxis.AbsoluteMaximum = ZStepNamesAxis.AbsoluteMaximum = Math.Round(maxX + 5);

            // Picks whichever Y axis needs more room and derives the other from the factor, so the
            // 2:1 link set up by the zoom handlers stays exact. For example, pressure 18 and PWM 3
            // give (20 * 0.5 = 10) > 4, so the pressure limit is 20 and the PWM limit 10; PWM 12
            // instead gives 13 > 10, so PWM 13 and pressure 26.
            if ((maxYPressure + 2) * _pwmZoomFactor > maxYSolenoid + 1)
            {
                YDataAxis.AbsoluteMaximum = Math.Round(maxYPressure + 2);
                YPWMAxis.AbsoluteMaximum = YDataAxis.AbsoluteMaximum * _pwmZoomFactor;
            }
            else
            {
                YPWMAxis.AbsoluteMaximum = maxYSolenoid + 1;
                YDataAxis.AbsoluteMaximum = YPWMAxis.AbsoluteMaximum / _pwmZoomFactor;
            }

            // Drops any user zoom on the time and pressure axes so they fit the new limits.
            XTimeAxis.Reset();
            YDataAxis.Reset();
        }


        #endregion
    }
}
