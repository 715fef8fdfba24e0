using Newtonsoft.Json;
using System.Collections.Generic;
using Cydanor.Business.ServiceCenter.Response;

namespace Cydanor.Business
{
    /// <summary>
    /// Institutes and locations a user can pick, as a bindable row: setting SelectedInstitute also
    /// sets IsSelectedTrue, whose setter calls OnPropertyChanged so bound views can update.
    /// </summary>
    public class InstituteDetailResponce : BaseResponse
    {
        public List<InstituteDetail> Data { get; set; }
    }

    public class InstituteDetail : ViewModelBase
    {
        public int InstanceId { get; set; }
        public string InstituteName { get; set; }
        /// <summary>
        /// Kept as an int; only the value 1 counts as selected.
        /// </summary>
        int selectedInstitute = 0;
        public int SelectedInstitute
        {
            get
            {
                return selectedInstitute;
            }
            set
            {
                this.selectedInstitute = value;
                // Any value but 1, such as 0 or 2, sets IsSelectedTrue to false. No change is
                // raised for SelectedInstitute itself, only through IsSelectedTrue.
                if (SelectedInstitute == 1)
                    IsSelectedTrue = true;
                else
                    IsSelectedTrue = false;
            }
        }

        bool _is_selectedTrue;
        public bool IsSelectedTrue
        {
            get
            {
                return _is_selectedTrue;
            }
            set
            {
                _is_selectedTrue = value;
                // Called on every set, even when the new value equals the old one.
                this.OnPropertyChanged("IsSelectedTrue");
            }
        }

        public int LocationId { get; set; }
        public string LocationName { get; set; }
        public string ClassificationName { get; set; }
        public string SubClassificationName { get; set; }
    }
}
