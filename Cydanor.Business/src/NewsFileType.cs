/*
 * Names the kinds of news attachment; NoDocument is 0, which makes it the default value.
 */
namespace Cydanor.Business
{
    public enum NewsFileType
    {
        NoDocument,
        Image,
        Document,
        Audio,
        Video,
        YouTubeVideo
    }
}
