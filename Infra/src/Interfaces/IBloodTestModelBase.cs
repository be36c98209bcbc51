namespace Infra.Interfaces
{
    /// <summary>
    /// An entry of the blood test view: a description and what the entry model adds to it.
    /// </summary>
    public interface IBloodTestModelBase
    {
        string Description { get; set; }
    }
}
