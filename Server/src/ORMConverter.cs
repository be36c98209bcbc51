using Infra.DatabaseObjects;
using Infra.Interfaces;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;


namespace Server
{
    
    public class ORMConverter
    {
        /// <summary>
        /// Rebuilds the given list in place from the table, stores it in LiteDB and publishes it;
        /// anything but a List&lt;ZalvefenTranslateUserTypeBase&gt; throws.
        /// </summary>
        public static bool GetZalvefenTranslateUsers(DataTable data_table, object objectToUpdate)
        {

            if (objectToUpdate == null || objectToUpdate.GetType() != typeof(List<ZalvefenTranslateUserTypeBase>))
            {
                Logger.Log.Error("Error in incoming objectToUpdate");
                throw new Exception("Error in incoming objectToUpdate");
            }
            List<ZalvefenTranslateUserTypeBase> listUsers = (List<ZalvefenTranslateUserTypeBase>)objectToUpdate;
            // Clearing first means a table with no rows stores and publishes an empty user list.
            listUsers.Clear();
            bool allOK = true;
            ZalvefenTranslateUserTypeBase reportUser;
            foreach (DataRow dr in data_table.Rows)
            {
                //this is the new class that contains all the users with informaion from theye own language
                reportUser = new ZalvefenTranslateUserTypeBase(dr);
                try
                {
                    listUsers.Add(reportUser); //this list should have all humans users
                }
                catch (Exception err)
                {
                    Logger.Log.Error("Users translation issue - " + err.Message);
                    allOK = false;
                }
            }

            //fill db of the server
            DatabaseAccessors.DocumentDataBaseAPI.InsertMany("ZalvefenTranslateUserTypes", listUsers, true);
            //fill servers memory
            Manager.Publish(new Server.Events.LanguageTableEvent(admin_table: data_table, zalvefen_translate_user: listUsers), false);
            return allOK;
        }

    }

}
