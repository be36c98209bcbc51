namespace Infra.General_Classes
{
    /// <summary>
    /// A named text value, kept as a document (e.g. the "MisTranslations" collection).
    /// </summary>
    public class NameValueString
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
