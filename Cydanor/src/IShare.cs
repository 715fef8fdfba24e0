/*
 * Platform sharing of a subject, a message text and an image.
 */
using Xamarin.Forms;

namespace Cydanor
{
    public interface IShare
    {
        void Share(string subject, string message, ImageSource image);
    }
}
