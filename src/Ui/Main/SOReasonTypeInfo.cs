/*
 * A selectable named item for list binding. Each setter stores the value, then raises
 * NotifyPropertyChanged with its property's name. The string passed must match the property name
 * exactly, or bound views will not refresh.
 */
using ZalroDex.Entity;

namespace ZalroDex.Ui.Main
{
    public class SOReasonTypeInfo : NewClass
    {

        private string _name;

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                NotifyPropertyChanged("Name");
            }
        }

        private bool _isSlected;
        public bool IsSelected
        {
            get
            {
                return _isSlected;
            }
            set
            {
                _isSlected = value;
                NotifyPropertyChanged("IsSelected");
            }
        }


    }
}
