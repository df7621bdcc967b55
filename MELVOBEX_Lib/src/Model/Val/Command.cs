/*
 * Base command with a name and a free-form type label; Infrared sets that label in its
 * constructor.
 */
using System;

namespace MELVOBEX.Model.Val
{
	public class Command
	{
		private string name;
		private string type;

		public Command()
		{

		}

		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}

		public string Type
		{
			get
			{
				return type;
			}
			set
			{
				type = value;
			}
		}
	}
}
