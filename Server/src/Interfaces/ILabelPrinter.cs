namespace Server.Interfaces
{
    /// <summary>
    /// The label printer that prints a robot's production label after its test.
    /// </summary>
    public interface ILabelPrinter
    {
        bool PrintMTDProductionLabel(GlobalVariables.MTDProductionLabel label);
    }
}
