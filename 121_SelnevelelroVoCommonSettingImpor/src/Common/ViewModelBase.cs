/*
 * Base class for view models that raise INotifyPropertyChanged; UpdatePropertyNotify lets outside
 * code raise the event for a named property.
 */
using System.ComponentModel;

namespace Selnevel.elroVo.Common.SettingImportExportLib.Common
{
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected void NotifyPropertyChanged(string propertyName)
        {
            // No event is raised when nothing is subscribed.
            if (this.PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        public void UpdatePropertyNotify(string i_propertyName)
        {
            NotifyPropertyChanged(i_propertyName);
        }
    }
}
