/*
 * Maps one translation row onto a TranslationBase, which holds a control name, its text in several
 * languages and font settings. Every column except TranslationsID is optional: when a column is
 * absent or null, the language texts other than English become empty strings, Max_Width and
 * Font_Size become -1, and the other properties keep their C# defaults.
 */
using System;
using System.Linq;
using System.Data;

namespace Infra.DatabaseObjects
{
    /// <summary>
    /// Plain data holder whose values come from the row constructor or from callers through the
    /// public setters.
    /// </summary>
    public class TranslationBase
    {
        public int TranslationsID { get; set; }
        public string Controller_Name { get; set; }
        public double? Max_Width { get; set; }
        public string English { get; set; }
        public string German { get; set; }
        public string Dutch { get; set; }
        public string French { get; set; }
        public string Swedish { get; set; }
        public string Norwegian { get; set; }
        public string Danish { get; set; }
        public string Italian { get; set; }
        public string Spanish { get; set; }
        public string Font_Weight { get; set; }
        public string Font_Family { get; set; }
        public string Font_Style { get; set; }
        public string Font_Stretch { get; set; }
        public double? Font_Size { get; set; }
        public bool? English_Validation { get; set; }
        public string English_Update { get; set; }
        public bool For_Transleted { get; set; }
        public bool? First_Validation { get; set; }

        public TranslationBase() { }

        /// <summary>
        /// There is no try block here, so exceptions from parsing or casting reach the caller as
        /// they are.
        /// </summary>
        public TranslationBase(DataRow dataRow)
        {            
            // TranslationsID is required: a missing column makes the indexer throw, and a null
            // value turns into an empty string that int.Parse rejects with FormatException.
            // Parsing the text accepts any integer column type.
            TranslationsID = int.Parse(dataRow["TranslationsID"].ToString());

            if (dataRow.Table.Columns.Contains("Controller_Name") && dataRow["Controller_Name"] != DBNull.Value)
                 Controller_Name = dataRow["Controller_Name"].ToString();
            else Controller_Name = "";

            // After this constructor Max_Width is never null: a missing or null column gives -1.
            // The value round-trips through ToString and double.Parse, both using the current
            // culture, so 12.5 comes back as 12.5.
            if (dataRow.Table.Columns.Contains("Max_Width") && dataRow["Max_Width"] != DBNull.Value)
                Max_Width = double.Parse(dataRow["Max_Width"].ToString());
            else Max_Width = -1;

            // English has no else branch, so it stays null when absent, unlike the other
            // languages, which fall back to an empty string.
            if (dataRow.Table.Columns.Contains("English") && dataRow["English"] != DBNull.Value)
                English = dataRow["English"].ToString();

            if (dataRow.Table.Columns.Contains("German") && dataRow["German"] != DBNull.Value)
                German = dataRow["German"].ToString();
            else German = "";

            if (dataRow.Table.Columns.Contains("Dutch") && dataRow["Dutch"] != DBNull.Value)
                Dutch = dataRow["Dutch"].ToString();
            else Dutch = "";

            if (dataRow.Table.Columns.Contains("French") && dataRow["French"] != DBNull.Value)
                French = dataRow["French"].ToString();
            else French = "";

            if (dataRow.Table.Columns.Contains("Swedish") && dataRow["Swedish"] != DBNull.Value)
                Swedish = dataRow["Swedish"].ToString();
            else Swedish = "";

            if (dataRow.Table.Columns.Contains("Norwegian") && dataRow["Norwegian"] != DBNull.Value)
                Norwegian = dataRow["Norwegian"].ToString();
            else Norwegian = "";

            if (dataRow.Table.Columns.Contains("Danish") && dataRow["Danish"] != DBNull.Value)
                Danish = dataRow["Danish"].ToString();
            else Danish = "";

            if (dataRow.Table.Columns.Contains("Italian") && dataRow["Italian"] != DBNull.Value)
                Italian = dataRow["Italian"].ToString();
            else Italian = "";

            if (dataRow.Table.Columns.Contains("Spanish") && dataRow["Spanish"] != DBNull.Value)
                Spanish = dataRow["Spanish"].ToString();
            else Spanish = "";

            // The font strings stay null when absent, with no empty-string fallback.
            if (dataRow.Table.Columns.Contains("Font_Weight") && dataRow["Font_Weight"] != DBNull.Value)
                Font_Weight = dataRow["Font_Weight"].ToString();

            if (dataRow.Table.Columns.Contains("Font_Family") && dataRow["Font_Family"] != DBNull.Value)
                Font_Family = dataRow["Font_Family"].ToString();

            if (dataRow.Table.Columns.Contains("Font_Style") && dataRow["Font_Style"] != DBNull.Value)
                Font_Style = dataRow["Font_Style"].ToString();

            if (dataRow.Table.Columns.Contains("Font_Stretch") && dataRow["Font_Stretch"] != DBNull.Value)
                Font_Stretch = dataRow["Font_Stretch"].ToString();

            // Uses the same -1 fallback and culture-based round trip as Max_Width.
            if (dataRow.Table.Columns.Contains("Font_Size") && dataRow["Font_Size"] != DBNull.Value)
                Font_Size = double.Parse(dataRow["Font_Size"].ToString());
            else Font_Size = -1;

            // The boolean columns must hold boxed bool values, as SQL bit columns do; the nullable
            // ones stay null when absent, while For_Transleted stays false.
            if (dataRow.Table.Columns.Contains("English_Validation") && dataRow["English_Validation"] != DBNull.Value)
                English_Validation = (bool)dataRow["English_Validation"];

            if (dataRow.Table.Columns.Contains("English_Update") && dataRow["English_Update"] != DBNull.Value)
                English_Update = dataRow["English_Update"].ToString();

            if (dataRow.Table.Columns.Contains("For_Transleted") && dataRow["For_Transleted"] != DBNull.Value)
                For_Transleted = (bool)dataRow["For_Transleted"];

            if (dataRow.Table.Columns.Contains("First_Validation") && dataRow["First_Validation"] != DBNull.Value)
                First_Validation = (bool)dataRow["First_Validation"];


        }


    }
}
