/*
 * Runs SQL against a CMqDataStore through OleDb. Each call opens a new connection from the store's
 * connection string and closes and disposes it in a finally block.
 */
using System.Data.OleDb;
using MqDBTools404;
using MqUtilsNET;
using System.Data;

namespace VNDBUtils
{
    public class VNDataStore
    {
        private CMqDataStore m_oMQDataStore;

        public CMqDataStore MQDataStore
        {
            get { return m_oMQDataStore; }
        }
        public VNDataStore(CMqDataStore oMQDataStore)
        {
            m_oMQDataStore = oMQDataStore;
        }
        
        /// <summary>
        /// Returns the first column of the first row, or null when there are no rows. Exceptions
        /// reach the caller without being logged.
        /// </summary>
        public object ExecuteScalar(string SQLQuery)
        {
            OleDbConnection DBCon = new OleDbConnection(m_oMQDataStore.ConnectionString());

            try
            {
                MqEventLog.LogInformation("DB connection open", MqEventLog.EventLogLevel.Deep);
                DBCon.Open();
                var myCommand = new OleDbCommand(SQLQuery, DBCon);
                return myCommand.ExecuteScalar();
            }
            finally
            {
                MqEventLog.LogInformation("DB connection closed", MqEventLog.EventLogLevel.Deep);
                DBCon.Close();
                DBCon.Dispose();
            }
        }
        public DataSet ExecuteQuery(string SQLQuery)
        {
            OleDbConnection DBCon = new OleDbConnection(MQDataStore.ConnectionString());
            var myDBDataAdapter = new OleDbDataAdapter(SQLQuery, DBCon);
            var DS = new DataSet();

            try
            {
                MqEventLog.LogInformation("DB connection open", MqEventLog.EventLogLevel.Deep);
                DBCon.Open();
                myDBDataAdapter.Fill(DS);
            }
            catch (System.Exception ex)
            {
                // Logs the failing query text and the store name, then rethrows the original
                // exception.
                MqEventLog.LogError("Error executing query: [" + SQLQuery + "] on " + MQDataStore.DataStoreName);
                MqEventLog.LogError(ex);
                throw;
            }
            finally
            {
                MqEventLog.LogInformation("DB connection closed", MqEventLog.EventLogLevel.Deep);
                DBCon.Close();
                DBCon.Dispose();
            }
            DBCon.Close();
            return DS;
        }
        
        public int ProviderType
        {
            get { return (int)MQDataStore.GeneralProviderType; }
        }
        /// <summary>
        /// Reads only the first table. sValDelimiter is passed as the row delimiter and an empty
        /// string as the column delimiter, so columns in a row are joined with nothing between them
        /// and every row ends with sValDelimiter. For example, rows A and B with delimiter ; give
        /// QuoteValue(A);QuoteValue(B);.
        /// </summary>
        public string ExecuteScalarList(string sSQL, string sValDelimiter, string sValWrapChar)
        {
            DataSet oDs = ExecuteQuery(sSQL);
            return VNDataSet.ToCSV(oDs.Tables[0], false, sValDelimiter, "", sValWrapChar);
        }
    }
}
