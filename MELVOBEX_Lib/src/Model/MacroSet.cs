/*
 * Bindable list of Macro objects that raises change notifications.
 */
using System.ComponentModel;

using MELVOBEX.Model.Val;

namespace MELVOBEX.Model
{
	public class MacroSet : BindingList<Macro>
	{
		public MacroSet() { }
	}
}
