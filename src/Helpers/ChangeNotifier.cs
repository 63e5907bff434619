using System.ComponentModel;

namespace TelleBex.Helpers
{
    /// <summary>
    /// Base for models and view models whose properties are bound in the views.
    /// </summary>
    public class ChangeNotifier : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
