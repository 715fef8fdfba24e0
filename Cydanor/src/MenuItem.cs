/*
 * Data for one menu tile, with two read-only values derived from the stored fields for the view to
 * bind to.
 */
using Xamarin.Forms;

namespace Cydanor
{
    /// <summary>
    /// One menu tile; the name shadows Xamarin.Forms.MenuItem for the app's files.
    /// </summary>
    public class MenuItem
    {
        public string Name { get; set; }
        public UriImageSource icon { get; set; }
        public string detail { get; set; }
        public int id { get; set; }
        public bool IsSelected { get; set; }
        public int MenuTypeID { get; set; }
        public string Batch { get; set; }
        public string MenuTextColor { get; set; }
        /// <summary>
        /// The badge shows only for a count that is not null, empty or "0"; "3" shows it, "0" hides
        /// it.
        /// </summary>
        public bool IsBatchVisiable => !string.IsNullOrEmpty(Batch) && Batch != "0";
        /// <summary>
        /// Empty color text falls back to black; anything else goes through Color.FromHex, e.g.
        /// "#1B5E20".
        /// </summary>
        public Color MenuNameColor => string.IsNullOrEmpty(MenuTextColor) ? Color.Black : Color.FromHex(MenuTextColor);
    }
}
