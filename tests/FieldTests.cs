/*
 * Unit tests for FieldCollection, choice lookup and VNDtsDataReader, run on an in-memory field
 * list and a one-row DataTable with no server. The list holds two fields named Name on different
 * tables and relationship types, so a lookup by name alone would be ambiguous. The reader's query
 * map covers fields 10 and 12 but not 11. xUnit builds a fresh instance for each test, so
 * SetItem's change to the row never reaches another test.
 */
using System.Data;
using MqDBTools404;
using MqSQL10;
using Xunit;

namespace VNDBUtils.Tests
{
    public class FieldTests
    {
        /// <summary>
        /// The raw RelationShipType values -1 and 2 are expected back as RelationshipTypeMainTable
        /// and RelationshipType1_MTable, and TableDSType is expected back as TableDS.
        /// </summary>
        private readonly FieldCollection m_oFlds = new FieldCollection(new CMqFieldCollection
        {
            new CMqField { GID = "G-NAME", FieldName = "Name", FieldID = 10, TableName = "Colour", RelationShipType = -1, TableDSType = 1 },
            new CMqField { GID = "G-SHADE", FieldName = "Name", FieldID = 11, TableName = "Shade", RelationShipType = 2, TableDSType = 2 },
            new CMqField { GID = "G-STATUS", FieldName = "Status", FieldID = 12, TableName = "Colour", RelationShipType = -1,
                ChoiceValues = new CMqLookupValCol { new CMqLookupVal { ID = 1, Name = "Active" }, new CMqLookupVal { ID = 2, Name = "Retired" } } },
        });
        // the query holds the colour's name and status, not the shade's name
        private readonly VNDtsDataReader m_oReader;
        private readonly DataRow m_oRow;

        public FieldTests()
        {
            // The column ColourName differs from the field name Name, so passing tests show the
            // reader maps through these entries, not through field names.
            m_oReader = new VNDtsDataReader(m_oFlds, new CMqSQLFieldCol { new CMqSQLField { FieldID = 10, ColumnName = "ColourName" }, new CMqSQLField { FieldID = 12, ColumnName = "Status" } });
            var oTable = new DataTable();
            oTable.Columns.Add("ColourName");
            // Status is typed int so GetItem on field 12 gives a boxed 2; an untyped column would
            // hold the string "2" and the equality check would fail.
            oTable.Columns.Add("Status", typeof(int));
            m_oRow = oTable.Rows.Add("Red", 2);
        }

        [Fact]
        public void GetField_FindsTheFieldByNameAndRelationshipTypeOrByGID()
        {
            var oFld = m_oFlds.GetField("Name", TableRelationshipType.RelationshipTypeMainTable);
            Assert.Equal(("Name", 10, "Colour", TableRelationshipType.RelationshipTypeMainTable, 1), (oFld.Name, oFld.ID, oFld.Table, oFld.RelationShipType, oFld.TableDS));
            Assert.Equal(12, m_oFlds.GetField("G-STATUS").ID);
        }

        [Fact]
        public void GetField_MatchesTheRelationshipTypeAndGivesNullWhenNoFieldMatches()
        {
            Assert.Equal(11, m_oFlds.GetField("Name", TableRelationshipType.RelationshipType1_MTable).ID);
            // The 1_1 relationship matches neither field named Name, so the result is null rather
            // than the first name match.
            Assert.Null(m_oFlds.GetField("Name", TableRelationshipType.RelationshipType1_1Table));
            Assert.Null(m_oFlds.GetField("Colourless", TableRelationshipType.RelationshipTypeMainTable));
            Assert.Null(m_oFlds.GetField("G-NONE"));
        }

        [Fact]
        public void ChoiceValues_GetID_GivesTheChoiceIDOrNotFound()
        {
            var oChoices = m_oFlds.GetField("G-STATUS").ChoiceValues;
            Assert.Equal(2, oChoices.GetID("Retired"));
            Assert.Equal(ChoiceTable.ID_NotFound, oChoices.GetID("Lost"));
        }

        [Fact]
        public void VNDtsDataReader_GetsAndSetsRowValuesByField()
        {
            Assert.Equal("Red", m_oReader.GetItem("G-NAME", m_oRow));
            // GetItem also accepts a field ID directly instead of a GID.
            Assert.Equal(2, m_oReader.GetItem(12, m_oRow));
            Assert.True(m_oReader.SetItem("G-NAME", m_oRow, "Blue"));
            Assert.Equal("Blue", m_oRow["ColourName"]);
        }

        [Fact]
        public void VNDtsDataReader_GivesNullAndFalseForAFieldOutsideTheCollectionOrTheQuery()
        {
            Assert.Null(m_oReader.GetItem("G-NONE", m_oRow));
            Assert.False(m_oReader.SetItem("G-NONE", m_oRow, "Blue"));
            // G-SHADE is in the field collection, but its ID 11 is missing from the query map, so
            // both calls fail.
            Assert.Null(m_oReader.GetItem("G-SHADE", m_oRow));
            Assert.False(m_oReader.SetItem("G-SHADE", m_oRow, "Blue"));
            // The failed SetItem calls must leave the row as it was.
            Assert.Equal("Red", m_oRow["ColourName"]);
        }
    }
}
