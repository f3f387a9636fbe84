using System;
using System.Collections.Generic;

namespace HTControl.Controls.ViewModels.Common
{
    /// <summary>
    /// A node of a bound tree view.
    /// </summary>
    public interface ITreeViewItem
    {
    }

    public class TreeViewItemBaseViewModel : ViewModelBase, ITreeViewItem
    {
        private string _displayName;
        private bool _isSelected;

        public event EventHandler MeSelected;

        public string DisplayName
        {
            get { return _displayName; }
            set
            {
                _displayName = value;
                OnPropertyChanged(nameof(DisplayName));
            }
        }

        /// <summary>
        /// Raises MeSelected when the item turns selected.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
                if (value && MeSelected != null)
                {
                    MeSelected(this, EventArgs.Empty);
                }
            }
        }
    }

    /// <summary>
    /// A node that holds other nodes.
    /// </summary>
    public class TreeViewItemContainerBaseViewModel : TreeViewItemBaseViewModel
    {
        public List<ITreeViewItem> Childs { get; } = new List<ITreeViewItem>();
    }
}
