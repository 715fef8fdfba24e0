/*
 * Supplies fixed lists of bus status or place strings and two route directions, each with a
 * selection property a view can bind to. The constructor fills both lists through
 * GetAvailableBusList. Each setter stores its value and then calls OnPropertyChanged with the
 * property's name.
 */
using System.Collections.ObjectModel;

namespace Cydanor
{
    public class AvailableRootViewModel : ViewModelBase
    {
        private ObservableCollection<string> availBusList;
        private string selectedBus;
        private ObservableCollection<string> _RootType;
        private string _SelectedRoot;
        /// <summary>
        /// When the whole collection is replaced, OnPropertyChanged is called, while items added to
        /// it are reported by ObservableCollection itself.
        /// </summary>
        public ObservableCollection<string> AvailBusList
        {
            get
            {
                return availBusList;
            }
            set
            {
                availBusList = value;
                OnPropertyChanged("AvailBusList");
            }
        }
        public string SelectedBus
        {
            get
            {
                return selectedBus;
            }
            set
            {
                selectedBus = value;
                if (selectedBus != null)
                {
                    selectedBus = null;
                }
                OnPropertyChanged("SelectedBus");
            }
        }
        public ObservableCollection<string> RootType
        {
            get
            {
                return _RootType;
            }
            set
            {
                _RootType = value;
                OnPropertyChanged("RootType");
            }
        }
        /// <summary>
        /// Holds whichever RootType entry is chosen, but nothing checks that the value is in that
        /// list.
        /// </summary>
        public string SelectedRoot
        {
            get
            {
                return _SelectedRoot;
            }
            set
            {
                _SelectedRoot = value;
                OnPropertyChanged("SelectedRoot");
            }
        }

        /// <summary>
        /// Filling the lists here means a bound view sees them populated as soon as the model
        /// exists.
        /// </summary>
        public AvailableRootViewModel()
        {
            GetAvailableBusList();
        }

        /// <summary>
        /// Each call creates new collections rather than clearing the old ones, so the setters fire
        /// and a bound view switches to the new instances.
        /// </summary>
        public void GetAvailableBusList()
        {
            AvailBusList = new ObservableCollection<string>();
            RootType = new ObservableCollection<string>();
            RootType.Add("PickUp");
            RootType.Add("Drop");
            AvailBusList.Add("TRIP COMPLETED");
            AvailBusList.Add("GANDHINAGAR");
            AvailBusList.Add("OMR");
            AvailBusList.Add("NOT YET STARTED");
            AvailBusList.Add("NOT YET STARTED");
            AvailBusList.Add("PALVAKKAM");
        }
    }
}
