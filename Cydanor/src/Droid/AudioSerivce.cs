/*
 * Plays audio from a URL through a single MediaPlayer, with a click counter deciding what each
 * call does. The first call creates, prepares and starts the player; later calls alternate between
 * pausing and resuming. Stop halts playback and resets the counter, so the next call builds a new
 * player.
 */
using Android.Media;
using Java.IO;

namespace Cydanor.Droid
{
    public class AudioSerivce : IAudio
    {
        int clicks=0;

        MediaPlayer player = null;

        public  AudioSerivce()
        {
           
        }

        public bool Play_Pause(string url)
        {

            if (clicks == 0)
            {

                player = new MediaPlayer();


                player.SetDataSource(url);

                //Set player to begin
                player.SetAudioStreamType(Stream.Music);

                //Start Music
                player.Prepared += (sender, args) => player.Start();
                // Start runs from the Prepared handler once asynchronous preparation finishes.
                player.PrepareAsync();

                clicks++;

            }
            else if (clicks % 2 != 0)
            {
                player.Pause();
                clicks++;

            }

           else
            {
                player.Start();
                clicks++;

            }
         
            return true;
        }

        public bool Stop(bool val)
        {
            player.Stop();
            clicks = 0;
            return true;
        }
    }
}
