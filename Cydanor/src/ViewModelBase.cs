/*
 * Adds what every page view model shares on top of Business.ViewModelBase. The title and the back
 * and home button flags raise change notifications so the header updates, and both buttons start
 * visible. The two commands are created on first read, reused afterwards, and move through the
 * Navigation object set on the model. A static method switches the session language and stores its
 * name and tag.
 */
using Cydanor.Business;
using FactoryLib;
using Xamarin.Forms;

namespace Cydanor
{
    /// <summary>
    /// Base of the app's view models: the header bar's title and buttons, and the navigation that
    /// ViewFactory.CreatePage hands in.
    /// </summary>
    public class ViewModelBase : Business.ViewModelBase
    {
        #region Properties

        /// <summary>
        /// Must be set before either button command runs; otherwise the command lambda dereferences
        /// null and throws.
        /// </summary>
        public PageNavigation Navigation { get; set; }

        string titleName;
        public string TitleName
        {
            get { return titleName; }
            set
            {
                titleName = value;
                OnPropertyChanged(nameof(TitleName));
            }
        }

        bool isBackbtnVisible = true;
        public bool IsBackbtnVisible
        {
            get { return isBackbtnVisible; }
            set
            {
                isBackbtnVisible = value;
                OnPropertyChanged(nameof(IsBackbtnVisible));
            }
        }

        bool isHomebtnVisible = true;
        public bool IsHomebtnVisible
        {
            get { return isHomebtnVisible; }
            set
            {
                isHomebtnVisible = value;
                OnPropertyChanged(nameof(IsHomebtnVisible));
            }
        }

        #endregion

        #region Commands

        Command backButtonCommand;
        public Command BackButtonCommand => backButtonCommand ?? (backButtonCommand = new Command(() => Navigation.Pop()));

        Command homeButtonCommand;
        public Command HomeButtonCommand => homeButtonCommand ?? (homeButtonCommand = new Command(() => Navigation.PopToRoot()));

        #endregion

        /// <summary>
        /// Makes the language current and stores it: its tag goes with every later request.
        /// </summary>
        public static void ChangeLanguage(string languageName, string languageTag)
        {
            Session.Instance.Language = languageTag;
            DependencyService.Get<IUserPreferences>().SetString(Constants.LanguageName, languageName);
            DependencyService.Get<IUserPreferences>().SetString(Constants.LanguageTag, languageTag);
        }
    }
}
