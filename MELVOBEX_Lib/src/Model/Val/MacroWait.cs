/*
 * Marks a pause step in a macro; the list shows it as "(Wait)" and its Count starts at 1.
 */
using System;

namespace MELVOBEX.Model.Val
{
	class MacroWait
	{
		private int count;

		public MacroWait()
		{
			this.count = 1;
		}

		public override String ToString()
		{
			return "(Wait)";
		}

		public int Count
		{
			get
			{
				return count;
			}
			set
			{
				count = value;
			}
		}
	}
}
