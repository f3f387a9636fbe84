/*
 * Holds the legend's item list and relays item changes upward. It subscribes to each item's
 * property and colour events. Colour changes are re-raised as ItemColorChanged, and changes to the
 * three checked flags as ItemVisibilityChanged with series type 0, 1 or 2. A command sets or
 * clears every item's checked flags at once, limited by each item's enabled flags.
 */
using HTControl.Controls.ViewModels.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

namespace HTControlViewer.ViewModels
{
    public class ActiveLegendViewModel : ViewModelBase
    {
        private List<ActiveLegendItemViewModel> _items;
        private string _title;

        internal event EventHandler<SeriesVMColorChangedEventArgs> ItemColorChanged;

        internal event EventHandler<SeriesVMVisibilityEventArgs> ItemVisibilityChanged;

        public List<ActiveLegendItemViewModel> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                OnPropertyChanged(nameof(Items));
            }
        }

        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        public ActiveLegendViewModel()
        {
            _items = new List<ActiveLegendItemViewModel>();
        }

        public void UpdateItems(IEnumerable<ActiveLegendItemViewModel> newItems)
        {
            // newItems is enumerated by each ToList call, so the argument must be enumerable more
            // than once.
            Items = newItems.ToList();

            foreach (var item in Items)
            {
                // Every item property change reaches Item_PropertyChanged, which ignores
                // everything except the three checked flags.
                item.PropertyChanged += Item_PropertyChanged;
                item.ColorChanged += Item_ColorChanged;
            }

            Items = newItems.ToList();
        }

        private void Item_ColorChanged(object sender, SeriesVMColorChangedEventArgs e)
        {
            OnItemColorChanged(e);
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Senders that are not legend items are ignored, as are changes to names, colours and
            // enabled flags.
            var item = sender as ActiveLegendItemViewModel;
            if (item != null)
            {
                // Names are compared case-insensitively; for example, a change to IsMasterChecked
                // on item 3 raises a visibility event with index 3, series type 1 and the flag's
                // new value.
                if (string.Compare(e.PropertyName, "IsMainChecked", StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    OnItemVisibilityChanged(new SeriesVMVisibilityEventArgs(item.Index, 0, item.IsMainChecked));
                }
                else if (string.Compare(e.PropertyName, "IsMasterChecked", StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    OnItemVisibilityChanged(new SeriesVMVisibilityEventArgs(item.Index, 1, item.IsMasterChecked));
                }
                else if (string.Compare(e.PropertyName, "IsMaster2Checked", StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    OnItemVisibilityChanged(new SeriesVMVisibilityEventArgs(item.Index, 2, item.IsMaster2Checked));
                }
            }
            
        }

        protected virtual void OnItemColorChanged(SeriesVMColorChangedEventArgs e)
        {
            var handler = ItemColorChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnItemVisibilityChanged(SeriesVMVisibilityEventArgs e)
        {
            var handler = ItemVisibilityChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// The parameter must be a string that bool.TryParse accepts, such as "True" or "false";
        /// anything else, including a non-string, does nothing.
        /// </summary>
        private void ChangeVisibilityForAllItems(object param)
        {
            var enabled = false;
            if (bool.TryParse(param as string, out enabled))
            {
                foreach (var item in Items)
                {
                    // With "true", an item whose main series is enabled but whose master series is
                    // not ends up main checked and master unchecked. The setters do not compare
                    // old and new values, so each item raises three visibility events even when
                    // nothing changes.
                    item.IsMainChecked = enabled && item.IsMainEnabled;
                    item.IsMasterChecked = enabled && item.IsMasterEnabled;
                    item.IsMaster2Checked = enabled && item.IsMaster2Enabled;
                }
            }
        }

        public ICommand ChangeVisibilityForAllItemsCommand
        {
            get { return new RelayCommand(ChangeVisibilityForAllItems); }
        }
    }
}
