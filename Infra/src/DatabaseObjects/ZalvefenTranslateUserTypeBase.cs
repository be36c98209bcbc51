/*
 * Maps one DataRow from a user table onto flat public fields: user name, password, active flag,
 * tab access, admin rights, per-language permissions and extra feature switches. The DataRow
 * constructor copies a column only when the row's table has it and its value isn't DBNull. A
 * missing or null column leaves the field at its default: null for strings, false for bools, and
 * the zero value of the enum. The parameterless constructor sets nothing, so callers can fill the
 * fields directly.
 */
using System;
using System.Data;

namespace Infra.DatabaseObjects
{
    public class ZalvefenTranslateUserTypeBase
    {
        #region Constructors
        /// <summary>
        /// Column names must match exactly, including spaces and spellings such as "Version
        /// Managemant Tab" and "User Cofirm Version Type". A differently named column is skipped
        /// silently. Bool columns are unboxed by direct cast, so a value that isn't a boxed bool
        /// throws InvalidCastException. A null dataRow throws NullReferenceException at the first
        /// check.
        /// </summary>
        public ZalvefenTranslateUserTypeBase(DataRow dataRow)
        {
            try
            {
                // String columns go through ToString, so a non-string value such as a number is
                // stored as its text form.
                if (dataRow.Table.Columns.Contains("User Name") && (dataRow["User Name"] != System.DBNull.Value)) User_name = dataRow["User Name"].ToString();
                if (dataRow.Table.Columns.Contains("Password") && (dataRow["Password"] != System.DBNull.Value)) Password = dataRow["Password"].ToString();
                if (dataRow.Table.Columns.Contains("Active") && (dataRow["Active"] != System.DBNull.Value)) Active = (bool)dataRow["Active"];
                if (dataRow.Table.Columns.Contains("Translate Tab") && (dataRow["Translate Tab"] != System.DBNull.Value)) Translate_tab = (bool)dataRow["Translate Tab"];
                if (dataRow.Table.Columns.Contains("Version Managemant Tab") && (dataRow["Version Managemant Tab"] != System.DBNull.Value)) Version_managemant_tab = (bool)dataRow["Version Managemant Tab"];
                if (dataRow.Table.Columns.Contains("Packer Tab") && (dataRow["Packer Tab"] != System.DBNull.Value)) Packer_tab = (bool)dataRow["Packer Tab"];
                // Unboxing to the enum succeeds only when the boxed value's type is exactly the
                // enum's underlying type. A boxed value of another integer width throws
                // InvalidCastException.
                if (dataRow.Table.Columns.Contains("User Cofirm Version Type") && (dataRow["User Cofirm Version Type"] != System.DBNull.Value)) User_confirm_version_type = (UserConfirmVersionType)dataRow["User Cofirm Version Type"];
                
                //Admin funktioner
                if (dataRow.Table.Columns.Contains("Update Data General Tables") && (dataRow["Update Data General Tables"] != System.DBNull.Value)) Update_data_general_tables = (bool)dataRow["Update Data General Tables"];
                if (dataRow.Table.Columns.Contains("Admin Managment") && (dataRow["Admin Managment"] != System.DBNull.Value)) Admin_managment = (bool)dataRow["Admin Managment"];
                
                // Admin_name is read whether or not Admin_managment is true; none of these
                // mappings depends on another field.
                if (dataRow.Table.Columns.Contains("Admin Name") && (dataRow["Admin Name"] != System.DBNull.Value)) Admin_name = dataRow["Admin Name"].ToString();

                //Language options
                if (dataRow.Table.Columns.Contains("German") && (dataRow["German"] != System.DBNull.Value)) German = (bool)dataRow["German"];
                if (dataRow.Table.Columns.Contains("Danish") && (dataRow["Danish"] != System.DBNull.Value)) Danish = (bool)dataRow["Danish"];
                if (dataRow.Table.Columns.Contains("French") && (dataRow["French"] != System.DBNull.Value)) French = (bool)dataRow["French"];
                if (dataRow.Table.Columns.Contains("Italian") && (dataRow["Italian"] != System.DBNull.Value)) Italian = (bool)dataRow["Italian"];
                if (dataRow.Table.Columns.Contains("Norwegian") && (dataRow["Norwegian"] != System.DBNull.Value)) Norwegian = (bool)dataRow["Norwegian"];
                if (dataRow.Table.Columns.Contains("Swedish") && (dataRow["Swedish"] != System.DBNull.Value)) Swedish = (bool)dataRow["Swedish"];
                if (dataRow.Table.Columns.Contains("Dutch") && (dataRow["Dutch"] != System.DBNull.Value)) Dutch = (bool)dataRow["Dutch"];
                if (dataRow.Table.Columns.Contains("Spanish") && (dataRow["Spanish"] != System.DBNull.Value)) Spanish = (bool)dataRow["Spanish"];

                // English_validation is read separately from the eight language flags above and
                // does not depend on them.
                if (dataRow.Table.Columns.Contains("English Validation") && (dataRow["English Validation"] != System.DBNull.Value)) English_validation = (bool)dataRow["English Validation"];
               
                //Extra funktioner
                if (dataRow.Table.Columns.Contains("Language Option") && (dataRow["Language Option"] != System.DBNull.Value)) Language_option = (bool)dataRow["Language Option"];
                if (dataRow.Table.Columns.Contains("Export To Excel") && (dataRow["Export To Excel"] != System.DBNull.Value)) Export_to_excel = (bool)dataRow["Export To Excel"];
                if (dataRow.Table.Columns.Contains("Controller Column") && (dataRow["Controller Column"] != System.DBNull.Value)) Controller_column = (bool)dataRow["Controller Column"];
                if (dataRow.Table.Columns.Contains("Delete Rows") && (dataRow["Delete Rows"] != System.DBNull.Value)) Delete_rows = (bool)dataRow["Delete Rows"];
                if (dataRow.Table.Columns.Contains("First Validation") && (dataRow["First Validation"] != System.DBNull.Value)) First_validation = (bool)dataRow["First Validation"];

            }
            catch (Exception ex)
            {
                // Any failure above reaches the caller as an exception, so the caller gets no
                // partly filled instance.
                throw ex;

            }

        }
        #endregion
        public ZalvefenTranslateUserTypeBase()
        {
        }


        #region Variables
        public string User_name;
        public string Password;
        public bool Active;
        public bool Translate_tab;
        public bool Version_managemant_tab;
        public bool Packer_tab;
        /// <summary>
        /// Holds the enum member with value zero when the column is missing or DBNull.
        /// </summary>
        public UserConfirmVersionType User_confirm_version_type;

        //Admin funktioner
        public bool Admin_managment;
        public bool Update_data_general_tables;
        public string Admin_name;

        //Language options
        public bool German;
        public bool Danish;
        public bool French;
        public bool Italian;
        public bool Norwegian;
        public bool Swedish;
        public bool Dutch;
        public bool Spanish;

        public bool English_validation;

        //Extra funktioner
        public bool Language_option;
        public bool Export_to_excel;
        public bool Controller_column;
        public bool Delete_rows;
        public bool First_validation;
        #endregion
    }

}
