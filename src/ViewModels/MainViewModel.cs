/*
 * Backs the main viewer window. It loads a gearbox profile and up to three measurement results (a
 * current set plus the Master and Master2 sets), splits each into raw series and per-step samples,
 * and feeds them to the charts and two 16-column tables. Every load goes through ProcessResult,
 * which refills a set's four lists in place and, when the profile has a main scenario, derives the
 * step samples through ProcessAverageResult. Callers then refresh the affected charts and run
 * UpdateTables. A profile selection reprocesses the stored current result, plus the profile
 * folder's master.rslz if present, against the new profile. OverlayEnabled is raised while a file
 * load runs or the profile list is open, and is cleared when either finishes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using HTControl.Common;
using HTControl.Common.Entities;
using HTControl.Controls.ViewModels.Common;
using Microsoft.Win32;
using System.IO;
using System.Diagnostics;
using System.Windows;
using OxyPlot;
using OxyPlot.Axes;
using DataPoint = HTControl.Common.Entities.DataPoint;
using OxyPlot.Xps;

namespace HTControlViewer.ViewModels
{
    /// <summary>
    /// Passes itself to the charts-area and profile-list view models it creates, so they can reach
    /// its properties.
    /// </summary>
    class MainViewModel : ViewModelBase
    {
        #region Fields

        bool _overlayEnabled;
        GearBoxSelectionViewModel _profileListVM;

        /// <summary>
        /// The last result loaded into the current set, kept so that a later profile selection can
        /// reprocess it against the new profile. It is null until a current result loads, and
        /// InitWithArgs sets it back to null when its result file cannot be read.
        /// </summary>
        TestResult _currentTestResult;

        /// <summary>
        /// Raw series and step-sampled series for the three sets. Each list is created once in the
        /// constructor and is otherwise only cleared and refilled by ProcessResult, so the
        /// properties below always return the same instances.
        /// </summary>
        List<IMeasureResult> _dataResults;
        List<IMeasureResult> _dataMasterResults;
        List<IMeasureResult> _dataMaster2Results;
        List<IMeasureResult> _pwmResults;
        List<IMeasureResult> _pwmMasterResults;
        List<IMeasureResult> _pwmMaster2Results;

        List<IMeasureResult> _dataResultsAverage;
        List<IMeasureResult> _dataMasterResultsAverage;
        List<IMeasureResult> _dataMaster2ResultsAverage;
        List<IMeasureResult> _pwmResultsAverage;
        List<IMeasureResult> _pwmMasterResultsAverage;
        List<IMeasureResult> _pwmMaster2ResultsAverage;

        GearBoxProfile _currentGearBoxProfile;
        /// <summary>
        /// Path of the loaded profile file. Its folder becomes the start folder for the open and
        /// save dialogs, and the value is null or empty when no profile is loaded.
        /// </summary>
        string _currentProfileFilePath;
        string _currentGearBoxProfileDocumentPath;

        ResultTableViewModel _pressureResultTable;
        ResultTableViewModel _solenoidResultTable;
        GeneralChartsAreaViewModel _generalChartsAreaVM;

        #endregion

        #region Properties

        public bool OverlayEnabled
        {
            get
            {
                return _overlayEnabled;
            }

            set
            {
                _overlayEnabled = value;
                OnPropertyChanged("OverlayEnabled");
            }
        }

        public GearBoxSelectionViewModel ProfileListVM
        {
            get
            {
                return _profileListVM;
            }
            set
            {
                _profileListVM = value;
                OnPropertyChanged("ProfileListVM");
            }
        }

        public List<IMeasureResult> DataResults
        {
            get
            {
                return _dataResults;
            }
        }

        public List<IMeasureResult> MasterDataResults
        {
            get
            {
                return _dataMasterResults;
            }
        }

        public List<IMeasureResult> Master2DataResults
        {
            get
            {
                return _dataMaster2Results;
            }
        }

        public List<IMeasureResult> PWMResults
        {
            get
            {
                return _pwmResults;
            }
        }

        public List<IMeasureResult> Master2PWMResults
        {
            get
            {
                return _pwmMaster2Results;
            }
        }

        public List<IMeasureResult> MasterPWMResults
        {
            get
            {
                return _pwmMasterResults;
            }
        }

        public List<IMeasureResult> AveragePWMResults
        {
            get
            {
                return _pwmResultsAverage;
            }
        }

        public List<IMeasureResult> AverageMasterPWMResults
        {
            get
            {
                return _pwmMasterResultsAverage;
            }
        }

        public List<IMeasureResult> AverageMaster2PWMResults
        {
            get
            {
                return _pwmMaster2ResultsAverage;
            }
        }

        public List<IMeasureResult> AverageDataResults
        {
            get
            {
                return _dataResultsAverage;
            }
        }

        public List<IMeasureResult> AverageMasterDataResults
        {
            get
            {
                return _dataMasterResultsAverage;
            }
        }

        public List<IMeasureResult> AverageMaster2DataResults
        {
            get
            {
                return _dataMaster2ResultsAverage;
            }
        }

        /// <summary>
        /// Returns an empty sequence rather than null when there is no profile, so UpdateTables can
        /// loop over it without checks.
        /// </summary>
        public IEnumerable<IMeasuredObject> CurrentPressures
        {
            get
            {
                if (CurrentGearBoxProfile != null && CurrentGearBoxProfile.Pressures != null)
                    return CurrentGearBoxProfile.Pressures.Cast<IMeasuredObject>();
                else
                    return new List<IMeasuredObject>();
            }
        }

        public IEnumerable<IMeasuredObject> CurrentSolenoids
        {
            get
            {
                if (CurrentGearBoxProfile != null && CurrentGearBoxProfile.Solenoids != null)
                    return CurrentGearBoxProfile.Solenoids.Cast<IMeasuredObject>();
                else
                    return new List<IMeasuredObject>();
            }
        }

        public GearBoxProfile CurrentGearBoxProfile
        {
            get
            {
                return _currentGearBoxProfile;
            }
            set
            {
                _currentGearBoxProfile = value;
                OnPropertyChanged("CurrentGearBoxProfile");
                // CurrentGearBoxProfileName is derived from the profile, so it is announced as
                // changed together with it.
                OnPropertyChanged("CurrentGearBoxProfileName");
            }
        }

        public string CurrentGearBoxProfileName
        {
            get
            {
                if (CurrentGearBoxProfile != null)
                    return CurrentGearBoxProfile.Name;
                else
                    return String.Empty;
            }
        }

        public string CurrentGearBoxProfileDocumentPath
        {
            get
            {
                return _currentGearBoxProfileDocumentPath;
            }
            set
            {
                _currentGearBoxProfileDocumentPath = value;
                OnPropertyChanged("CurrentGearBoxProfileDocumentPath");
            }
        }

        public ResultTableViewModel PressureResultTable
        {
            get
            {
                return _pressureResultTable;
            }
            set
            {
                _pressureResultTable = value;
                OnPropertyChanged("PressureResultTable");
            }
        }

        public ResultTableViewModel SolenoidResultTable
        {
            get
            {
                return _solenoidResultTable;
            }
            set
            {
                _solenoidResultTable = value;
                OnPropertyChanged("SolenoidResultTable");
            }
        }

        public GeneralChartsAreaViewModel GeneralChartsAreaVM
        {
            get
            {
                return _generalChartsAreaVM;
            }
            set
            {
                _generalChartsAreaVM = value;
                OnPropertyChanged("GeneralChartsAreaVM");
            }
        }

        #endregion

        public MainViewModel()
        {
            _generalChartsAreaVM = new GeneralChartsAreaViewModel(this);
            _profileListVM = new GearBoxSelectionViewModel(this);
            _dataResults = new List<IMeasureResult>();
            _pwmResults = new List<IMeasureResult>();
            _dataResultsAverage = new List<IMeasureResult>();
            _pwmResultsAverage = new List<IMeasureResult>();
            _dataMasterResults = new List<IMeasureResult>();
            _pwmMasterResults = new List<IMeasureResult>();
            _dataMasterResultsAverage = new List<IMeasureResult>();
            _pwmMasterResultsAverage = new List<IMeasureResult>();
            _dataMaster2Results = new List<IMeasureResult>();
            _pwmMaster2Results = new List<IMeasureResult>();
            _dataMaster2ResultsAverage = new List<IMeasureResult>();
            _pwmMaster2ResultsAverage = new List<IMeasureResult>();
            _pressureResultTable = new ResultTableViewModel();
            _solenoidResultTable = new ResultTableViewModel();
            // Init replaces the profile list created above with the one built by
            // ProcessProfileSelectionViewModel and hooks its ProfileSelected event. With no
            // profile loaded yet, UpdateTables then sets 16 blank headers and empty row lists.
            Init();
            UpdateTables();
        }

        #region Event handlers
        // Open profile event handler
        void _profileListVM_ProfileSelected(object sender, ProfileSelectionEventArgs e)
        {
            (sender as GearBoxSelectionViewModel).IsVisible = false;
            // Если путь к файлу профиля не пустой
            if (!String.IsNullOrEmpty(e.SelectedProfilePath))
            {
                // A failure while opening either the profile or the master file lands in the catch
                // below, which leaves no profile selected.
                try
                {
                    // Загружаем файл профиля
                    CurrentGearBoxProfile = Configuration.OpenProfile(e.SelectedProfilePath);
                    CurrentGearBoxProfileDocumentPath = e.DocumentPath;
                    _currentProfileFilePath = e.SelectedProfilePath;

                    // A master.rslz beside the profile is loaded into the Master set
                    // automatically, sampled against the new profile, and chart index 1 is
                    // refreshed afterwards.
                    if(File.Exists(Path.Combine(Path.GetDirectoryName(e.SelectedProfilePath), "master.rslz")))
                    {
                        ProcessResult(Configuration.OpenFileResult(Path.Combine(Path.GetDirectoryName(e.SelectedProfilePath), "master.rslz")), MasterDataResults, AverageMasterDataResults, MasterPWMResults, AverageMasterPWMResults, CurrentGearBoxProfile);
                        _generalChartsAreaVM.UpdateCharts(1);
                    }
                }
                catch (Exception exc)
                {
                    // With the profile cleared, the current result below is still shown as raw
                    // series, but it gets no step samples and the tables get no rows.
                    CurrentGearBoxProfile = null;
                    _currentProfileFilePath = String.Empty;
                    CurrentGearBoxProfileDocumentPath = String.Empty;
                }
            }

            // Runs whether or not a new profile loaded, so the stored current result is re-split
            // against whatever profile is now set. A null stored result makes ProcessResult return
            // early and leaves the current lists unchanged. The Master2 lists are not touched
            // here.
            ProcessResult(_currentTestResult, DataResults, AverageDataResults, PWMResults, AveragePWMResults, _currentGearBoxProfile);
            _generalChartsAreaVM.UpdateCharts(0);
            UpdateTables();
            _generalChartsAreaVM.InvalidatePlot(true);
            // Clears the overlay that ShowGearBoxProfileList raised when the list was opened.
            OverlayEnabled = false;
        }
        #endregion

        #region Functions
        
        #region Instance functions

        private void Init()
        {
            // Subscribing here is what routes a picked profile into
            // _profileListVM_ProfileSelected.
            _profileListVM = GearBoxSelectionViewModel.ProcessProfileSelectionViewModel(this);
            _profileListVM.ProfileSelected += _profileListVM_ProfileSelected;
        }

        /// <summary>
        /// The parameter picks the target set: "Master2", "Master", or anything else for the
        /// current result. Only a file loaded into the current set is stored as the current result,
        /// which a later profile change reprocesses. The overlay stays up until
        /// loading finishes. A file that can't be read is reported and changes no set.
        /// </summary>
        private async void OpenFile(object param)
        {
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.Filter = "Test result files (*.rslz, *.rslb, *.rslt)|*.rslz; *.rslb; *.rslt";
            // Starts browsing in the loaded profile's folder, or in the dialog's default folder
            // when no profile is loaded.
            if(String.IsNullOrWhiteSpace(_currentProfileFilePath))
                fileDialog.InitialDirectory = "";
            else
                fileDialog.InitialDirectory = Path.GetDirectoryName(_currentProfileFilePath);

            bool? dialogResult = fileDialog.ShowDialog();
            if (dialogResult.HasValue && dialogResult.Value)
            {
                string file_path = fileDialog.FileName;
                OverlayEnabled = true;
                // The file is read on a worker thread so the window stays responsive while the
                // overlay is shown.
                var taskTestResult = Task.Run(() =>
                {
                    return Configuration.OpenFileResult(file_path);
                });
                try
                {
                    await taskTestResult;
                }
                catch (Exception)
                {
                    OverlayEnabled = false;
                    MessageBox.Show("Can't open file!", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                // The task has already completed at this point, so Result returns at once.
                TestResult loadedResult = taskTestResult.Result;

                // The target lists are refilled off the UI thread. Charts and tables are refreshed
                // only after this await returns.
                await Task.Run(() => 
                {
                if ((string)param == "Master2")
                {
                    ProcessResult(loadedResult, Master2DataResults, AverageMaster2DataResults, Master2PWMResults, AverageMaster2PWMResults, _currentGearBoxProfile);
                }
                else if ((string)param == "Master")
                {
                    ProcessResult(loadedResult, MasterDataResults, AverageMasterDataResults, MasterPWMResults, AverageMasterPWMResults, _currentGearBoxProfile);
                }
                else
                {
                    _currentTestResult = loadedResult;
                    ProcessResult(loadedResult, DataResults, AverageDataResults, PWMResults, AveragePWMResults, _currentGearBoxProfile);
                }
                });
                // All three chart indexes are redrawn whichever set was loaded.
                _generalChartsAreaVM.UpdateCharts(0);
                _generalChartsAreaVM.UpdateCharts(1);
                _generalChartsAreaVM.UpdateCharts(2);
                UpdateTables();

                OverlayEnabled = false;
            }
        }

        /// <summary>
        /// Startup entry with optional profile and result paths. A missing or empty path just skips
        /// that part. Profile errors are swallowed, so the result still loads without a profile.
        /// A result file that can't be read is reported, and the window stays usable.
        /// The document shown is the first PDF found in the profile folder.
        /// </summary>
        public async void InitWithArgs(string gearBoxProfileFilePath, string resultFilePath)
        {
            // Raised before any loading and cleared only at the very end, so it also covers the
            // synchronous profile and master loads.
            OverlayEnabled = true;
            if (!String.IsNullOrEmpty(gearBoxProfileFilePath) && File.Exists(gearBoxProfileFilePath))
            {
                try
                {
                    // The profile is assigned before the master file is read. If the master load
                    // or the PDF search then throws, the profile stays set, but the steps after
                    // the failure are skipped.
                    CurrentGearBoxProfile = Configuration.OpenProfile(gearBoxProfileFilePath);
                    _currentProfileFilePath = gearBoxProfileFilePath;
                    string profileDirectory = Path.GetDirectoryName(gearBoxProfileFilePath);
                    string masterFilePath = Path.Combine(profileDirectory, "master.rslz");
                    if (File.Exists(masterFilePath))
                    {
                        ProcessResult(Configuration.OpenFileResult(masterFilePath), MasterDataResults, AverageMasterDataResults, MasterPWMResults, AverageMasterPWMResults, CurrentGearBoxProfile);
                        _generalChartsAreaVM.UpdateCharts(1);
                    }
                    // Only the profile's own folder is searched, not its subfolders.
                    string[] documents = Directory.GetFiles(profileDirectory, "*.pdf", SearchOption.TopDirectoryOnly);
                    if (documents.Length != 0)
                        CurrentGearBoxProfileDocumentPath = documents[0];
                }
                catch
                {
                }
            }

            if (!String.IsNullOrEmpty(resultFilePath) && File.Exists(resultFilePath))
            {
                TestResult loadedResult = null;
                try
                {
                    // On a read failure loadedResult stays null. ProcessResult then returns early,
                    // so the current lists keep their previous contents while _currentTestResult
                    // becomes null.
                    loadedResult = await Task.Run(() => Configuration.OpenFileResult(resultFilePath));
                }
                catch (Exception)
                {
                    MessageBox.Show("Can't open file!", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                _currentTestResult = loadedResult;
                await Task.Run(() =>
                {
                    ProcessResult(loadedResult, DataResults, AverageDataResults, PWMResults, AveragePWMResults, _currentGearBoxProfile);
                });
                _generalChartsAreaVM.UpdateCharts(0);
                UpdateTables();
            }
            OverlayEnabled = false;
        }

        #endregion

        #region Instance functions

        /// <summary>
        /// Returns before clearing if the result or any list is null, which leaves that set
        /// unchanged. Otherwise all four lists are cleared first, so a set never mixes two results.
        /// Without a profile, or without a MainTestScenario, the average lists stay empty.
        /// </summary>
        private static void ProcessResult(TestResult testResult, List<IMeasureResult> dataList, List<IMeasureResult> dataListAverage,
            List<IMeasureResult> pwmList, List<IMeasureResult> pwmListAverage, GearBoxProfile gearboxProfile)
        {
            if (testResult == null || dataList == null || dataListAverage == null || pwmList == null || pwmListAverage == null)
                return;
            dataList.Clear();
            dataListAverage.Clear();
            pwmList.Clear();
            pwmListAverage.Clear();
            if (testResult.DataResults != null)
                dataList.AddRange(testResult.DataResults.Cast<IMeasureResult>());
            if (testResult.PWMResults != null)
                pwmList.AddRange(testResult.PWMResults.Cast<IMeasureResult>());
            if (gearboxProfile == null)
                return;
            if (gearboxProfile.MainTestScenario != null)
            {
                // Pressures are sampled from the data series and solenoids from the PWM series,
                // both on the same step times.
                ProcessAverageResult(gearboxProfile.MainTestScenario, dataList, dataListAverage, gearboxProfile.Pressures.Cast<IMeasuredObject>());
                ProcessAverageResult(gearboxProfile.MainTestScenario, pwmList, pwmListAverage, gearboxProfile.Solenoids.Cast<IMeasuredObject>());
            }
        }

        /// <summary>
        /// Builds one series per measured object, sampling it at each step start time. Example:
        /// with step times [0, 2000, 5000], samples from [0, 4000] give values at 0, 2000 and 5000
        /// taken from the samples at 0, 0 and 4000. An object with no full series is skipped.
        /// </summary>
        private static void ProcessAverageResult(HTCTestScenario scenario, List<IMeasureResult> full_collection, List<IMeasureResult> av_collection,
            IEnumerable<IMeasuredObject> measuredObjects)
        {
            if (scenario == null || scenario.Steps == null || scenario.Steps.Count < 1)
                return;
            // steps_max is one past the highest step Index, so the loop below visits every index
            // from the lowest to the highest, including any gaps between them.
            int steps_min = scenario.Steps.Min(t => t.Index),
                steps_max = scenario.Steps.Max(t => t.Index) + 1;
            // The array is read at each step Index in that range.
            long[] stepTimeQueue = scenario.GetStepTimesArray();
            foreach (var item in measuredObjects)
            {
                // Samples for pressures and for solenoids are both stored as DataResult, keyed by
                // the measured object's Index. A series whose Index matches no object in the
                // profile gets no sampled entry.
                DataResult averageResult = new DataResult(item.Index);
                if (full_collection.FirstOrDefault(t => t.Index == item.Index) == null)
                    continue;
                for (int i = steps_min; i < steps_max; i++)
                {
                    // LastOrDefault takes the last sample in list order whose time is at or before
                    // the step time. When samples are in ascending time, that is the most recent
                    // one.
                    var sample = full_collection.FirstOrDefault(t => t.Index == item.Index).Result.LastOrDefault(t => t.Time <= stepTimeQueue[i]);
                    // Steps that start before the first sample produce no point, so UpdateTables
                    // finds each step's point by its time.
                    if (sample != null)
                        averageResult.Result.Add(new DataPoint() { Time = stepTimeQueue[i], Value = sample.Value });
                }
                av_collection.Add(averageResult);
            }
        }

        private void ShowGearBoxProfileList(object param)
        {
            OverlayEnabled = true;
            // The overlay stays up until the selection handler clears it.
            ProfileListVM.IsVisible = true; 
        }

        private void Exit(object param)
        {
            // Ends the application with exit code 0.
            Application.Current.Shutdown(0);
        }

        private void UpdateTables()
        {
            // One header slot per channel index 0 to 15. A profile object with an Index outside
            // that range makes the assignment below throw.
            List<string> pressureHeaders = new List<string>();
            for (int i = 0; i < 16; i++)
                pressureHeaders.Add(String.Empty);
            foreach (var item in CurrentPressures)
            {
                pressureHeaders[item.Index] = item.DisplayName;
            }
            List<string> solenoidHeaders = new List<string>();
            for (int i = 0; i < 16; i++)
                solenoidHeaders.Add(String.Empty);
            foreach (var item in CurrentSolenoids)
            {
                solenoidHeaders[item.Index] = item.DisplayName;
            }
            // Marks a channel that has step samples but no name in the profile. For example, with
            // pressures named at 0 and 3 and samples at 0, 3 and 5, header 5 becomes "-" and every
            // other unnamed slot stays blank.
            foreach (var i in _dataResultsAverage.Select(res => res.Index))
            {
                if (String.IsNullOrEmpty(pressureHeaders[i]))
                    pressureHeaders[i] = "-";
            }
            foreach (var i in _pwmResultsAverage.Select(res => res.Index))
            {
                if (String.IsNullOrEmpty(solenoidHeaders[i]))
                    solenoidHeaders[i] = "-";
            }
            // Both header lists always have exactly 16 entries, which UpdateTableHeaders requires.
            _pressureResultTable.UpdateTableHeaders(pressureHeaders);
            _solenoidResultTable.UpdateTableHeaders(solenoidHeaders);

            List<ResultTableRow> pressureRows = new List<ResultTableRow>();
            // With no profile, no scenario or no steps, the row list stays empty and the table is
            // cleared.
            if(CurrentGearBoxProfile != null && CurrentGearBoxProfile.MainTestScenario != null && CurrentGearBoxProfile.MainTestScenario.Steps != null && CurrentGearBoxProfile.MainTestScenario.Steps.Count > 0)
            {
                var times = CurrentGearBoxProfile.MainTestScenario.GetStepTimesArray();
                int stepStartTime = 0;
                foreach (var step in CurrentGearBoxProfile.MainTestScenario.Steps)
                {
                    ResultTableRow newrow = new ResultTableRow();
                    // The row time and step name come from the running sum of durations, while the
                    // cells below are matched against GetStepTimesArray at the step's Index.
                    newrow.Time = stepStartTime;
                    newrow.StepName = CurrentGearBoxProfile.MainTestScenario.GetPeriodNameByTime(stepStartTime);
                    for (int i = 0; i < 16; i++)
                    {
                        // Only the current set's samples are shown in the tables; the master sets
                        // appear in the charts alone.
                        var res = _dataResultsAverage.FirstOrDefault(t => t.Index == i);
                        // The value is the averaged point at the step's start. A step with no
                        // sample by then leaves that cell empty.
                        var point = res == null ? null : res.Result.FirstOrDefault(t => t.Time == times[step.Index]);
                        if (point != null)
                        {
                            ResultTableItem resultitem = new ResultTableItem();
                            resultitem.Value = point.Value;
                            newrow.Results[i] = resultitem;
                        }
                    }
                    pressureRows.Add(newrow);
                    // Each step adds Duration times 1000, truncated to int. For example, durations
                    // 2.0, 3.5 and 1.0 give row times 0, 2000 and 5500.
                    stepStartTime += (int)(step.Duration * 1000f);
                }
            }
            _pressureResultTable.UpdateTable(pressureRows);
            // Built the same way as the pressure rows, but from the PWM step samples.
            List<ResultTableRow> solenoidRows = new List<ResultTableRow>();
            if (CurrentGearBoxProfile != null && CurrentGearBoxProfile.MainTestScenario != null && CurrentGearBoxProfile.MainTestScenario.Steps != null && CurrentGearBoxProfile.MainTestScenario.Steps.Count > 0)
            {
                var times = CurrentGearBoxProfile.MainTestScenario.GetStepTimesArray();
                int stepStartTime = 0;
                foreach (var step in CurrentGearBoxProfile.MainTestScenario.Steps)
                {
                    ResultTableRow newrow = new ResultTableRow();
                    newrow.Time = stepStartTime;
                    newrow.StepName = CurrentGearBoxProfile.MainTestScenario.GetPeriodNameByTime(stepStartTime);
                    for (int i = 0; i < 16; i++)
                    {
                        var res = _pwmResultsAverage.FirstOrDefault(t => t.Index == i);
                        var point = res == null ? null : res.Result.FirstOrDefault(t => t.Time == times[step.Index]);
                        if (point != null)
                        {
                            ResultTableItem resultitem = new ResultTableItem();
                            resultitem.Value = point.Value;
                            newrow.Results[i] = resultitem;
                        }
                    }
                    solenoidRows.Add(newrow);
                    stepStartTime += (int)(step.Duration * 1000f);
                }
            }
            _solenoidResultTable.UpdateTable(solenoidRows);
        }

        #endregion

        #endregion

        #region ICommand interface

        /// <summary>
        /// Each read returns a new RelayCommand that wraps the method.
        /// </summary>
        public ICommand OpenFileCommand
        {
            get
            {
                return new RelayCommand(OpenFile);
            }
        }

        public ICommand ShowGearBoxProfileListCommand
        {
            get
            {
                return new RelayCommand(ShowGearBoxProfileList);
            }
        }

        public ICommand ExitCommand
        {
            get
            {
                return new RelayCommand(Exit);
            }
        }

        public ICommand SaveAsCommand
        {
            get
            {
                return new RelayCommand(SaveAs);
            }
        }

        private void SaveAs(object param)
        {
            SaveFileDialog d = new SaveFileDialog();
            d.AddExtension = true;
            // With AddExtension set, a name typed without an extension gets .rslz.
            d.DefaultExt = "rslz";
            d.Filter = "Test result zipped files (.rslz)|*.rslz|Test result files (.rslt)|*.rslt";
            if (String.IsNullOrWhiteSpace(_currentProfileFilePath))
                d.InitialDirectory = "";
            else
                d.InitialDirectory = Path.GetDirectoryName(_currentProfileFilePath);

            bool? dialogResult = d.ShowDialog();
            if (dialogResult != null && dialogResult.Value == true)
            {
                // Saves only the current set's raw series, stamped with the current local time.
                // The casts throw if a list holds anything other than DataResult or PWMResult.
                TestResult savedResult = new TestResult();
                savedResult.Date = DateTime.Now;
                savedResult.DataResults = DataResults.Cast<DataResult>().ToList();
                savedResult.PWMResults = PWMResults.Cast<PWMResult>().ToList();
                // The extension, compared case-insensitively, picks the format. Any other
                // extension writes nothing.
                if (String.Compare(Path.GetExtension(d.FileName), ".rslt", true) == 0)
                {
                    savedResult.SaveToXML(d.FileName);
                }
                else if (String.Compare(Path.GetExtension(d.FileName), ".rslz", true) == 0)
                {
                    savedResult.SaveToZip(d.FileName);
                }
            }
        }

        public ICommand OpenPDFCommand
        {
            get
            {
                return new RelayCommand(OpenPDF);
            }
        }

        private void OpenPDF(object param)
        {
            // A null, empty or non-string parameter does nothing.
            string file_path = param as string;
            if(!String.IsNullOrEmpty(file_path))
            {
                if(File.Exists(file_path))
                {
                    // Hands the document path to Process.Start.
                    Process.Start(file_path);
                }
                else
                {
                    MessageBox.Show("Document file is not found!", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        public ICommand SaveToXPSCommand
        {
            get
            {
                return new RelayCommand(SaveToXPS);
            }
        }

        private void SaveToXPS(object param)
        {
            SaveFileDialog d = new SaveFileDialog();
            d.AddExtension = true;
            d.DefaultExt = "xps";
            d.Filter = "XPS file (.xps)|*.xps";
            if (String.IsNullOrEmpty(_currentProfileFilePath))
                d.InitialDirectory = "";
            else
                d.InitialDirectory = Path.GetDirectoryName(_currentProfileFilePath);
            bool? dialogResult = d.ShowDialog();
            if (dialogResult != null && dialogResult.Value == true)
            {
                // Exports the charts' plot model at its current width and height, on a white
                // background.
                XpsExporter.Export(_generalChartsAreaVM.PlotViewModel, d.FileName, _generalChartsAreaVM.PlotViewModel.Width, _generalChartsAreaVM.PlotViewModel.Height, OxyColors.White);
            }
        }

        #endregion
    }
}
