/*
 * Declares an Editor subclass that adds no behaviour, only a distinct type.
 */
using System.IO.Compression;
using Cydanor.Business;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Xaml;

namespace Cydanor
{
	public class HtmlEditorClass:Editor{
		public HtmlEditorClass(){}
	}
}
