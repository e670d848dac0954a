// Stand-in for the host's COM library MqSQL10: the fields of one SQL query, each with its field ID and its column in the query's rows.
using System.Collections.Generic;

namespace MqSQL10
{
    public class CMqSQLField
    {
        public int FieldID { get; set; }
        public string ColumnName { get; set; }
    }

    public class CMqSQLFieldCol : List<CMqSQLField> { }
}
