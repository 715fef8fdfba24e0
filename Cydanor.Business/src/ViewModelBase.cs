/*
 * Supplies the INotifyPropertyChanged event that StudentDetails inherits, raising PropertyChanged
 * for a named property.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Cydanor.Business
{
	public abstract class ViewModelBase : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// With no argument, CallerMemberName fills in the calling member's name; StudentDetails
		/// passes its names explicitly.
		/// </summary>
		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
		    // Copying the delegate first means a handler removed between the null check and the
		    // call can't cause a NullReferenceException.
		    PropertyChangedEventHandler handler = PropertyChanged;
			if (handler == null)
				return;
		
		    handler(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
