using MELVOBEX.Model;

namespace MELVOBEX
{
    /// <summary>
    /// 状態テキスト変更通知ハンドラ
    /// </summary>
    public delegate void OnStatusTextChangeHandler(string statusText);

    /// <summary>
    /// 送信出力先ウインドウ変更通知ハンドラ
    /// </summary>
    /// <param name="idx">出力先ウインドウ格納リストにおいて選択状態にあるウインドウのインデックス</param>
    public delegate void OnOutPortSelectionChangeHandler(int idx);
}
