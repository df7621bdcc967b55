namespace MELVOBEX.Model
{
    /// <summary>
    /// Aquosの制御用シリアルコマンド（？）
    /// </summary>
    public class CmdAquosSerial : Command
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CmdAquosSerial() { }
    }
}
