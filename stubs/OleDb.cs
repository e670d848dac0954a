// Stand-in for System.Data.OleDb, which works on Windows only: it hands on to MySqlConnector on the stand-in SQL server.
using System.Data.Common;
using MySqlConnector;

namespace System.Data.OleDb
{
    public class OleDbConnection : IDisposable
    {
        internal readonly MySqlConnection m_oConnection;

        public OleDbConnection(string sConnectionString)
        {
            var oBuilder = new DbConnectionStringBuilder { ConnectionString = sConnectionString };
            // Real OleDb uses the Provider keyword to choose the OLE DB provider; here it is
            // dropped and the rest goes to MySqlConnector.
            oBuilder.Remove("Provider");
            m_oConnection = new MySqlConnection(oBuilder.ConnectionString);
        }
        public void Open() { m_oConnection.Open(); }
        public void Close() { m_oConnection.Close(); }
        public void Dispose() { m_oConnection.Dispose(); }
    }

    public class OleDbCommand
    {
        private readonly MySqlCommand m_oCommand;

        public OleDbCommand(string sSQL, OleDbConnection oConnection) { m_oCommand = new MySqlCommand(sSQL, oConnection.m_oConnection); }
        public object ExecuteScalar() { return m_oCommand.ExecuteScalar(); }
    }

    public class OleDbDataAdapter
    {
        private readonly MySqlDataAdapter m_oAdapter;

        public OleDbDataAdapter(string sSQL, OleDbConnection oConnection) { m_oAdapter = new MySqlDataAdapter(sSQL, oConnection.m_oConnection); }
        public int Fill(DataSet oDataSet) { return m_oAdapter.Fill(oDataSet); }
    }
}
