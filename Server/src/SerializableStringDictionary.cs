/*
 * Lets a StringDictionary be written to and read from XML: each entry becomes a "Pair" element
 * with Name and Value attributes, and reading puts those pairs back.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Xml.Serialization;

namespace Server
{
    /// <summary>
    /// Helper class that allows WriteXML/ReadXml functionality 
    /// to user setting file.
    /// </summary>
    public class SerializableStringDictionary : StringDictionary, IXmlSerializable
    {
        /// <summary>
        /// Returning null is the usual value when IXmlSerializable supplies no schema.
        /// </summary>
        public System.Xml.Schema.XmlSchema GetSchema()
        { return null; }
        public void ReadXml(System.Xml.XmlReader reader)
        {
            // Reads until the end element named after the runtime class name, so the wrapper
            // element must carry that name.
            while (reader.Read() && (reader.NodeType != System.Xml.XmlNodeType.EndElement
                || reader.LocalName != this.GetType().Name))
            {
                var key = reader["Name"];
                // Any node in the loop without a Name attribute throws, including whitespace nodes
                // if the reader reports them.
                if (key == null) throw new FormatException();
                var value = reader["Value"];

                // StringDictionary keys are case-insensitive, so a later pair with the same name
                // overwrites an earlier one.
                this[key] = value;
            }
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            foreach (DictionaryEntry kvp in this)
            {
                writer.WriteStartElement("Pair");
                writer.WriteAttributeString("Name", (string)kvp.Key);
                writer.WriteAttributeString("Value",
                (string)(kvp.Value));
                writer.WriteEndElement();
            }
        }
    }
}
