/*
 * A panel button that adds only a string, macroName, to what PanelButton holds.
 */
namespace MELVOBEX.Model.Val
{
    public class MacroButton : PanelButton
    {
        string m_macroName;

        public string macroName
        {
            set
            {
                m_macroName = value;
            }
            get { return m_macroName; }
        }
    }
}
