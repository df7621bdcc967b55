/*
 * A binding list of RSTimer items; it adds no members beyond the Item default-member attribute.
 */
using System.Reflection;

namespace MELVOBEX.Model
{
    /// <summary>
    /// RSタイマーのリストを表現するクラス
    /// </summary>
    [DefaultMemberAttribute("Item")]
    public class RSTimerSet : System.ComponentModel.BindingList<RSTimer>
    {
        public RSTimerSet() { }
    }
}
