/*
 * Builds a tree of transmission profiles from the Data folder under the current working directory
 * and lets the user pick one. Folders become TransmissionFolder nodes when a .prfl file exists
 * somewhere beneath them. Each profile file that Configuration.OpenProfile returns a profile for
 * becomes a TransmissionListItem, paired with the first PDF in its own folder. Clicking a leaf
 * sets SelectedTransmission through its MeSelected event. The select and cancel commands both
 * raise ProfileSelected, where empty paths mean no choice.
 */
using HTControl.Common.Entities;
using HTControl.Controls.ViewModels.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace HTControlViewer.ViewModels
{
    class GearBoxProfileListItem : ViewModelBase
    {
        public string DisplayName { get; set; }

        public string GearBoxFolderName { get; set; }

        public string GearBoxName { get; set; }

        public string GearBoxFolderPath { get; set; }

        public string DocumentPath { get; set; }

        public string GearBoxFilePath { get; set; }
    }

    /// <summary>
    /// Leaf node of the tree; ConfigPath is the full .prfl path, and DocumentPath is empty when its
    /// folder holds no PDF.
    /// </summary>
    class TransmissionListItem : TreeViewItemBaseViewModel
    {
        public string ConfigPath { get; set; }
        public string DocumentPath { get; set; }
        public string ProfileName { get; set; }
    }

    class TransmissionFolder : TreeViewItemContainerBaseViewModel
    {

    }


    class GearBoxSelectionViewModel : ViewModelBase
    {
        private MainViewModel _parent;

        private TransmissionListItem _selectedTransmission;

        /// <summary>
        /// Filled only by ProcessProfileSelectionViewModel; adding entries raises no change
        /// notification.
        /// </summary>
        private List<ITreeViewItem> _items;

        public TransmissionListItem SelectedTransmission
        {
            get
            {
                return _selectedTransmission;
            }
            set
            {
                _selectedTransmission = value;

                OnPropertyChanged(nameof(SelectedTransmission));
            }
        }

        public List<ITreeViewItem> Items
        {
            get { return _items; }
        }

        public GearBoxSelectionViewModel(MainViewModel parent)
        {
            _parent = parent;

            _items = new List<ITreeViewItem>();
        }

        /// <summary>
        /// Attached to every leaf's MeSelected event by GetItems; senders of any other type leave
        /// the selection unchanged.
        /// </summary>
        public void SelectedTransmission_MeSelected(object sender, EventArgs e)
        {
            var selected = sender as TransmissionListItem;
            if (selected != null)
            {
                SelectedTransmission = selected;
            }
        }

        bool _isVisible;
        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                _isVisible = value;
                OnPropertyChanged(nameof(IsVisible));
            }
        }

        /// <summary>
        /// Create View Model for Mini Selection screen
        /// </summary>
        internal static GearBoxSelectionViewModel ProcessProfileSelectionViewModel(MainViewModel parent)
        {
            var vm = new GearBoxSelectionViewModel(parent);

            // Resolved against the current working directory, so the tree depends on where the
            // process was started.
            string dataFolder = Path.Combine(Directory.GetCurrentDirectory(), "Data");

            if (!Directory.Exists(dataFolder))
            {
                // A missing Data folder yields an empty tree rather than an error.
                return vm;
            }

            vm._items.AddRange(GetItems(dataFolder, vm));

            return vm;
        }


        /// <summary>
        /// Recursive: returns the subfolder nodes of path followed by the profile leaves found
        /// directly in it.
        /// </summary>
        static List<ITreeViewItem> GetItems(string path, GearBoxSelectionViewModel parent)
        {
            var items = new List<ITreeViewItem>();

            var directory = new DirectoryInfo(path);

            foreach (var tFolder in directory.GetDirectories())
            {
                TransmissionFolder item = new TransmissionFolder() { DisplayName = tFolder.Name };
                // Children are built before the check below, so a whole subtree is scanned even
                // when its folder is then dropped.
                item.Childs.AddRange(GetItems(tFolder.FullName, parent));
                // The search covers all depths, so a folder whose only profile sits two levels
                // down is kept. A folder holding only PDFs is dropped. A folder whose profiles all
                // fail to open is kept, but has no leaves.
                if (tFolder.GetFiles("*.prfl", SearchOption.AllDirectories).Length > 0)
                    items.Add(item);
            }

            FileInfo[] documents = directory.GetFiles("*.pdf");
            string documentPath = string.Empty;
            if (documents != null && documents.Length > 0)
            {
                // Only the first PDF returned by GetFiles is used, and it is shared by every
                // profile in this folder.
                documentPath = documents.First().FullName;
            }

            var profileFiles = directory.GetFiles("*.prfl");
            foreach (var file in profileFiles)
            {
                var profile = Configuration.OpenProfile(file.FullName);
                // Files for which OpenProfile returns null get no tree entry.
                if (profile != null)
                {
                    var item = new TransmissionListItem()
                    {
                        DisplayName = file.Name,
                        ConfigPath = file.FullName,
                        DocumentPath = documentPath,
                        ProfileName = profile.Name
                    };

                    // The handler belongs to the root view model passed down the recursion, so
                    // leaves at any depth update the same SelectedTransmission.
                    item.MeSelected += parent.SelectedTransmission_MeSelected;

                    items.Add(item);
                }
            }

            return items;
        }

        private void SelectProfile(object param)
        {
            if (SelectedTransmission != null)
            {
                OnProfileSelection(new ProfileSelectionEventArgs(SelectedTransmission.ConfigPath, SelectedTransmission.DocumentPath));
                return;
            }

            // With nothing selected, the event carries empty paths, exactly as cancelling does.
            OnProfileSelection(new ProfileSelectionEventArgs(string.Empty, string.Empty));

        }

        private void CancelSelection(object param)
        {
            OnProfileSelection(new ProfileSelectionEventArgs(string.Empty, string.Empty));
        }

        #region ProfileSelected Event
        public event EventHandler<ProfileSelectionEventArgs> ProfileSelected;

        protected virtual void OnProfileSelection(ProfileSelectionEventArgs e)
        {
            var handler = ProfileSelected;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        #endregion


        public System.Windows.Input.ICommand CancelSelectionCommand
        {
            get { return new RelayCommand(CancelSelection); }
        }

        public System.Windows.Input.ICommand SelectProfileCommand
        {
            get { return new RelayCommand(SelectProfile); }
        }

    }
}
