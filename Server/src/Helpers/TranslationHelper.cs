using System;
using System.Collections.Generic;
using System.Linq;
using Infra.General_Classes;
using Infra.Information;

namespace Server.Helpers
{
    /// <summary>
    /// Looks up interface text in DataStore.TranslationDictionary by a normalised key.
    /// </summary>
    public static class TranslationHelper
    {
        #region Members
        /// <summary>
        /// Loaded from the document database when the class is first used.
        /// </summary>
        private static List<NameValueString> _misTranslation = 
            DatabaseAccessors.DocumentDataBaseAPI.LoadDocuments<NameValueString>("MisTranslations");
        #endregion

        public static string Translate(string key)
        {
            // With no dictionary, or with a null or empty key, the key is returned unchanged.
            if (DataStore.TranslationDictionary == null || string.IsNullOrEmpty(key)) return key;

            // first we lower case and remove whitespace from the key since the translation dictionary is indexed
            // accordingly. Thereafter the translation text or the string is returned
            string keytemp = key.ToLower()
                .Replace(" ", "")
                .Replace(".", "")
                .Replace(Environment.NewLine, "")
                .Trim();

            if (DataStore.TranslationDictionary.ContainsKey(keytemp))
            {
                return DataStore.TranslationDictionary[keytemp];
            }

            // In translation-test mode, missing keys are wrapped in asterisks so that untranslated
            // text shows up on screen.
            if (MachineInfo.IsZalvefenTranslationTest) return "*" + key + "*";

            // else it is neither and the input text is returned to the caller
            return key;
        }
    }
}
