using System.ComponentModel;

using MELVOBEX.Model.Val;

namespace MELVOBEX.Model
{
	/// <summary>
	/// Bindable list of Macro objects; adds nothing beyond BindingList.
	/// </summary>
	[System.Reflection.DefaultMember("Item")]
	public class MacroSet : BindingList<Macro>
	{
		public MacroSet() { }
	}
}
