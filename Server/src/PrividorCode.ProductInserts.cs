/*
 * Builds T-SQL batches as strings and runs them through IDataBaseAPI.SendQuery with a timeout
 * argument of 240. Three jobs are covered: inserting a product, inserting a replace-part record,
 * and looking up a product configuration by part number. Both inserts wrap the INSERT in BEGIN
 * TRAN inside TRY/CATCH, which rolls back and rethrows on error. They then select
 * SCOPE_IDENTITY(), so the new row's identity comes back as the single cell of the result. Each
 * method returns 0 for a missing or zero result rather than null.
 */
using AutoMapper;
using Infra;
using Infra.Interfaces;
using Server.Helpers;
using System;
using System.Data;
using System.Linq.Expressions;
using System.Text;
using System.Transactions;
using DataBaseAccess = System.Data.DataTable;
using WebAPIAccess;
using System.Diagnostics.Contracts;
using System.Xml.XPath;
using System.Net.Sockets;

namespace Server
{
    public partial class PrividorCode
    {
        /// <summary>
        /// Returns the new PRCReplaceParts identity, or 0 when the result is empty, zero or any
        /// exception occurs. Exceptions are logged as a bug and not rethrown.
        /// </summary>
        private int NewProductionAddReplacePartProcedure(IDataBaseAPI dataBaseAPI , int procedureID, int productPartID, int productID, int newPartID, int? oldPartID)
        {
            // A null old part becomes the unquoted SQL NULL keyword, which SQL reads regardless of
            // case, so the column receives NULL. Otherwise the number is written as an integer
            // literal, so 17 yields ",17".
            string strOldPartID = oldPartID == null ? "NUll" : $"{oldPartID}";

            try
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine(@"begin");
                sb.AppendLine(@"begin try");
                sb.AppendLine(@"BEGIN TRAN");
                sb.AppendLine(@"declare @ReplacePartID int");

                    sb.AppendLine(@"INSERT INTO [DALRONO_GRR_DB].[dbo].[PRCReplaceParts]
											([ProcedureID]
											,[ProductPartID]
											,[ProductID]
											,[NewPartID]
											,[OldPartID]) VALUES (");

                    sb.AppendLine($"{procedureID}");
                    sb.AppendLine($",{productPartID}");
                    sb.AppendLine($",{productID}");
                    sb.AppendLine($",{newPartID}");
                    sb.AppendLine($",{strOldPartID}");
                    sb.AppendLine(@")");

                // SCOPE_IDENTITY is read right after the INSERT in the same batch, so it returns
                // this insert's identity rather than one produced by a trigger or another scope.
                sb.AppendLine(@"set @ReplacePartID = SCOPE_IDENTITY()");

                sb.AppendLine("select @ReplacePartID");

                sb.AppendLine(@"COMMIT
                                       end try
                                       begin catch

	                                        if @@TRANCOUNT > 0 ROLLBACK
                                            ; throw;

                                    end catch

                                        end");



                DataTable productIDDb = dataBaseAPI.SendQuery(sb.ToString(), 240);
                // The first cell of the first row carries the selected identity; an identity of 0
                // is folded into the same 0 return used for failure.
                if (productIDDb != null && productIDDb.Rows[0][0] != null && (int)productIDDb.Rows[0][0] != 0)
                    return (int)productIDDb.Rows[0][0];
                else
                {
                    return 0;
                }
            }
            catch (Exception ex)
            {
                DebugExceptionCategory.Bug(Logger.Log, "BUG Add procedure", ex);
                return 0;
            }
        }

        /// <summary>
        /// Unlike the replace-part insert, exceptions from SendQuery or from reading the result are
        /// not caught here and reach the caller.
        /// </summary>
        private int NewProductionAddProduct(IDataBaseAPI dataBaseAPI , string productSerialNumber, int productConfigurationID, DateTime utcDatetime)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(@"begin ");
            sb.AppendLine(@"begin try ");
            sb.AppendLine(@"BEGIN TRAN ");
            sb.AppendLine(@"declare @ProductID int ");

                sb.AppendLine(@"INSERT INTO [DALRONO_GRR_DB].[dbo].[Products]
											 ([ProductSerialNumber]
											 ,[ProductConfigurationID]
											 ,[BuildDateTime])VALUES (");

                // Single quotes are doubled, so a serial A'B becomes N'A''B'. A null serial is
                // stored as an empty string, and the N prefix makes the literal Unicode.
                sb.AppendLine("N'" + (productSerialNumber ?? string.Empty).Replace("'", "''") + "'");
                sb.AppendLine($",{productConfigurationID}");
                sb.AppendLine($",'" + utcDatetime.ToString("yyyy - MM - dd HH: mm:ss: fff") + "'");
                sb.AppendLine($")");
 
            sb.AppendLine(@"set @ProductID = SCOPE_IDENTITY()");

            sb.AppendLine("select @ProductID");

            sb.AppendLine(@"COMMIT
                                       end try
                                       begin catch

	                                        if @@TRANCOUNT > 0 ROLLBACK
                                            ; throw;

                                    end catch

                                        end");



            DataTable productIDDb = dataBaseAPI.SendQuery(sb.ToString(), 240);
            if (productIDDb != null && productIDDb.Rows[0][0] != null && (int)productIDDb.Rows[0][0] != 0)
                return (int)productIDDb.Rows[0][0];
            else
                return 0;
        }


        int NewProductionGetProductConfigurationID(IDataBaseAPI dataBaseAPI , string partNumber)
        {


            // Takes the first column of the first matching row as the configuration ID. If several
            // rows share the part number, whichever the server returns first wins. The part
            // number's quotes are doubled as for the serial number, and an empty result gives 0.
            DataTable productnDB = dataBaseAPI.SendQuery("Select * FROM [DALRONO_GRR_DB].[dbo].[ProductConfigurations] Where PartNumber = '" + (partNumber ?? string.Empty).Replace("'", "''") + "'", 240);
            if (productnDB != null && productnDB.Rows.Count != 0 && (int)productnDB.Rows[0][0] != 0)
                return (int)productnDB.Rows[0][0];
            
            else
                return 0;
        }

    }
}
