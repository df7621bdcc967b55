/*
 * Base for every command: holds a name and a type label as plain settable properties with no
 * checks; subclasses such as Infrared fill in the type label in their constructors.
 */
using System;
using System.Xml.Serialization;

namespace MELVOBEX.Model.Val
{
	// Generic class for Commands
	public class Command
	{
		private string name;
        private string type;

		// Constructor
		public Command()
		{
		}

		// Name property
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }

        // Type attribute
        public string Type
        {
            get
            {
                return this.type;
            }
            set
            {
                this.type = value;
            }
        }
	}
}
