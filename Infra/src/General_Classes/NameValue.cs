namespace Infra.General_Classes
{
    /// <summary>
    /// A named integer parameter of a BIT (input or output).
    /// </summary>
    public class NameValue
    {
        public string Name { get; set; }
        public int Value { get; set; }

        public NameValue()
        {
        }

        public NameValue(string name, int value)
        {
            Name = name;
            Value = value;
        }
    }
}
