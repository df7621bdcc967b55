/*
 * Bindable list of address strings that notifies bound controls of changes.
 */
using System;
using System.ComponentModel;

namespace MELVOBEX.Model
{
	public class AddressHistory : BindingList<String>
	{
		public AddressHistory() { }
	}
}
