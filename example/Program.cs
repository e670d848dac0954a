/*
 * Runs the sample against the server named by VNDB_SQL_SERVER, or localhost if it is unset. It
 * builds VNDBSample from the sample folder beside the executable, opens a VNDataStore on it and
 * prints a quoted name list and a row count. It then wraps a hand-built CMqFieldCollection in a
 * FieldCollection and pairs it with the query's field-to-column map in a VNDtsDataReader. Finally
 * it reads from the second row of the same query by field GID and looks up a choice ID by name.
 */
using System;
using System.IO;
using MqDBTools404;
using MqSQL10;

namespace VNDBUtils.Example
{
    // Does the host's part: creates the sample database from its scripts, queries it, and reads its fields as the host describes them
    public class Program
    {
        public static void Main()
        {
            var sSQLServer = Environment.GetEnvironmentVariable("VNDB_SQL_SERVER") ?? "localhost";
            // A false result does not stop the run, and the queries below still work when
            // VNDBSample was already there.
            var bCreated = new VNDBScripter().CreateDBsFromFolder(Path.Combine(AppContext.BaseDirectory, "sample"), sSQLServer);
            Console.WriteLine(bCreated ? "Created VNDBSample" : "VNDBSample not created: it is already there, or the log says what failed");

            var oDataStore = new VNDataStore(new CMqDataStore("VNDBSample", MqGeneralProviderType.SQLServer,
                "Provider=SQLOLEDB;Data Source=" + sSQLServer + ";Initial Catalog=VNDBSample;User ID=app_user;Password=<password>"));
            // Each name is wrapped in single quotes with any embedded quote doubled; DatabaseTests
            // expects the separator after every item, the last one included.
            Console.WriteLine("Colours: " + oDataStore.ExecuteScalarList("SELECT [Name] FROM [Colour] ORDER BY [ID]", ", ", "'"));
            Console.WriteLine("Count: " + oDataStore.ExecuteScalar("SELECT COUNT(*) FROM [Colour]"));

            var oFlds = new FieldCollection(new CMqFieldCollection
            {
                new CMqField { GID = "{COLOUR-NAME}", FieldName = "Name", FieldID = 1, TableName = "Colour", RelationShipType = -1 },
                new CMqField { GID = "{COLOUR-STATUS}", FieldName = "Status", FieldID = 2, TableName = "Colour", RelationShipType = -1,
                    ChoiceValues = new CMqLookupValCol { new CMqLookupVal { ID = 1, Name = "Active" }, new CMqLookupVal { ID = 2, Name = "Retired" } } },
            });
            var oSQLFlds = new CMqSQLFieldCol { new CMqSQLField { FieldID = 1, ColumnName = "Name" }, new CMqSQLField { FieldID = 2, ColumnName = "Status" } };
            // Rows is zero-based, so index 1 is the row with the second-lowest ID; with fewer than
            // two colours this indexer throws.
            var oRow = oDataStore.ExecuteQuery("SELECT [Name], [Status] FROM [Colour] ORDER BY [ID]").Tables[0].Rows[1];
            // The RelationShipType of -1 given to these CMqField entries is what matches
            // RelationshipTypeMainTable, as FieldTests also expects.
            var oFld = oFlds.GetField("Status", TableRelationshipType.RelationshipTypeMainTable);
            Console.WriteLine("Field: " + oFld.Name + " (ID " + oFld.ID + ", table " + oFld.Table + ", " + oFld.RelationShipType + ")");
            // The GID is expected to lead to FieldID 1 and then, through oSQLFlds, to the column
            // Name of oRow.
            Console.WriteLine("Second row's {COLOUR-NAME}: " + new VNDtsDataReader(oFlds, oSQLFlds).GetItem("{COLOUR-NAME}", oRow));
            // Retired has ID 2 here; a name not in the list gives ChoiceTable.ID_NotFound, per
            // FieldTests.
            Console.WriteLine("Choice 'Retired' of " + oFld.Name + ": ID " + oFld.ChoiceValues.GetID("Retired"));
        }
    }
}
