using System;

namespace Infra.General_Classes
{
    /// <summary>
    /// Object for holding ID, Name and Value thats will be presented later on
    /// In a combobox as example
    /// </summary>
    [Serializable]
    public class IDNameStringValue
    {
        #region Properties

        /// <summary>
        /// Unique Id
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// Potentaialy the same property like code or DisplayMember
        /// may represent move defenition of ID like id of A 
        /// but name Kdam for example
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// the Hidden value
        /// </summary>
        public string Value { get; set; }
        #endregion
        #region Ctor

        /// <summary>
        /// Parametered ctor
        /// </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public IDNameStringValue(int id, string name, string value = "")
        {
            // This is the only constructor, so id and name are always required. Value defaults to
            // an empty string.
            ID = id;
            Name = name;
            Value = value;
        }

        #endregion
    }
}
