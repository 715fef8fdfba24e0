/*
 * Derives a map control from the GoogleMaps Map type and adds no members or behavior of its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;


namespace Cydanor
{
    public class CustomMap : Map
    {
        public CustomMap()
        {
        }
    }
}
