/*
 * Hides this page's navigation bar, builds the XAML controls, then listens for four messages from
 * ManagementAttendanceReportViewModel. Each message makes one named picker drop its focus.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace Cydanor
{
    public partial class ManagementAttendanceReport : ContentPage
    {
        public ManagementAttendanceReport()
        {
            // The attached property is set on this page only, so other pages in the same
            // navigation stack keep their bars.
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // A handler runs only when the message name and the sender type both match, so a
            // misspelled name reaches nothing.
            MessagingCenter.Subscribe<ManagementAttendanceReportViewModel>(this, "ReportPickerSelected", HandleActionForReport);
            MessagingCenter.Subscribe<ManagementAttendanceReportViewModel>(this, "SectionPickerSelect", HandleActionForSectionPicker);
            MessagingCenter.Subscribe<ManagementAttendanceReportViewModel>(this, "TypePickerSelected", HandleActionForTypePicker);
            MessagingCenter.Subscribe<ManagementAttendanceReportViewModel>(this, "ClassPickerSelect", HandleActionForClassPicker);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        /// <summary>
        /// The sending view model is ignored; only this page's own picker is touched.
        /// </summary>
        private void HandleActionForReport(ManagementAttendanceReportViewModel obj)
        {
            ReportPicker.Unfocus();
        }

        private void HandleActionForClassPicker(ManagementAttendanceReportViewModel obj)
        {
            ClassPicker.Unfocus();
        }

        private void HandleActionForSectionPicker(ManagementAttendanceReportViewModel obj)
        {
            SectionPicker.Unfocus();
        }

        private void HandleActionForTypePicker(ManagementAttendanceReportViewModel obj)
        {
            TypePicker.Unfocus();
        }
    }
}
