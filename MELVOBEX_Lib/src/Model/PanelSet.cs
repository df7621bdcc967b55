/*
 * Bindable list of Panel items that raises change notifications.
 */
using System.ComponentModel;

using MELVOBEX.Model.Val;

namespace MELVOBEX.Model
{
	public class PanelSet : BindingList<Panel>
	{
		public PanelSet() { }
	}
}
