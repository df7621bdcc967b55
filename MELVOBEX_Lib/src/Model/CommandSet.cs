using System;
using System.ComponentModel;

using MELVOBEX.Model.Val;

namespace MELVOBEX.Model
{
	/// <summary>
	/// A bindable list of Command objects, also used as the drag-and-drop payload type between
	/// windows.
	/// </summary>
	public class CommandSet : BindingList<Command>, ITypedList
	{
		/// <summary>
		/// Bound views show the properties every command has, whatever type comes first.
		/// </summary>
		public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
		{
			return TypeDescriptor.GetProperties(typeof(Command));
		}

		public string GetListName(PropertyDescriptor[] listAccessors)
		{
			return typeof(Command).Name;
		}

		public CommandSet()
		{
		}

		/// <summary>
		/// Compares the exact runtime type, so a subclass of the given type does not count as a
		/// match.
		/// </summary>
		public bool Contains(Type type)
		{
			foreach (Command c in this)
			{
				if (c.GetType() == type)
				{
					return true;
				}
			}
			return false;
		}
	}
}
