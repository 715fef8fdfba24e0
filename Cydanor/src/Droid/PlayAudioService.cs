/*
 * Plays a streamed audio URL with one Android MediaPlayer, toggling play and pause on repeated
 * calls and tracking that state only through a call counter.
 */
using Android.Media;

using Cydanor.Droid;
using Xamarin.Forms;
using Cydanor;

[assembly: Dependency(typeof(PlayAudioService))]
namespace Cydanor.Droid
{
    public class PlayAudioService :  IPlayAudio
    {
      
         /// <summary>
         /// Zero means no player yet, odd means playing and even nonzero means paused: calls 1, 2,
         /// 3 and 4 start, pause, resume and pause.
         /// </summary>
         int clicks = 0;
        MediaPlayer player;



        public PlayAudioService()
        {

        }

        public bool Play_Pause(string url)
        {

            if (clicks == 0)
            {
                player = new MediaPlayer();
                player.SetDataSource(url);
                player.SetAudioStreamType(Stream.Music);
                player.PrepareAsync();
                // Playback begins only once preparation finishes, because the stream is prepared
                // asynchronously.
                player.Prepared += (sender, e) => { player.Start(); };
                clicks = clicks + 1;
            }


            else if (clicks % 2 != 0)
            {
                player.Pause();
                clicks = clicks + 1;
            }

            else
            {
                player.Start();

                clicks = clicks + 1;

            }
            return true;

        }

        public bool Stop(bool val)
        {
            if (player != null)
            {
                player.Stop();

                // Resetting the counter makes the next Play_Pause build a new player instead of
                // resuming this one.
                clicks = 0;
            }

            return true;

        }

    }
}
