/*
 * Raises PropertyChanged with the given property name, copying the handler to a local first so an
 * unsubscribe between the null check and the call cannot leave it null.
 */
using System.ComponentModel;

namespace HTControl.Controls.ViewModels.Common
{
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
