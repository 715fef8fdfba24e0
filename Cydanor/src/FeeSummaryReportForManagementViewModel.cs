/*
 * Backs a fee summary report screen where the user narrows the report by academic year, term, fee
 * type, class and section through index-bound pickers, then runs a search. The constructor starts
 * loading academic years; picking a year derives its ID, starts the class and section fetch and
 * fills the term list from that year's data, and picking a term fills its fee types, so each
 * picker feeds the next. Each chosen ID is held in a property that also copies it to the shared
 * IDForFeeManagement holder, with 0 meaning no choice. Changing any picker hides the result list;
 * SearchCommand sends the five IDs to the repository and shows the first returned record's fees
 * and totals, and ViewCommand opens a detail page for one row.
 */
using Cydanor.Business;
using FactoryLib;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace Cydanor
{
    public class FeeSummaryReportForManagementViewModel : ViewModelBase
    {
        public FeeSummaryReportForManagementViewModel()
        {
            this.TitleName = "Fee Summary Report";
            // GetAcedimicYear is async void, so the constructor returns before the years arrive;
            // AcademicYearList and Year stay null until the fetch succeeds.
            this.GetAcedimicYear();
        }

        /// <summary>
        /// Rows of the report, replaced on each successful search with the first returned record's
        /// ClassFee entries; ViewCommand receives one of these rows as its parameter.
        /// </summary>
        private ObservableCollection<ClassFee> classFeeList;
        public ObservableCollection<ClassFee> ClassFeeList
        {
            get { return classFeeList; }
            set
            {
                classFeeList = value; 
                this.OnPropertyChanged("ClassFeeList");
            }
        }

        /// <summary>
        /// Classes for the chosen academic year, each carrying its own Section collection;
        /// ClassList is projected from it in the same order, so a picker index into ClassList is
        /// also an index here.
        /// </summary>
        private ObservableCollection<ClassSection> feeClassSectionList;
        public ObservableCollection<ClassSection> FeeClassSectionList
        {
            get { return feeClassSectionList; }
            set
            {
                feeClassSectionList = value; 
                this.OnPropertyChanged("FeeClassSectionList");
            }
        }

        private ObservableCollection<string> classList;
        public ObservableCollection<string> ClassList
        {
            get { return classList; }
            set
            {
                classList = value;
                this.OnPropertyChanged("ClassList");
            }
        }

        /// <summary>
        /// Names of the selected class's sections, in the order of that class's Section collection,
        /// which SelectedSectionIndex relies on when it maps an index back to an ID.
        /// </summary>
        private ObservableCollection<string> sectionList;
        public ObservableCollection<string> SectionList
        {
            get { return sectionList; }
            set
            { 
                sectionList = value; 
                this.OnPropertyChanged("SectionList");
            }
        }

        private ObservableCollection<FeeSummaryReportForManagementModel> feeCalenderList;
        public ObservableCollection<FeeSummaryReportForManagementModel> FeeCalenderList
        {
            get { return feeCalenderList; }
            set
            {
                feeCalenderList = value; 
                this.OnPropertyChanged("FeeCalenderList");
            }
        }

        /// <summary>
        /// Academic years from the server; Year holds their Years strings in the same order, and
        /// each entry also carries the terms used by GetTerm.
        /// </summary>
        private ObservableCollection<AcademicYear> academicYearList;
        public ObservableCollection<AcademicYear> AcademicYearList
        {
            get { return academicYearList; }
            set
            {
                academicYearList = value; 
                this.OnPropertyChanged("AcademicYearList");
            }
        }

        /// <summary>
        /// Terms of the selected year; starts as an empty collection and is rebuilt by GetTerm
        /// whenever a year is picked.
        /// </summary>
        private ObservableCollection<Term> termsList = new ObservableCollection<Term>();
        public ObservableCollection<Term> TermsList
        {
            get { return termsList; }
            set
            {
                termsList = value;
                this.OnPropertyChanged("TermsList");
            }
        }

        private ObservableCollection<string> year;
        public ObservableCollection<string> Year
        {
            get { return year; }
            set
            {
                year = value; this.OnPropertyChanged("Year");
            }
        }

        /// <summary>
        /// Term names projected from TermsList in the same order; SelectedYearTermIndex indexes
        /// into this list and then matches the name back to a Term.
        /// </summary>
        private List<string> yearTermList = new List<string>();
        public List<string> YearTermList
        {
            get { return yearTermList; }
            set 
            { 
                yearTermList = value; 
                this.OnPropertyChanged("YearTermList");
            }
        }

        /// <summary>
        /// Fee types of the selected term; TermTypeList holds their FeeTypeName values in the same
        /// order, so one picker index addresses both lists.
        /// </summary>
        private ObservableCollection<Types> typeList = new ObservableCollection<Types>();
        public ObservableCollection<Types> TypeList
        {
            get { return typeList; }
            set 
            { 
                typeList = value;
                this.OnPropertyChanged("TypeList");
            }
        }

        private ObservableCollection<string> termTypeList = new ObservableCollection<string>();
        public ObservableCollection<string> TermTypeList
        {
            get { return termTypeList; }
            set 
            { 
                termTypeList = value;
                this.OnPropertyChanged("TermTypeList");
            }
        }

        int selectedYearIndex;
        public int SelectedYearIndex
        {
            get { return selectedYearIndex; }

            set
            {
                try
                {
                    selectedYearIndex = value;
                    // -1 means the picker has no selection; the list check also covers a year
                    // fetch that failed or has not finished yet.
                    if (SelectedYearIndex != -1 && AcademicYearList != null && AcademicYearList.Any())
                    {
                        this.IsYearLabelVisible = false;

                        // Year was built from AcademicYearList, so the index picks the year
                        // string; the ID is then found by matching that string, and if nothing
                        // matches, FirstOrDefault over ints yields 0.
                        var selectedyear = Year.ElementAt(SelectedYearIndex);
                        AcademicYearID = AcademicYearList.Where(x => x.Years == selectedyear).Select(
                            y => y.AcademicYearId).FirstOrDefault();

                        // AcademicYearID has to be set before this call: the async method reads it
                        // when it builds the request, before that request is awaited, and the
                        // resets below leave it untouched.
                        GetClassSection();
                        // A new year invalidates every lower-level choice, so term, type, class
                        // and section IDs return to 0, which also resets their IDForFeeManagement
                        // copies.
                        this.TermId = 0;
                        this.TypeId = 0;
                        this.ClassID = 0;
                        this.SecId = 0;
                        // Terms come from the academic year data already loaded, not from a new
                        // server request.
                        GetTerm(selectedyear);
                        this.IsTermEnable = true;
                        this.IsTypeLabelVisible = true;
                        // Fee type names belong to a term, so they are cleared until a term is
                        // picked again.
                        this.TermTypeList = null;
                    }
                    else
                    {
                        // With no valid year, every dependent ID goes to 0 and the dependent
                        // pickers lose their items; FeeClassSectionList keeps its earlier
                        // contents.
                        this.IsYearLabelVisible = true;
                        this.ClassID = 0;
                        this.SecId = 0;
                        this.AcademicYearID = 0;
                        this.TermId = 0;
                        this.TypeId = 0;
                        this.IsTermEnable = false;
                        this.YearTermList = null;
                        this.TermTypeList = null;
                        this.ClassList = null;
                        this.SectionList = null;
                    }
                    
                    // Any filter change hides the rows of the previous search until SearchCommand
                    // runs again.
                    this.IsListVisible = false;
                    this.OnPropertyChanged("SelectedYearIndex");
                }
                catch (Exception ex)
                {
                }
            }
        }

        private bool isTermEnable;
        public bool IsTermEnable
        {
            get { return isTermEnable; }
            set
            { 
                isTermEnable = value;
                this.OnPropertyChanged("IsTermEnable");
            }
        }

        int selectedYearTermIndex;
        public int SelectedYearTermIndex
        {
            get { return selectedYearTermIndex; }

            set 
            {
                selectedYearTermIndex = value;

                // YearTermList is a projection of TermsList, so both being populated means a year
                // has already been chosen.
                if (TermsList != null && TermsList.Any() && YearTermList != null)
                {
                    this.IsTermLabelVisible = false;

                    if (this.SelectedYearTermIndex != -1)
                    {
                        // Example: with terms [Term 1, Term 2] and index 1, the name Term 2 is
                        // looked up in TermsList; if names repeat, the first match supplies both
                        // the types and FeeTermId.
                        var selectedTerm = YearTermList.ElementAt(SelectedYearTermIndex);

                        TypeList = new ObservableCollection<Types>(TermsList.Where(x => x.TermName == selectedTerm).Select(y => y.Type).FirstOrDefault());

                        TermId = TermsList.Where(x => x.TermName == YearTermList[SelectedYearTermIndex]).ToList().FirstOrDefault().FeeTermId;
                        // A new term drops the previously chosen fee type; TermTypeList is then
                        // rebuilt from TypeList in the same order.
                        TypeId = 0;

                        TermTypeList = new ObservableCollection<string>(TypeList.Select(x => x.FeeTypeName).ToList());
                        this.IsFeeTyeEnable = true;
                    }
                    else
                    {
                        this.IsTermLabelVisible = true;
                        this.IsFeeTyeEnable = false;
                    }
                    
                }
                else
                {
                    this.IsTermLabelVisible = true;
                    this.IsFeeTyeEnable = false;
                }

                this.IsListVisible = false;
                this.OnPropertyChanged("SelectedYearTermIndex");
            }
        }

        int selectedTermTypeIndex;
        public int SelectedTermTypeIndex
        {
            get { return selectedTermTypeIndex; }
            set 
            { 
                selectedTermTypeIndex = value;
                // The type index only has meaning once a term is selected, because the type list
                // is derived from SelectedYearTermIndex.
                if (TermsList != null && TermsList.Any() && SelectedTermTypeIndex != -1 && YearTermList != null)
                {
                    this.IsTypeLabelVisible = false;
                    // TypeList is recomputed from the current term rather than reused, then the
                    // type index picks its FeeTypeId; for example types [A with id 5, B with id 9]
                    // and index 1 give TypeId 9.
                    var selectedTerm = YearTermList.ElementAt(SelectedYearTermIndex);

                    TypeList = new ObservableCollection<Types>(TermsList.Where(x => x.TermName == selectedTerm).Select(y => y.Type).FirstOrDefault());
                    TypeId = TypeList.ElementAt(SelectedTermTypeIndex).FeeTypeId;
                  
                }
                else
                {
                    this.IsTypeLabelVisible = true;
                }

                this.IsListVisible = false;

                this.OnPropertyChanged("SelectedTermTypeIndex");
            }
        }


        /// <summary>
        /// The label flags start true and are set back to true whenever the matching picker has no
        /// valid selection.
        /// </summary>
        private bool isYearLabelVisible = true;
        public bool IsYearLabelVisible
        {
            get { return isYearLabelVisible; }
            set 
            { 
                isYearLabelVisible = value; 
                this.OnPropertyChanged("IsYearLabelVisible");
            }
        }

        private bool isTermLabelVisible = true;
        public bool IsTermLabelVisible
        {
            get { return isTermLabelVisible; }
            set
            { 
                isTermLabelVisible = value; 
                this.OnPropertyChanged("IsTermLabelVisible");
            }
        }

        private bool isTypeLabelVisible = true;

        public bool IsTypeLabelVisible
        {
            get { return isTypeLabelVisible; }
            set 
            { 
                isTypeLabelVisible = value;
                this.OnPropertyChanged("IsTypeLabelVisible");
            }
        }

        private bool isClassLabelVisible = true;
        public bool IsClassLabelVisible
        {
            get { return isClassLabelVisible; }
            set 
            { 
                isClassLabelVisible = value;
                this.OnPropertyChanged("IsClassLabelVisible");
            }
        }

        private bool isSectionLabelVisible = true;
        public bool IsSectionLabelVisible
        {
            get { return isSectionLabelVisible; }
            set
            { 
                isSectionLabelVisible = value;
                this.OnPropertyChanged("IsSectionLabelVisible");
            }
        }


        private bool isFeeTyeEnable;
        public bool IsFeeTyeEnable
        {
            get { return isFeeTyeEnable; }
            set 
            { 
                isFeeTyeEnable = value; 
                this.OnPropertyChanged("IsFeeTyeEnable");
            }
        }

        private bool isSectionEnable;
        public bool IsSectionEnable
        {
            get { return isSectionEnable; }
            set 
            { 
                isSectionEnable = value;
                this.OnPropertyChanged("IsSectionEnable");
            }
        }


        int selectedTypeIndex;
        public int SelectedTypeIndex
        {
            get { return selectedTypeIndex; }
            set 
            { 
                // Unlike the other selection setters, this one derives no ID; it only stores the
                // index and hides the results.
                selectedTypeIndex = value;

                this.IsListVisible = false;
                this.OnPropertyChanged("SelectedTypeIndex");
            }
        }

        /// <summary>
        /// The three totals arrive as strings on the first search record and are shown as received.
        /// </summary>
        string sumTotal;
        public string SumTotal
        {
            get { return sumTotal; }
            set 
            {
                sumTotal = value;
                this.OnPropertyChanged("SumTotal");
            }
        }

        string sumPaid;
        public string SumPaid
        {
            get { return sumPaid; }
            set 
            { 
                sumPaid = value;
                this.OnPropertyChanged("SumPaid");
            }
        }

        string sumDue;
        public string SumDue
        {
            get { return sumDue; }
            set
            { 
                sumDue = value;
                this.OnPropertyChanged("SumDue");
            }
        }

        private bool isListVisible;
        public bool IsListVisible
        {
            get { return isListVisible; }
            set 
            { isListVisible = value; this.OnPropertyChanged("IsListVisible"); }
        }
 

        int selectedClassIndex;
        public int SelectedClassIndex
        {
            get { return selectedClassIndex; }
            set 
            {
                selectedClassIndex = value;

                // ClassList is projected from FeeClassSectionList in order, so the index locates
                // the class record directly.
                if(SelectedClassIndex != -1 && FeeClassSectionList != null && FeeClassSectionList.Any())
                {
                    this.IsClassLabelVisible = false;

                    var selectedclass = FeeClassSectionList.ElementAt(SelectedClassIndex);

                    ClassID = selectedclass.InstanceClassificationId;

                    // The class's sections become the section picker's items, in the order
                    // SelectedSectionIndex later depends on.
                    SectionList = new ObservableCollection<string>(selectedclass.Section.Select(x => x.SubClassficationName).ToList());
                    this.IsSectionEnable = true;
                }
                else
                {
                    // Without a class, the section list is cleared and its picker disabled, since
                    // sections are only known per class.
                    this.IsClassLabelVisible = true;

                    if (this.SectionList != null)
                    {
                        this.SectionList = null;
                    }

                    this.IsSectionEnable = false;
                }


                this.IsListVisible = false;
                this.OnPropertyChanged("SelectedClassIndex");
            }
        }
         

        int selectedSectionIndex;
        public int SelectedSectionIndex
        {
            get { return selectedSectionIndex; }
            set
            {
                selectedSectionIndex = value;
                if(SelectedSectionIndex != -1)
                {
                    this.IsSectionLabelVisible = false;
                    
                    // The section is resolved through the class whose ID equals ClassID, then by
                    // position in its Section list; if no class has that ID, the null-conditional
                    // chain yields null and SecId becomes 0.
                    SecId = this.FeeClassSectionList.Where(x => x.InstanceClassificationId == this.ClassID).Select(x => x.Section).ToList().FirstOrDefault()?.ElementAt(selectedSectionIndex).InstanceSubClassificationId ?? 0;
                }
                else
                {
                    this.SecId = 0;
                    this.IsSectionLabelVisible = true;
                }
                
                this.IsListVisible = false;
                this.OnPropertyChanged("SelectedSectionIndex");
            }
        }

        /// <summary>
        /// Each ID setter raises its change and then copies the value into the shared
        /// IDForFeeManagement holder, so the holder matches the last value set here, including the
        /// 0 resets.
        /// </summary>
        int academicYearID;
        public int AcademicYearID
        {
            get
            {
                return academicYearID;
            }
            set
            {
                try
                {
                    academicYearID = value;
                    this.OnPropertyChanged("AcademicYearID");
                    IDForFeeManagement.AcaId = AcademicYearID;
                }
                catch (Exception ex)
                {
                }

            }
        }

         

        private int classID;
        public int ClassID
        {
            get 
            {
                return classID;
            }
            set
            {
                this.classID = value; 
                this.OnPropertyChanged("ClassID");
                IDForFeeManagement.ClassId = ClassID;
            }
        }

        private int secId;
        public int SecId
        {
            get 
            {
                return secId;
            }
            set
            {
                this.secId = value; 
                this.OnPropertyChanged("SecId");
                IDForFeeManagement.SectionId = SecId;
            }
        }

        private int termId;
        public int TermId
        {
            get
            {
                return termId;
            }
            set
            {
                this.termId = value;
                this.OnPropertyChanged("TermId");
                IDForFeeManagement.termId = TermId;
            }
        }

        int typeId;
        public int TypeId
        {
            get { return typeId; }
            set
            { 
                typeId = value;
                this.OnPropertyChanged("TypeId");
                IDForFeeManagement.typeId = TypeId;
            }
        }

        Command viewCommand;
        public Command ViewCommand
        {
            get
            {
                // Commands are created on first access and cached, so every binding gets the same
                // instance.
                return viewCommand ?? (viewCommand = new Command((obj) =>
                {
                    ViewCommandExecute(obj);
                }));
            }
        }

        Command searchCommand;
        public Command SearchCommand
        {
            get
            {
                return searchCommand ?? (searchCommand = new Command(() =>
                {
                    SearchCommandExecute();
                }));
            }
        }

        public void ViewCommandExecute(object obj)
        {
            try
            {
                // With as, any parameter that is not a ClassFee stores null; the row is put in the
                // session before navigation so it is already there when the detail page is
                // created.
                Session.Instance.objSelectStd = obj as ClassFee;
                Navigation.Push(ViewFactory.CreatePage<SectionFeeSummeryRepoertViewModel>());

            }
            catch (Exception ex)
            {
                Logger.SendErrorLog(ex);
            }
        }

        public async void GetAcedimicYear()
        {
            try
            {
                // When offline the method alerts and returns; the finally block still runs, so
                // HideProgress is called although ShowProgress was not.
                if (!NetworkProvider.IsAvailable())
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                    return;
                }

                ProgressDialog.ShowProgress("Loading...");

                var afarAcademicList = await RepositoryInitiator<IUserRepository>.Instance.GetAcademicYear();

                // Lists are replaced only on a success status with at least one year; otherwise
                // they stay null and SelectedYearIndex treats every pick as no selection.
                if (afarAcademicList.Status == (int)ResponseStatus.Success && afarAcademicList.Data != null && afarAcademicList.Data.Count() > 0)
                {
                    this.AcademicYearList = new ObservableCollection<AcademicYear>(afarAcademicList.Data);

                    // Year is the year picker's item source and must keep the order of
                    // AcademicYearList for the index lookups in SelectedYearIndex.
                    Year = new ObservableCollection<string>(AcademicYearList.Select(x => x.Years).ToList());
                }
            }
            catch (Exception ex)
            {
                Logger.SendErrorLog(ex);
            }
            finally
            {
                ProgressDialog.HideProgress();
            }
        }

        public void GetTerm(string selectedyear)
        {
            try
            {
                // Takes the Term collection of the first academic year whose Years string equals
                // the selected one.
                this.TermsList = new ObservableCollection<Term>(AcademicYearList?.Where(x => x.Years == selectedyear)?.Select(y => y.Term).FirstOrDefault());

                this.YearTermList = TermsList?.Select(x => x.TermName).ToList();
            }
            catch (Exception ex)
            {
                Logger.SendErrorLog(ex);
            }
        }

        public async void GetClassSection()
        {
            try
            {
                if (!NetworkProvider.IsAvailable())
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                    return;
                }

                ProgressDialog.ShowProgress("Loading...");

                // Sends the academic year ID that SelectedYearIndex set just before calling this
                // method.
                var feeClassSection = await RepositoryInitiator<IUserRepository>.Instance.GetFeeClassSection(this.AcademicYearID);

               
                // Only the data is tested here: an empty or missing result leaves the previous
                // class lists as they were.
                if (feeClassSection.Data !=null && feeClassSection.Data.Count >0)
                {
                    FeeClassSectionList = new ObservableCollection<ClassSection>(feeClassSection.Data);

                    ClassList = new ObservableCollection<string>(FeeClassSectionList.Select(x => x.ClassificationName).ToList());
                }
            }
            catch (Exception ex)
            {
                Logger.SendErrorLog(ex);
            }
            finally
            {
                ProgressDialog.HideProgress();
            }
        }

        public async void SearchCommandExecute()
        {
            try
            {
                if (!NetworkProvider.IsAvailable())
                {
                    await Utilities.ShowOkAlertAsync("The Internet connection appears to be offline.");
                    return;
                }

                ProgressDialog.ShowProgress("Loading...");

                // Filters not chosen go as 0, since every ID starts at 0 and is reset to 0 when a
                // higher-level picker changes.
                var summearyRepo = await RepositoryInitiator<IUserRepository>.Instance.GetClassList(this.ClassID,this.SecId,this.AcademicYearID,this.TermId,this.TypeId);

                if (summearyRepo.Data != null && summearyRepo.Data.Count>0)
                {
                    this.IsListVisible = true;
                    // Only the first record is read; it supplies both the rows and the three
                    // totals.
                    ClassFeeList = new ObservableCollection<ClassFee>(summearyRepo.Data.FirstOrDefault().ClassFee);

                    this.SumTotal = summearyRepo.Data.FirstOrDefault().SumTotal;

                    this.SumDue = summearyRepo.Data.FirstOrDefault().SumDue;

                    this.SumPaid = summearyRepo.Data.FirstOrDefault().SumPaid;

                   
                }
                else
                {
                    // An empty result leaves the previous rows and totals unchanged.
                    Utilities.ShowOkAlert("No records found.");
                }
            }
            catch (Exception ex)
            {
                Logger.SendErrorLog(ex);
            }
            finally
            {
                ProgressDialog.HideProgress();
            }
        }
    }
}
