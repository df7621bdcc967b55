using System.ComponentModel;

using MELVOBEX.Model.Val;

namespace MELVOBEX.Model
{
	/// <summary>
	/// Bindable list of Task objects; adds nothing beyond BindingList.
	/// </summary>
	[System.Reflection.DefaultMember("Item")]
	public class TaskSet : BindingList<Task>
	{
		public TaskSet() { }
	}
}
