using MELVOBEX.Model;

namespace MELVOBEX
{
    /// <summary>
    /// コマンド受信処理通知ハンドラ
    /// </summary>
    public delegate void OnEndOfReceiveHandler(string statusMessage, RSCommand command);
}
