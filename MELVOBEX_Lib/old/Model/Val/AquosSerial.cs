namespace MELVOBEX.Model.Val
{
    /// <summary>
    /// Adds nothing beyond the base Command but its Type label.
    /// </summary>
    public class AquosSerial : Command
    {
        public AquosSerial()
        {
            Type = "Aquos Serial";
        }
    }
}
