namespace MELVOBEX.Model.Val
{
    /// <summary>
    /// Adds nothing beyond the base Command.
    /// </summary>
    public class AquosSerial : Command
    {
        public AquosSerial()
        {
        }
    }
}
