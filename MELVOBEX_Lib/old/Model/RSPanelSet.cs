/*
 * A binding list of RSPanel items; it adds no members beyond the Item default-member attribute.
 */
using System.ComponentModel;
using System.Reflection;

namespace MELVOBEX.Model
{
    /// <summary>
    /// RS操作パネルのリストを表現するクラス
    /// </summary>
    [DefaultMemberAttribute("Item")]
    public class RSPanelSet : BindingList<RSPanel>
    {
        public RSPanelSet() { }
    }
}
