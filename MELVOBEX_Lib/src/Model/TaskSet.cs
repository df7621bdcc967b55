/*
 * Bindable list of Task items that raises change notifications.
 */
using System.ComponentModel;

using MELVOBEX.Model.Val;

namespace MELVOBEX.Model
{
	public class TaskSet : BindingList<Task>
	{
		public TaskSet() { }
	}
}
