/*
 * A binding list of RSTask items; it adds no members beyond the Item default-member attribute.
 */
using System.Reflection;

namespace MELVOBEX.Model
{
    /// <summary>
    /// RS操作タスクのリストを表現するクラス
    /// </summary>
    [DefaultMemberAttribute("Item")]
    public class RSTaskSet : System.ComponentModel.BindingList<RSTask>
    {
        public RSTaskSet() { }
    }
}
