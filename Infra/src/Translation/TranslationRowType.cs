/*
 * Holds one translatable string with the layout hints of the control that shows it, and picks its
 * text for a chosen language. The full constructor fills every field, the one-argument constructor
 * fills blanks and zeros around just the source string, and the empty constructor leaves all
 * fields at their defaults. GetTranslatedValue reads the per-language values inherited from
 * TranslationBase and falls back to English.
 */
using Infra.DatabaseObjects;

namespace Infra.Translation
{
    /// <summary>
    /// A row of the translation words that appear in the DLL Forms
    /// </summary>
    public class TranslationRowType : TranslationBase
    {
        #region Fields
        /// <summary>
        /// Defaults to -1 when the full constructor gets no index, but is set to 0 by the
        /// one-argument constructor.
        /// </summary>
        public int Index;
        public string Source_string;
        /// <summary>
        /// Defaults to false in both constructors that fill fields.
        /// </summary>
        public bool Is_update;
        #endregion

        #region // Constructor
        /// <summary>
        /// Constractor of the translation source row (used by the ZalveFen DLL-Form - getting the string all the properties)
        /// </summary>
        /// <param name="index"></param>
        /// <param name="source_string"></param>
        /// <param name="controller_name"></param>
        public TranslationRowType(string source_string, string controller_name, double max_width, string font_weight = "", string font_family = "", string font_style = "", string font_stretch = "", double font_size = 0d, int index = -1, bool is_update = false)
        {
            Index = index;
            Source_string = source_string;
            Controller_Name = controller_name;
            Max_Width = max_width;
            Font_Weight = font_weight;
            Font_Family = font_family;
            Font_Style = font_style;
            Font_Stretch = font_stretch;
            Font_Size = font_size;
            Is_update = is_update;
        }
        /// <summary>
        /// Constractor of the translation source row (used by the ZalveFenLibrary)
        /// </summary>
        /// <param name="source_string"></param>
        public TranslationRowType(string source_string)
        {
            Index = 0;
            Controller_Name = "";
            Source_string = source_string;
            Max_Width = 0;
            Font_Weight = "";
            Font_Family = "";
            Font_Style = "";
            Font_Stretch = "";
            Font_Size = 0;
            Is_update = false;
        }
        /// <summary>
        /// Constractor for sql read method
        /// </summary>
        public TranslationRowType()
        {
        }
        #endregion

        public string GetTranslatedValue(LanguagesType selectedLanguageType)
        {
            // Matches on the enum value's name, so a LanguagesType value whose name has no case
            // here falls through to the English return.
            switch (selectedLanguageType.ToString())
            {
                case "English":
                    return English;
                case "German":
                    // Only an empty string counts as missing: a German value of "" breaks out and
                    // yields English, while a null value is returned as null. The same check
                    // applies to every language case below.
                    if (German != string.Empty) return German;
                    break;
                case "Dutch":
                    if (Dutch != string.Empty) return Dutch;
                    break;
                case "French":
                    if (French != string.Empty) return French;
                    break;
                case "Swedish":
                    if (Swedish != string.Empty) return Swedish;
                    break;
                case "Norwegian":
                    if (Norwegian != string.Empty) return Norwegian;
                    break;
                case "Danish":
                    if (Danish != string.Empty) return Danish;
                    break;
                case "Italian":
                    if (Italian != string.Empty) return Italian;
                    break;
                case "Spanish":
                    if (Spanish != string.Empty) return Spanish;
                    break; 
            }
            // Reached after any break and for unmatched names.
            return English;
        }
    }
}
