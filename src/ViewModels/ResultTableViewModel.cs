/*
 * Holds the headers and rows of one 16-column result table for binding. MainViewModel.UpdateTables
 * builds a complete header list and row list and hands each over whole; the setters then replace
 * the stored list and raise a property change so the view rebinds.
 */
using System;
using System.Collections.Generic;
using HTControl.Controls.ViewModels.Common;

namespace HTControlViewer.ViewModels
{
    class ResultTableViewModel : ViewModelBase
    {
        #region Fields

        List<string> _resultsHeaders;
        List<ResultTableRow> _items;
        MainViewModel _parent;

        #endregion

        #region Properties

        public List<string> ResultsHeaders
        {
            get
            {
                return _resultsHeaders;
            }
            set
            {
                _resultsHeaders = value;
                OnPropertyChanged("ResultsHeaders");
            }
        }

        public List<ResultTableRow> Items
        {
            get
            {
                return _items;
            }
            set
            {
                _items = value;
                OnPropertyChanged("Items");
            }
        }

        #endregion

        #region Constructors

        public ResultTableViewModel()
        {
            _resultsHeaders = new List<string>();
            for (int i = 0; i < 16; i++)
                _resultsHeaders.Add(String.Empty);
            // Goes through the Items setter, so the change is raised.
            Items = new List<ResultTableRow>();
        }

        public ResultTableViewModel(MainViewModel parent)
        {
            _parent = parent;
            _resultsHeaders = new List<string>();
            for (int i = 0; i < 16; i++)
                _resultsHeaders.Add(String.Empty);
            _items = new List<ResultTableRow>();
        }
        #endregion

        #region Instance functions

        public void UpdateTableHeaders(List<string> headers)
        {
            // A header list of any other length is ignored, and the previous headers stay in
            // place.
            if (headers.Count == 16)
                ResultsHeaders = headers;
        }

        public void UpdateTable(List<ResultTableRow> newTableItems)
        {
            // Stores the caller's list itself. Later edits to that list raise no notification,
            // because List<T> has none.
            Items = newTableItems;
        }

        #endregion
    }
}
