/*
 * Exposes the session's WebviewVideoUrl as a bindable VideoUrl. It is read once in the
 * constructor, so the session value must be set before this view model is created.
 */
namespace Cydanor
{
    public class WebviewVideoViewModel : ViewModelBase
    {
        string videoUrl;
        public string VideoUrl
        {
            get { return videoUrl; }
            set
            {
                videoUrl = value;
                OnPropertyChanged(nameof(VideoUrl));
            }
        }
        public WebviewVideoViewModel()
        {
            TitleName = "Webinar";
            VideoUrl = Business.Session.Instance.WebviewVideoUrl;
        }
    }
}
