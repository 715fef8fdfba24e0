using Xamarin.Forms;

namespace Cydanor
{
    /// <summary>
    /// Picks the chat bubble for a reply in the subject feedback thread. A reply the user wrote
    /// carries its text in OwnReply and uses FeedbackSend (right-hand bubble); a reply from the
    /// school has OwnReply empty, its text in OthersReply, and uses FeedbackReplay (left-hand
    /// bubble).
    /// </summary>
    public class FeedbackTemplateSelector : DataTemplateSelector
    {
        public DataTemplate FeedbackReplay { get; set; }

        public DataTemplate FeedbackSend { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Items that are not a FeedbackReplay, and null, get the reply bubble.
            var reply = item as Cydanor.Business.FeedbackReplay;
            return reply != null && !string.IsNullOrEmpty(reply.OwnReply) ? FeedbackSend : FeedbackReplay;
        }
    }
}
