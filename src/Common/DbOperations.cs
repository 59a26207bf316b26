using System;
using System.Collections.Generic;
using System.IO;
using SQLite;

namespace RenviTo.Common
{
    /// <summary>
    /// SQLite-net store of saved conversions, in one database file in the app's personal folder.
    /// Failures are reported and never thrown to the caller.
    /// </summary>
    public static class DbOperations
    {
        /// <summary>
        /// Opens the database file, creating the table on first use.
        /// </summary>
        static SQLiteConnection Open()
        {
            var db = new SQLiteConnection(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "MyConversions.db3"));
            try
            {
                db.CreateTable<MyConversions>();
            }
            catch (Exception)
            {
                // An unreadable file still closes before the failure goes to the caller's report.
                db.Dispose();
                throw;
            }
            return db;
        }

        /// <summary>
        /// All saved rows, or null when the store can't be read.
        /// </summary>
        public static List<MyConversions> GetOldConversions()
        {
            try
            {
                using (var db = Open())
                {
                    return db.Table<MyConversions>().ToList();
                }
            }
            catch (Exception ex)
            {
                var errorMsg = ex.ToString() + "<br /><br />" + Convert.ToString(ex.Message) + "<br /><br />" + Convert.ToString(ex.StackTrace) + "<br /><br />" + Convert.ToString(ex.Source);
                SendError(errorMsg);
                return null;
            }
        }

        /// <summary>
        /// Adds a row; the database sets its Id.
        /// </summary>
        public static void InsertMyConversions(MyConversions myConversions)
        {
            try
            {
                using (var db = Open())
                {
                    db.Insert(myConversions);
                }
            }
            catch (Exception ex)
            {
                var errorMsg = ex.ToString() + "<br /><br />" + Convert.ToString(ex.Message) + "<br /><br />" + Convert.ToString(ex.StackTrace) + "<br /><br />" + Convert.ToString(ex.Source);
                SendError(errorMsg);
            }
        }

        public static void DeleteOldConversions(int id)
        {
            try
            {
                using (var db = Open())
                {
                    db.Delete<MyConversions>(id);
                }
            }
            catch (Exception ex)
            {
                var errorMsg = ex.ToString() + "<br /><br />" + Convert.ToString(ex.Message) + "<br /><br />" + Convert.ToString(ex.StackTrace) + "<br /><br />" + Convert.ToString(ex.Source);
                SendError(errorMsg);
            }
        }

        private static void SendError(string errorBody)
        {
            try
            {
                ReportError.SendError("Error SpeechToText", "Database Filename: DbOperations " + errorBody);
            }
            catch (Exception)
            {
            }
        }
    }
}
