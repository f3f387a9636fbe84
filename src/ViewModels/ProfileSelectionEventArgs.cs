/*
 * Event data carrying the chosen profile path and its PDF path. GearBoxSelectionViewModel passes
 * empty strings for both when nothing is selected or the choice is cancelled.
 */
using System;

namespace HTControlViewer.ViewModels
{
    class ProfileSelectionEventArgs : EventArgs
    {
        private string _documentPath;
        private string _selectedProfilePath;

        public string DocumentPath
        {
            get
            {
                return _documentPath;
            }
        }

        public string SelectedProfilePath
        {
            get
            {
                return _selectedProfilePath;
            }
        }

        /// <summary>
        /// The profile path comes first and the document path second.
        /// </summary>
        public ProfileSelectionEventArgs(string profilePath, string documentPath)
        {
            _selectedProfilePath = profilePath;
            _documentPath = documentPath;
        }
    }
}
