/*
 * Maps one hashtag row onto a TestHashTagBase, filling the tag text and its ID together only when
 * the Hashtag column exists and is not null.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Linq;

namespace Infra.DatabaseObjects
{
    /// <summary>
    /// Fetch one hashtag's data from SQL sever into this class.
    /// </summary>
    public class TestHashTagBase
    {
        // SQL server Table column
        private const string SQL_SERVER_TEST_HASHTAGS_TABLE_COLUMN_HASHTAG_ID = "HashtagID",
        SQL_SERVER_TEST_HASHTAGS_TABLE_COLUMN_HASHTAG = "Hashtag";

        public int HashtagID { get; set; }
        public string HashTag { get; set; }

        public TestHashTagBase()
        {
        }

        public TestHashTagBase(DataRow dataRow)
        {
            try
            {

                // HashtagID is read only inside this guard and without a check of its own, so
                // whenever a tag is present the HashtagID column must exist and hold a parsable
                // integer, or the constructor throws.
                if (dataRow.Table.Columns.Contains(SQL_SERVER_TEST_HASHTAGS_TABLE_COLUMN_HASHTAG) && dataRow[SQL_SERVER_TEST_HASHTAGS_TABLE_COLUMN_HASHTAG] != DBNull.Value)
                {
                    HashTag = dataRow[SQL_SERVER_TEST_HASHTAGS_TABLE_COLUMN_HASHTAG].ToString();
                    HashtagID = int.Parse(dataRow[SQL_SERVER_TEST_HASHTAGS_TABLE_COLUMN_HASHTAG_ID].ToString());
                }

            }
            catch (Exception exc)
            {
                throw exc;
            }
        }
    }
}
