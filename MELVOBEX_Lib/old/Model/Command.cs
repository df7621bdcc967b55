/*
 * Base for the command types. It holds only a Name, which stays null until set; subclasses show it
 * in ToString.
 */
namespace MELVOBEX.Model
{
    /// <summary>
    /// コマンドの基底クラス
    /// </summary>
    public class Command
    {
        /// <summary>
        /// コマンドの名称
        /// </summary>
        private string m_Name;

        public Command()
        {
        }

        public string Name
        {
            get { return this.m_Name; }
            set { this.m_Name = value; }
        }
    }
}
