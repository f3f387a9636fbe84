/*
 * View model for one legend entry. It holds the series index, colour, display name, and three
 * pairs of enabled and checked flags, and each setter raises a property-change notification.
 * ActiveLegendViewModel listens to these notifications and turns changes to the checked flags into
 * visibility events. A colour picked in the Windows Forms colour dialog raises ColorChanged,
 * carrying the index and the new colour.
 */
using HTControl.Controls.ViewModels.Common;
using System;
using System.Windows.Input;
using System.Windows.Media;

namespace HTControlViewer.ViewModels
{
    public class ActiveLegendItemViewModel : ViewModelBase
    {
        /// <summary>
        /// Read-only after construction; the design-time constructor sets it to -1.
        /// </summary>
        private int _index;
        private Color _color;
        private string _displayName;
        /// <summary>
        /// The enabled flags cap the checked flags when ActiveLegendViewModel's show-all or
        /// hide-all command runs: a flag is set only if its enabled partner is true.
        /// </summary>
        private bool _isMainEnabled;
        private bool _isMasterEnabled;
        private bool _isMaster2Enabled;
        private bool _isMainChecked;
        private bool _isMasterChecked;
        private bool _isMaster2Checked;

        public int Index
        {
            get { return _index; }
        }

        public Color Color
        {
            get { return _color; }
            set
            {
                _color = value;
                OnPropertyChanged(nameof(Color));
            }
        }

        /// <summary>
        /// Raised only by the colour dialog path; assigning Color directly notifies bindings but
        /// does not raise this event.
        /// </summary>
        internal event EventHandler<SeriesVMColorChangedEventArgs> ColorChanged;

        public string DisplayName
        {
            get { return _displayName; }
            set
            {
                _displayName = value;
                OnPropertyChanged(nameof(DisplayName));
            }
        }

        public bool IsMainEnabled
        {
            get { return _isMainEnabled; }
            set
            {
                _isMainEnabled = value;
                OnPropertyChanged(nameof(IsMainEnabled));
            }
        }

        public bool IsMasterEnabled
        {
            get { return _isMasterEnabled; }
            set
            {
                _isMasterEnabled = value;
                OnPropertyChanged(nameof(IsMasterEnabled));
            }
        }

        public bool IsMaster2Enabled
        {
            get { return _isMaster2Enabled; }
            set
            {
                _isMaster2Enabled = value;
                OnPropertyChanged(nameof(IsMaster2Enabled));
            }
        }

        public bool IsMainChecked
        {
            get { return _isMainChecked; }
            set
            {
                _isMainChecked = value;
                OnPropertyChanged(nameof(IsMainChecked));
            }
        }

        public bool IsMasterChecked
        {
            get { return _isMasterChecked; }
            set
            {
                _isMasterChecked = value;
                OnPropertyChanged(nameof(IsMasterChecked));
            }
        }

        public bool IsMaster2Checked
        {
            get { return _isMaster2Checked; }
            set
            {
                _isMaster2Checked = value;
                // Uses a literal name instead of nameof; ActiveLegendViewModel matches this string
                // case-insensitively to map it to series type 2.
                OnPropertyChanged("IsMaster2Checked");
            }
        }

        public ActiveLegendItemViewModel(int index, Color color, string displayName)
        {
            _index = index;
            _color = color;
            _displayName = displayName;
        }
        /// <summary>
        /// Leaves Color at its default struct value and DisplayName null until they are set.
        /// </summary>
        public ActiveLegendItemViewModel(int index)
        {
            _index = index;
        }
        /// <summary>
        /// For Design Time data.
        /// </summary>
        public ActiveLegendItemViewModel()
        {
            _index = -1;
            // Goes through the setter, so a PropertyChanged notification is raised during
            // construction.
            Color = Colors.Red;
        }

        protected virtual void OnColorChanged(SeriesVMColorChangedEventArgs e)
        {
            // Copying the delegate to a local first means a subscriber removed after the null
            // check cannot cause a null call.
            var handler = ColorChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void OpenColorDialog(object param)
        {
            var dlg = new System.Windows.Forms.ColorDialog();
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Copies the System.Drawing colour chosen in the dialog into a WPF Color channel
                // by channel; the setter notifies bindings before ColorChanged fires.
                Color = new Color() { A = dlg.Color.A, B = dlg.Color.B, G = dlg.Color.G, R = dlg.Color.R };
                OnColorChanged(new SeriesVMColorChangedEventArgs(_index, _color));
            }
        }

        public ICommand OpenColorDialogCommand
        {
            // Each read of the property builds a new RelayCommand.
            get { return new RelayCommand(OpenColorDialog); }
        }

    }
}
