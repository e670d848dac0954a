/*
 * Builds SQL Server databases from folders of scripts. CreateDBsFromFolder passes each subfolder
 * to CreateDBFromScripts. That method reads the database name from the subfolder's DBInfo.ini,
 * creates the database if it is absent, then runs the .sql files in its Schema folder and after
 * them those in its Data folder. One CMqSQLServer object is used throughout: it logs in through
 * LogInSA to check for and create the database, then logs in again with a fixed user name and
 * password so ExecuteSQLFiles and ExecuteSQL can run the scripts. Failures are logged to
 * MqEventLog and returned as false.
 */
using System;
using System.Runtime.InteropServices;
using MqDbTools_Interop = MqDBTools404;
using MqUtilsNET;

namespace VNDBUtils
{
    [ComVisible(true)]
    public class VNDBScripter
    {
        /// <summary>
        /// Goes through every immediate subfolder and keeps going after a failure, so it returns
        /// true only when each subfolder succeeded. An unreadable root folder is logged and returns
        /// false.
        /// </summary>
        [ComVisible(true)]
        public bool CreateDBsFromFolder(string sFolder, string sSQLServer)
        {
            try
            {
                var bRslt = true;
                foreach (var sDBFolder in System.IO.Directory.GetDirectories(sFolder))
                {
                    if (!CreateDBFromScripts(sDBFolder, sSQLServer))
                    {
                        MqUtilsNET.MqEventLog.LogWarning("VNDBScripter.CreateDBsFromFolder - failed with folder " + sDBFolder);
                        bRslt = false;
                    }
                }
                return bRslt;
            }
            catch (Exception ex)
            {
                MqUtilsNET.MqEventLog.LogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Returns true only when the database was absent, was created, the second login worked,
        /// both Schema and Data exist and every script ran. An existing database, an empty name or
        /// a missing DBInfo.ini returns false; the first and last of these are logged as warnings.
        /// </summary>
        private bool CreateDBFromScripts(string sDBInfoFolder, string sSQLServer)
        {
            try
            {
                var bRslt = false;
                var sIniFile = System.IO.Path.Combine(sDBInfoFolder, "DBInfo.ini");
                if (System.IO.File.Exists(sIniFile))
                {
                    MqUtilsNET.VNIniMgr oIni = new MqUtilsNET.VNIniMgr(sIniFile);
                    var sDatabase = oIni.Read("Name", "DBInfo");
                    var sUser = "app_user";
                    var sPassword = CEN_PASSWORD();
                    // An empty name skips all work and returns false with no log entry.
                    if (sDatabase != "")
                    {
                        MqDbTools_Interop.CMqSQLServer oSQLSvr = new MqDbTools_Interop.CMqSQLServer();
                        var sSQLSvr = "";
                        var sSQL = "";
                        var bTrusted = true;
                        string sParam = null;
                        int results;
                        var bResults = false;
                        var iResults = 0;
                        var iErrorNumber = 0;
                        var sDatabaseSafe = sDatabase ?? "";
                        // If LogInSA fails, nothing further runs and the result is false.
                        if (oSQLSvr.LogInSA(ref sSQLSvr, ref sSQLServer, ref bTrusted))
                        {
                            // Single quotes are doubled so the name stays inside the literal:
                            // O'Brien becomes 'O''Brien'. The single value returned is treated as
                            // the number of databases with that name, and only zero leads to
                            // creation.
                            sSQL = "SELECT COUNT(*) FROM sys.databases WHERE Name='" + sDatabaseSafe.Replace("'", "''") + "'";
                            results = oSQLSvr.RunStoredProcedureOneResult(ref sSQL, ref sParam);
                            
                            if (results == 0)
                            {
                                MqUtilsNET.MqEventLog.LogInformation("Creating Database " + sDatabase);
                                // Closing brackets are doubled inside the bracketed identifier, so
                                // a]b becomes [a]]b].
                                sSQL = "CREATE DATABASE [" + sDatabaseSafe.Replace("]", "]]") + "]";
                                bResults = false;
                                iResults = 0;
                                iErrorNumber = 0;
                                if (oSQLSvr.RunStoredProcedureNoResults(ref sSQL, ref bResults, ref iResults, ref iErrorNumber))
                                {
                                    try
                                    { 
                                        // The call's return value is ignored, so failing to turn
                                        // AUTO_CLOSE off never stops the load; only an exception
                                        // produces the warning.
                                        sSQL = "ALTER DATABASE [" + sDatabaseSafe.Replace("]", "]]") + "] SET AUTO_CLOSE OFF";
                                        bResults = false;
                                        iResults = 0;
                                        iErrorNumber = 0;
                                        oSQLSvr.RunStoredProcedureNoResults(ref sSQL, ref bResults, ref iResults, ref iErrorNumber);
                                    }
                                    catch (Exception)
                                    {
                                        MqUtilsNET.MqEventLog.LogWarning("Unable to set Auto Close to off for " + sDatabase);
                                    }
                                    // Logs the same object in again, naming the new database with
                                    // the fixed user name and password; the scripts below run
                                    // through this login.
                                    if (oSQLSvr.LogIn(ref sUser, ref sPassword, ref sDatabase, ref sSQLServer))
                                    {
                                        var sSchemaFolder = System.IO.Path.Combine(sDBInfoFolder, "Schema");
                                        var sDataFolder = System.IO.Path.Combine(sDBInfoFolder, "Data");
                                        if (System.IO.Directory.Exists(sSchemaFolder) && System.IO.Directory.Exists(sDataFolder))
                                        {
                                            // Data scripts run only if every schema script
                                            // succeeded. If either folder is missing, the database
                                            // stays created but no scripts run.
                                            if (ExecuteSQLFiles(sSchemaFolder, oSQLSvr, false))
                                            {
                                                bRslt = ExecuteSQLFiles(sDataFolder, oSQLSvr, true);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                MqUtilsNET.MqEventLog.LogWarning("CreateDBFromScripts - " + sDatabase + " not created because it already exists on server " + sSQLServer);
                            }
                        }
                        
                    }
                }
                else
                {
                    MqUtilsNET.MqEventLog.LogWarning("Unable to create DB, " + sIniFile + " doesn't exist");
                }
                return bRslt;

            }
            catch (Exception ex)
            {
                MqUtilsNET.MqEventLog.LogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Runs each .sql file in the order Directory.GetFiles returns and keeps going after a
        /// failed batch, so it returns true only if every batch succeeded. Empty files are skipped.
        /// With bRunSingleLine, each file is cut at each occurrence of INSERT [dbo]. and each piece
        /// runs as its own batch; otherwise the whole file is one batch.
        /// </summary>
        private bool ExecuteSQLFiles(string sFolder, MqDbTools_Interop.CMqSQLServer oSQLSvr, bool bRunSingleLine)
        {
            try
            {
                var bRslt = true;
                var sFiles = System.IO.Directory.GetFiles(sFolder, "*.sql");
                foreach (var sFile in sFiles)
                {
                    var sSQLFileContents = System.IO.File.ReadAllText(sFile);
                    var iStart = 1;
                    var iEnd = 0;
                    var sSQL = "";
                    if (sSQLFileContents != "")
                    {
                        if (bRunSingleLine)
                        { //breaks file into individual INSERT statements; MqDbTools doesn't execute very large SQL statements
                            while (iStart > 0)
                            {
                                // iStart works as a one-based position, and searching from iStart
                                // + 1 skips the match the current piece starts on. Example:
                                // matches at 0, 40 and 90 in a 120-character file give iEnd 40,
                                // then 90, then -1, so the pieces are [0,39), [39,89) and [89,120)
                                // and together cover the whole file.
                                iEnd = sSQLFileContents.IndexOf("INSERT [dbo].", iStart + 1);
                                if ((iEnd - iStart) > 0)
                                {
                                    sSQL = sSQLFileContents.Substring(iStart - 1, iEnd - iStart);
                                }
                                else
                                {
                                    // A negative iEnd means there is no further match, so the rest
                                    // of the file is the last piece, and setting iStart to -1 ends
                                    // the loop. A file with no match runs as a single piece.
                                    sSQL = sSQLFileContents.Substring(iStart - 1);
                                }
                                bRslt &= ExecuteSQL(sSQL, oSQLSvr);
                                iStart = iEnd;
                            }
                        }
                        else
                        {
                            bRslt &= ExecuteSQL(sSQLFileContents, oSQLSvr);
                        }
                    }
                }
                return bRslt;
            }
            catch (Exception ex)
            {
                MqUtilsNET.MqEventLog.LogError(ex);
                return false;
            }
        }

        /// <summary>
        /// An empty string counts as success and makes no call. A false return and an exception are
        /// both logged with the full SQL text and returned as false, so the caller's loop keeps
        /// going.
        /// </summary>
        private bool ExecuteSQL(string sSQL, MqDbTools_Interop.CMqSQLServer oSQLSvr)
        {
            try
            {
                var bRslt = true;
                if (sSQL != "")
                {
                    try
                    {
                        var boolResults = false;
                        var lngResults = 0;
                        var lngErrorNumber = 0;
                        if (!oSQLSvr.RunStoredProcedureNoResults(ref sSQL, ref boolResults, ref lngResults, ref lngErrorNumber))
                        {
                            MqUtilsNET.MqEventLog.LogWarning("VNDBScripter.ExecuteSQLFiles - failed with " + sSQL);
                            bRslt = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        MqUtilsNET.MqEventLog.LogError(ex);
                        MqUtilsNET.MqEventLog.LogWarning("VNDBScripter.ExecuteSQLFiles - failed with " + sSQL);
                        bRslt = false;
                    }
                }
                return bRslt;
            }
            catch (Exception ex)
            {
                MqUtilsNET.MqEventLog.LogError(ex);
                return false;
            }
        }
        
        /// <summary>
        /// Returns the fixed password used with the fixed user name for the login to the new
        /// database; both paths return the same literal.
        /// </summary>
        private string CEN_PASSWORD()
        {
            var sRslt = "<password>";
            try
            {
                return sRslt;
            }
            catch (Exception ex1)
            {
                MqUtilsNET.MqEventLog.LogError(ex1);
                return sRslt;
            }
        }
    }
}
