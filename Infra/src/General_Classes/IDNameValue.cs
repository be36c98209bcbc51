using Newtonsoft.Json;
using System;

namespace Infra.General_Classes
{
    /// <summary>
    /// Object for holding ID, Name and Value thats will be presented later on
    /// In a combobox as example
    /// </summary>
    [Serializable]
    public class IDNameValue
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
        public int Value { get; set; }
        public string StringValue { get; set; }

        #endregion
        #region Ctor

        /// <summary>
        /// Default ctor, needed for JSON serializer
        /// </summary>
        [JsonConstructor]
        public IDNameValue()
        {
            // Json.NET uses this constructor among the overloads. All strings start empty rather
            // than null.
            ID = 0;
            Name = "";
            Value = 0;
            StringValue = "";
        }

        /// <summary>
        /// Parametered ctor
        /// </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        public IDNameValue(int id, string name)
        {
            ID = id;
            Name = name;
            Value = 0;
            StringValue = "";
        }

        /// <summary>
        /// Paramerti ctor
        /// </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public IDNameValue(int id, string name, int value)
        {
            // StringValue is left null here, unlike in the other overloads.
            ID = id;
            Name = name;
            Value = value;
        }

        /// <summary>
        /// Param ctor
        /// </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="stringValue"></param>
        public IDNameValue(int id, string name, string stringValue)
        {
            // Value keeps its default of 0.
            ID = id;
            Name = name;
            StringValue = stringValue;
        }

        /// <summary>
        /// Param ctor
        /// </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="stringValue"></param>
        public IDNameValue(int id, string name, int value, string stringValue)
        {
            ID = id;
            Name = name;
            Value = value;
            StringValue = stringValue;
        }

        /// <summary>
        /// Copy ctor
        /// </summary>
        public IDNameValue(IDNameValue iDNameValue)
        {
            // The source must be non-null. Copying strings shares immutable values, so the copy is
            // independent.
            ID = iDNameValue.ID;
            Name = iDNameValue.Name;
            Value = iDNameValue.Value;
            StringValue = iDNameValue.StringValue;
        }


        #endregion

        public override string ToString()
        {
            // ID 3, Name "A" and Value 5 give "3.A=5". StringValue is not shown.
            return $"{ID}.{Name}={Value}";
        }
    }
}
