/*
 * Declares the notification delegate types. Each passes only plain values (status text, an index,
 * a button handle, an address with an index, or a log level with a message), so subscribers
 * receive no sender or event-argument object.
 */
using MELVOBEX.Model;

namespace MELVOBEX
{
    /// <summary>
    /// 状態テキスト変更通知ハンドラ
    /// </summary>
    public delegate void OnChangeStatusTextHandler(string statusText);

    /// <summary>
    /// 送信出力先ウインドウ変更通知ハンドラ
    /// </summary>
    /// <param name="idx">出力先ウインドウ格納リストにおいて選択状態にあるウインドウのインデックス</param>
    public delegate void OnOutPortSelectionChangeHandler(int idx);

    public delegate void ControlLogHandler(int logLevel, string message);

    public delegate void OnExecuteSendCommandHandler(int idx);

    public delegate void OnPanelButtonChangeHandler(System.IntPtr btnHandle);

    public delegate void OnConnectionChangeHandler(string address, int idx);

    public delegate void OnCommandSelectionChangeHandler(int idx);

    public delegate void OnUpdateTimerListHandler(int idx);

    public delegate void OnClientRequestHandler(int idxClient, string netReq);
}
