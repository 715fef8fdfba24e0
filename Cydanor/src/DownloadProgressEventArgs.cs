/*
 * Event arguments that carry one integer percentage, passed in through the constructor.
 */
using System;

namespace Cydanor
{
    public class DownloadProgressEventArgs : EventArgs
    {
        public int Percent { get; set; }
        public DownloadProgressEventArgs(int percent)
        {
            Percent = percent;
        }
        
    }
}
