/*
 * Bindable list of Timer items that raises change notifications.
 */
using System.ComponentModel;

using MELVOBEX.Model.Val;

namespace MELVOBEX.Model
{
	public class TimerSet : BindingList<Timer>
	{
		public TimerSet() { }
	}
}
