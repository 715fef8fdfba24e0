/*
 * Copies the question and answer of the FAQ item selected in the shared session into bindable
 * properties, whose setters raise change notifications so a bound page shows them.
 */
using Cydanor.Business;
using Xamarin.Forms;
namespace Cydanor
{
    public class FAQDetailViewModel : ViewModelBase
    {
        private string question;
        private string questionAnswer;

        public string Question
        {
            get { return question; }
            set
            {
                question = value;
                OnPropertyChanged("Question");
            }

        }

        public string QuestionAnswer
        {

            get { return questionAnswer; }

            set
            {
                questionAnswer = value;
                OnPropertyChanged("QuestionAnswer");
            }
        }
        public FAQDetailViewModel()
        {
            TitleName = "FAQ";
            // The selection is read once, here, so it must be set before construction; a null
            // selection makes this line throw.
            Question = Session.Instance.SelectedFAQItem.Question;
            QuestionAnswer = Session.Instance.SelectedFAQItem.Answer;
        }
    }
}
