/*
 * Keeps the tool's settings in static fields shared by the whole process, along with the helpers
 * that fill and use them. reloadParams takes the target application's name from a *.nam file in
 * the program folder. It then reads that application's .ini file for the connection string,
 * database type and mail settings, adapts the connection string for SqlClient, and builds the
 * per-database job names from the catalog. executeNonQuery and clsJob read these fields, so
 * reloadParams has to run first. Errors caught here go through logErr to a daily text file in a
 * Log folder beside the executable.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Reflection;
using Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Common;

namespace secSqlMng
{
    static class clsGlobal
    {
        public enum DBType { Mdb = 1, SqlServer = 2 };

        public static bool isLoading = false;
        public static bool needSaveBeforeTest = false;
        public static Microsoft.SqlServer.Management.Smo.Server SrvMgmtServer = null;
        public static string secDbBackupDynamic = String.Empty;
        public static string secDbBackupConstant = string.Empty;
        public static string secRebuildIndexes = string.Empty;
        public static string secUpdateStat = string.Empty;
        public static string secShrinkDB = string.Empty;
        public static string secCheckIntegrity = string.Empty;
        public static string secLogHistory= string.Empty;
        public static bool isNew = false;
        public static string mainAppEMailServerAddress = string.Empty;
        public static string mainAppEMailSenderAddress = string.Empty;
        public static string mainAppEMailUser = string.Empty;
        public static string mainAppEMailPassword = string.Empty;
        public static string strDBName = String.Empty;
        public static string strServerName = String.Empty;
        public static bool isSql2000 = false;
        public static int dbTypeID = 0;

        /// <summary>
        /// Folder of the running assembly. The Log folder, the *.nam file and the target's .ini
        /// file are all looked up here.
        /// </summary>
        public static string appPath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
        public static string targetAppName = String.Empty;
        public static string connectString = String.Empty;
        public static string appName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
        /// <summary>
        /// Today's log path as computed when the class is first used. logErr recomputes it on each
        /// call, so it follows the date in a long-running process. Month and day are not
        /// zero-padded.
        /// </summary>
        public static string logfileName = appPath + @"\Log\secSqlMngLog_" + System.DateTime.Now.Year.ToString() + "_" + System.DateTime.Now.Month.ToString() + "_" + System.DateTime.Now.Day.ToString() + ".txt";

        public enum spType
        {
            spBackup = 1,
            spRebuildIndexes = 2,
            spUpdateStat = 3,
            spShrinkDB = 4,
            spCheckIntegrity = 5,
            spSendEmail = 6,
            spLogHistory = 7
        }

        /// <summary>
        /// Absolute seconds between the two times, so argument order does not matter: 09:59:30 and
        /// 10:00:00 give 30 either way.
        /// </summary>
        public static double DateDiff(DateTime fromDate, DateTime toDate)
        {
            return Math.Abs(toDate.Subtract(fromDate).TotalSeconds);
        }


        /// <summary>
        /// Runs one statement on a new connection built from connectString, with a 300-second
        /// command timeout. Returns true on success; any exception is logged with the statement
        /// text and turned into false rather than thrown.
        /// </summary>
        public static bool executeNonQuery(string oStrSql)
        {
            bool bln = true;
            try
            {
                using (SqlConnection conn = new SqlConnection(connectString))
                {
                    conn.Open();
                    SqlCommand command = new SqlCommand(oStrSql, conn)
                    {
                        CommandTimeout = 300
                    };
                    command.ExecuteNonQuery();
                    conn.Close();
                }
            }
            catch (Exception ex)
            {
                bln = false;
                clsGlobal.logErr("ERROR executeNonQuery sql: " + oStrSql, ex.Message);
            }
            return bln;
        }

        /// <summary>
        /// Reads the value of a key=value; pair. The key is searched in the upper-cased string, so
        /// oToken must be upper case, as every caller passes it. A missing key, or one with no ';'
        /// after its '=', gives "NE". reloadParams appends a final ';' so the last pair is still
        /// found.
        /// </summary>
        public static string getToken(string oConnectString, string oToken)
        {
            int start = oConnectString.ToUpper().IndexOf(oToken);
            if (start > -1)
            {
                int tkP = oConnectString.IndexOf("=", start);
                if (tkP > -1)
                {
                    int tkE = oConnectString.IndexOf(";", tkP);
                    if (tkE > -1)
                    {
                        // The substring runs from after '=' through the ';', and the ';' is
                        // removed before trimming. For "Data Source=srv1;Initial Catalog=db;" and
                        // "DATA SOURCE": '=' is at 11 and ';' at 16, so Substring(12, 5) is
                        // "srv1;", giving "srv1". A pair written "key=;" gives an empty string.
                        return oConnectString.Substring(tkP + 1, tkE - tkP).Replace(";", string.Empty).Trim().Replace(@"""""", string.Empty);
                    }
                }
            }
            return "NE";
        }
        /// <summary>
        /// Cuts a pair out from the key's first letter through its ';'. The key must be upper case;
        /// without the key or a following ';' the string comes back unchanged. Example:
        /// "Provider=SQLOLEDB;Data Source=x;" with "PROVIDER" finds ';' at 17, removes 18
        /// characters and leaves "Data Source=x;".
        /// </summary>
        public static string removeToken(string oConnectString, string oToken)
        {
            int start = oConnectString.ToUpper().IndexOf(oToken);
            if (start > -1)
            {
                int tkE = oConnectString.IndexOf(";", start);
                if (tkE > -1)
                {
                    return oConnectString.Remove(start, (tkE - start) + 1);
                }
            }
            return oConnectString;
        }

        /// <summary>
        /// Returns the value on the first non-empty line that contains key in any case. The result
        /// is an empty string when the key or the file is missing, and a missing file is also
        /// logged.
        /// </summary>
        public static string getMainAppIniStr(string oFileName, string key)
        {
            if (!File.Exists(oFileName))
            {
                logErr("ERROR ini file not found", oFileName);
                return string.Empty;
            }
            using (StreamReader reader = File.OpenText(oFileName))
            {
                string s = string.Empty;
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Length > 0)
                    {
                        if (line.ToUpper().IndexOf(key.ToUpper()) > -1)
                        {
                            // The key is cut out with a case-sensitive Replace before the '='
                            // search, so "SQL_Connect=Data Source=x;" yields "Data Source=x;"
                            // although the value holds '=' itself. A line without any '=' is
                            // returned whole, since IndexOf gives -1 and Substring(0) keeps
                            // everything.
                            s = line.Replace(key, "");
                            int tl = s.IndexOf("=");
                            s = s.Substring(tl + 1);
                            break;
                        }
                    }
                }
                return s;
            }
        }

        /// <summary>
        /// DBNull becomes 0 here and an empty string in oTs. Other values go through Convert, and
        /// ToInt32 throws on non-numeric text.
        /// </summary>
        public static int oTi(Object o)
        {
            if (o == System.DBNull.Value)
            {
                return 0;
            }
            return System.Convert.ToInt32(o);
        }
        public static string oTs(Object o)
        {
            if (o == System.DBNull.Value)
            {
                return string.Empty;
            }
            return System.Convert.ToString(o);
        }

        /// <summary>
        /// Appends "time main -- secondary" to today's log file, creating the folder and file as
        /// needed; a new file first gets a time line and the assembly version. Every exception is
        /// swallowed, so callers can log from their own catch blocks without a second failure
        /// escaping.
        /// </summary>
        public static void logErr(string strMain, string strSecondary)
        {
            try
            {
                string logFile = clsGlobal.appPath + "\\Log";

                if (!System.IO.Directory.Exists(logFile))
                {
                    System.IO.Directory.CreateDirectory(logFile);
                }
                logFile = logFile + "\\secSqlMngLog_" + System.DateTime.Now.Year.ToString() + "_" + System.DateTime.Now.Month.ToString() + "_" + System.DateTime.Now.Day.ToString() + ".txt";
                logfileName = logFile;
                if (System.IO.File.Exists(logFile))
                {
                    using (System.IO.StreamWriter fileWriter = new System.IO.StreamWriter(logFile, true))
                    {
                        string logStr = System.DateTime.Now.ToString() + " " + strMain + " -- " + strSecondary;
                        fileWriter.WriteLine(logStr);
                    }
                }
                else
                {
                    using (System.IO.StreamWriter fileWriter = new System.IO.StreamWriter(logFile))
                    {
                        string logStr;
                        logStr = DateTime.Now.ToString();
                        fileWriter.WriteLine(logStr);
                        logStr = "secSqlMngLog ver:" + Assembly.GetExecutingAssembly().GetName().Version.ToString();
                        fileWriter.WriteLine(logStr);
                        logStr = System.DateTime.Now.ToString() + " " + strMain + " -- " + strSecondary;
                        fileWriter.WriteLine(logStr);
                    }

                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same search as the public overload, but on "&lt;appPath&gt;\&lt;targetAppName&gt;.ini",
        /// so targetAppName must already be set.
        /// </summary>
        static string getMainAppIniStr(string str)
        {
            String strExecApp = appPath + @"\" + clsGlobal.targetAppName + ".ini";
            if (!File.Exists(strExecApp))
            {
                logErr("ERROR ini file not found", strExecApp);
                return string.Empty;
            }
            using (StreamReader reader = File.OpenText(strExecApp))
            {
                string s = string.Empty;
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Length > 0)
                    {
                        if (line.ToUpper().IndexOf(str.ToUpper()) > -1)
                        {
                            s = line.Replace(str, "");
                            int tl = s.IndexOf("=");
                            s = s.Substring(tl + 1);
                            break;
                        }
                    }
                }
                return s;
            }
        }


        /// <summary>
        /// Returns true only if every step below ran without throwing. After a throw, the fields
        /// keep what was set so far and the error is logged.
        /// </summary>
        public static Boolean reloadParams()
        {
            Boolean b = false;
            try
            {
                string[] fList = Directory.GetFiles(clsGlobal.appPath, "*.nam");
                foreach (string s in fList)
                {
                    // Each *.nam file found overwrites targetAppName, so with several the last one
                    // GetFiles returns wins; "<appPath>\Main.nam" becomes "Main". With none, it
                    // keeps its earlier value.
                    clsGlobal.targetAppName = s.Replace(clsGlobal.appPath + Path.DirectorySeparatorChar, "");
                    clsGlobal.targetAppName = clsGlobal.targetAppName.Replace(".nam", "");
                }
                if (clsGlobal.targetAppName.Length == 0)
                {
                    logErr("ERROR reloadParams file .nam not found in Dir", clsGlobal.appPath);
                }
                else
                {
                    clsGlobal.connectString = clsGlobal.getMainAppIniStr("SQL_Connect");
                }
                // With an empty connection string this Substring throws, and the method returns
                // false through the catch.
                if (connectString.Substring(connectString.Length - 1, 1) != ";")
                {
                    connectString = connectString + ";";
                }

                if (connectString.Length > 0)
                {
                    //Remove Provider if exists - no .Net support
                    connectString = removeToken(connectString, "PROVIDER");
                    //remove "Integrated Security" if exists (windows user only - no ; in the end) no .Net support
                    string intgSecV = getToken(connectString, "Integrated Security".ToUpper());
                    // getToken gives an empty string only for a key written with no value, such as
                    // "Integrated Security=;", and only then is the pair dropped. A missing key
                    // gives "NE" and nothing changes.
                    if (intgSecV == string.Empty)
                    {
                        connectString = removeToken(connectString, "Integrated Security".ToUpper());
                    }
                    
                    string spnV = getToken(connectString, "Server SPN".ToUpper());
                    if (spnV == string.Empty)
                    {
                        connectString = removeToken(connectString, "Server SPN".ToUpper());
                    }
                    if (connectString.Trim().Length > 0)
                    {
                        connectString = connectString + "pooling=false;";
                    }
                }

                string strDBType = getMainAppIniStr("DBType");
                if (strDBType.Length > 0)
                {
                    // Non-numeric text throws here and makes reloadParams return false.
                    dbTypeID = Convert.ToInt32(strDBType);
                }

                // Both become "NE" when the connection string lacks the key.
                clsGlobal.strServerName = getToken(connectString, "Data Source".ToUpper());
                clsGlobal.strDBName = getToken(connectString, "Initial Catalog".ToUpper());

                clsGlobal.mainAppEMailServerAddress = clsGlobal.getMainAppIniStr("EMailServerAddress");
                clsGlobal.mainAppEMailSenderAddress = clsGlobal.getMainAppIniStr("EMailSenderAddress");
                clsGlobal.mainAppEMailUser = clsGlobal.getMainAppIniStr("EMailUser");
                clsGlobal.mainAppEMailPassword = clsGlobal.getMainAppIniStr("EMailPassword");

                // Job names carry the catalog name: catalog "Sales" gives
                // "secDbBackupShortTerm_Sales". clsJob compares its job name against these fields
                // to pick what to build.
                clsGlobal.secDbBackupDynamic = "secDbBackupShortTerm_" + strDBName;
                clsGlobal.secDbBackupConstant = "secDbBackupLongTerm_" + strDBName;
                clsGlobal.secRebuildIndexes = "secRebuildIndexes_" + strDBName;
                clsGlobal.secUpdateStat = "secUpdateStat_" + strDBName;
                clsGlobal.secShrinkDB = "secShrinkDB_" + strDBName;
                clsGlobal.secCheckIntegrity = "secCheckIntegrity_" + strDBName;
                clsGlobal.secLogHistory = "secLogHistory_" + strDBName;
                b = true;
            }
            catch (Exception ex)
            {
                logErr("ERROR reloadParams", ex.Message);
            }

            return b;
        }

        /// <summary>
        /// True when the major version, the text before the first '.', is below 9: "10.50.1600"
        /// gives false and "8.00.2039" gives true. No '.' at all, or one at the start, counts as
        /// version 8. A non-numeric major part throws, is logged, and the initial true is returned.
        /// </summary>
        public static bool getIsSql2000(string oVer)
        {
            bool b = true;
            try
            {
                string s = oTs(oVer);
                int i = s.IndexOf(".");
                if (i > 0)
                {
                    s = s.Substring(0, i);
                }
                else
                {
                    s = "8";
                }
                if (oTi(s) < 9)
                {
                    b = true;
                }
                else
                {
                    b = false;
                }
            }
            catch (Exception ex)
            {
                clsGlobal.logErr("ERROR isSql2000", ex.Message);
            }

            return b;
        }
    }
}
