/*
 * Wraps one SQL Server connection for running stored procedures and plain-text queries. Building
 * an instance first copies an optional connection string from a text file into the app's config
 * file. It then reads the "PeltabexFB" entry into a static field that all instances share, and
 * creates the connection from it. Each query method opens the connection if it is closed, runs its
 * command and closes the connection in its finally block. ExecuteStoredProcedure also copies
 * output values back into the caller's dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.IO;
namespace LeadCaptureTool
{
    public class SqlHelper
    {
        public void GetConnectionString()
        {
            // The Connection folder is created on every call, even when no text file exists yet.
            string appPath = AppDomain.CurrentDomain.BaseDirectory + "\\Connection";
            if (!Directory.Exists(appPath)) { Directory.CreateDirectory(appPath); }
            string strFilePath = AppDomain.CurrentDomain.BaseDirectory + "\\Connection\\connectionString.txt";
            // With no text file, the config file is left untouched and its own value is used.
            if (File.Exists(strFilePath))
            {
                string strconnString = File.ReadAllText(strFilePath);
                var config = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.None);
                var connStrings = (System.Configuration.ConnectionStringsSection)config.GetSection("connectionStrings");
                if (connStrings != null)
                {
                    // The "PeltabexFB" entry must already exist in the config file; the file
                    // contents replace its value and are saved back to disk.
                    connStrings.ConnectionStrings["PeltabexFB"].ConnectionString = strconnString;
                    // Saving writes the new value into the config file on disk, so later runs use
                    // it even without the text file.
                    config.Save();
                    // Without the refresh, the read below could return the value cached before the
                    // save.
                    System.Configuration.ConfigurationManager.RefreshSection("connectionStrings");
                }
            }
            strConnectionString = System.Configuration.ConfigurationManager.ConnectionStrings["PeltabexFB"].ToString();
        }
        /// <summary>
        /// Static, so each new instance overwrites the value every other instance sees.
        /// </summary>
        public static string strConnectionString = "";
        private SqlConnection mobjSqlConn;

        public SqlHelper()
        {
            GetConnectionString();
            if (strConnectionString != null)
            {
                mobjSqlConn = new SqlConnection(strConnectionString);
            }
        }

        public bool IsConnection
        {
            get
            {
                // Opens the connection and leaves it open. The property returns true, or Open
                // throws.
                if (mobjSqlConn.State == ConnectionState.Closed)
                    mobjSqlConn.Open();
                return true;
            }
        }

        public DataSet GetMultipleResultSets(string strSqlSPName, Dictionary<string, Object> @params)
        {
            SqlCommand cmd = null;
            SqlDataAdapter da = null;
            DataSet ds = null;
            try
            {
                if (mobjSqlConn.State == ConnectionState.Closed)
                    mobjSqlConn.Open();
                cmd = mobjSqlConn.CreateCommand();
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = strSqlSPName;

                if (@params != null)
                {
                    foreach (string key in @params.Keys)
                    {
                        // Each dictionary key is passed as the parameter name unchanged, and the
                        // parameter type is inferred from its value.
                        cmd.Parameters.AddWithValue(key, @params[key]);
                    }
                }

                ds = new DataSet();
                da = new SqlDataAdapter(cmd);
                // Fill adds one table to the DataSet for each result set the procedure returns.
                da.Fill(ds);
                return ds;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                mobjSqlConn.Close();
            }
        }

        public int ExecuteStoredProcedure(string strSPName, ref Dictionary<string, Object> @params, List<string> outParams)
        {
            SqlCommand objCommand = null;
            int iExec = 0;

            try
            {
                if (mobjSqlConn.State == ConnectionState.Closed)
                    mobjSqlConn.Open();

                objCommand = mobjSqlConn.CreateCommand();

                objCommand.CommandType = CommandType.StoredProcedure;
                objCommand.CommandText = strSPName;

                if (@params != null)
                {
                    foreach (string key in @params.Keys)
                    {
                        objCommand.Parameters.AddWithValue(key, @params[key]);
                    }
                    // Only parameters already added from @params can be marked, so every output
                    // name must also be a key in @params.
                    if (outParams != null)
                    {
                        foreach (SqlParameter param in objCommand.Parameters)
                        {
                            if (outParams.Contains(param.ParameterName))
                            {
                                // InputOutput sends the dictionary value in and lets the procedure
                                // return a new one.
                                param.Direction = ParameterDirection.InputOutput;
                            }
                        }
                    }
                }

                // The result is the number of rows affected, not an output value.
                iExec = objCommand.ExecuteNonQuery();
                if (outParams != null)
                {
                    foreach (string key in outParams)
                    {
                        // For example, with @params {"@Id": 0} and outParams ["@Id"],
                        // @params["@Id"] holds the procedure's value after the call.
                        @params[key] = objCommand.Parameters[key].Value;
                    }
                }
                return iExec;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                mobjSqlConn.Close();
            }
        }

        public DataTable GetQueryResults(string strSqlQuery)
        {
            SqlCommand cmd = null;
            DataTable dt = null;
            try
            {
                if (mobjSqlConn.State == ConnectionState.Closed)
                    mobjSqlConn.Open();
                cmd = mobjSqlConn.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = strSqlQuery;

                dt = new DataTable();
                // OverwriteChanges loads the rows unchanged, so the table has no pending edits
                // afterwards.
                dt.Load(cmd.ExecuteReader(), LoadOption.OverwriteChanges);
                return dt;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                mobjSqlConn.Close();
            }
        }
    }
    internal enum LogType
    {
        Info,
        Message,
        Exception
    }
}
