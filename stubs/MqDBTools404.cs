// Stand-in for the host's COM library MqDBTools404: SQL Server (handed on to the stand-in server through MySqlConnector),
// the host's data stores, and its fields with their choice values.
using System;
using System.Collections.Generic;
using MySqlConnector;

namespace MqDBTools404
{
    public class CMqSQLServer
    {
        private MySqlConnection m_oConnection;

        public bool LogInSA(ref string sSQLSvr, ref string sSQLServer, ref bool bTrusted)
        {
            return LogIn(new MySqlConnectionStringBuilder { Server = sSQLServer, UserID = "sa" });
        }
        public bool LogIn(ref string sUser, ref string sPassword, ref string sDatabase, ref string sSQLServer)
        {
            return LogIn(new MySqlConnectionStringBuilder { Server = sSQLServer, UserID = sUser, Password = sPassword, Database = sDatabase });
        }
        public int RunStoredProcedureOneResult(ref string sSQL, ref string sParam)
        {
            return Convert.ToInt32(Command(sSQL).ExecuteScalar());
        }
        public bool RunStoredProcedureNoResults(ref string sSQL, ref bool bResults, ref int iResults, ref int iErrorNumber)
        {
            try
            {
                iResults = Command(sSQL).ExecuteNonQuery();
                return true;
            }
            catch (MySqlException ex)
            {
                iErrorNumber = ex.Number;
                return false;
            }
        }

        private bool LogIn(MySqlConnectionStringBuilder oBuilder)
        {
            m_oConnection?.Dispose();
            m_oConnection = new MySqlConnection(oBuilder.ConnectionString);
            m_oConnection.Open();
            return true;
        }
        private MySqlCommand Command(string sSQL)
        {
            // SQL Server's default schema [dbo] stands for the logged-in database here
            return new MySqlCommand(sSQL.Replace("[dbo].", ""), m_oConnection);
        }
    }

    public enum MqGeneralProviderType { Access = 1, SQLServer = 2 }

    public class CMqDataStore
    {
        private readonly string m_sConnectionString;

        public CMqDataStore(string sName, MqGeneralProviderType iProviderType, string sConnectionString)
        {
            DataStoreName = sName;
            GeneralProviderType = iProviderType;
            m_sConnectionString = sConnectionString;
        }
        public string DataStoreName { get; }
        public MqGeneralProviderType GeneralProviderType { get; }
        public string ConnectionString() { return m_sConnectionString; }
    }

    public class CMqField
    {
        public string GID { get; set; }
        public string FieldName { get; set; }
        public int FieldID { get; set; }
        public string TableName { get; set; }
        public int RelationShipType { get; set; }
        public int TableDSType { get; set; }
        public CMqLookupValCol ChoiceValues { get; set; }
    }

    public class CMqFieldCollection : List<CMqField> { }

    public class CMqLookupVal
    {
        public int ID { get; set; }
        public string Name { get; set; }
    }

    public class CMqLookupValCol : List<CMqLookupVal>
    {
        public int GetFirstIDFromName(ref string sName, ref int iStart)
        {
            for (var i = iStart; i < Count; i++)
            {
                if (this[i].Name == sName)
                {
                    return this[i].ID;
                }
            }
            return -5555;
        }
    }
}
