/*
 * A binding list of RSMacro items; it adds no members beyond the Item default-member attribute.
 */
using System.Reflection;

namespace MELVOBEX.Model
{
    /// <summary>
    /// RS操作マクロのリストを表現するクラス
    /// </summary>
    [DefaultMemberAttribute("Item")]
    public class RSMacroSet : System.ComponentModel.BindingList<RSMacro>
    {
        public RSMacroSet() { }
    }
}
