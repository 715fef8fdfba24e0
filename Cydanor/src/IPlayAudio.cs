/*
 * Platform audio playback: toggle play or pause for a URL, or stop it.
 */
namespace Cydanor
{
    public interface IPlayAudio
    {
        bool Play_Pause(string url);
        bool Stop(bool val);
    }
}
