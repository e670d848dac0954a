/*
 * Wraps a CMqField passed in as object and exposes its name, IDs, table and relationship type as
 * read-only properties. The choice list is wrapped in a ChoiceTable that is built on first use and
 * then reused.
 */
using System;
using MqDbTools_Interop = MqDBTools404;

namespace VNDBUtils
{
    public class Field
    {
        #region Variables
        private MqDbTools_Interop.CMqField m_oMqField;
        private ChoiceTable m_oChoiceTable = null;
        #endregion

        #region Constructors
        /// <summary>
        /// The cast throws InvalidCastException for an object of any other type.
        /// </summary>
        public Field(object oMqField) { this.m_oMqField = (MqDbTools_Interop.CMqField)oMqField; }
        #endregion

        #region Properties
        public object MqField
        {
            get { return this.m_oMqField; }
        }
        public string Name
        {
            get { return this.m_oMqField.FieldName; }
        }
        public int ID
        {
            get { return this.m_oMqField.FieldID; }
        }
        public string Table
        {
            get { return this.m_oMqField.TableName; }
        }
        public TableRelationshipType RelationShipType
        {
            // The raw relationship code is cast straight to the enum, so a code with no matching
            // member still comes through as its number.
            get { return (VNDBUtils.TableRelationshipType)this.m_oMqField.RelationShipType; }
        }
        public int TableDS
        {
            get { return (int) this.m_oMqField.TableDSType; }
        }
        public ChoiceTable ChoiceValues
        {
            get 
            {
                // Built once per Field; later reads return the same ChoiceTable.
                if (m_oChoiceTable == null)
                {
                    m_oChoiceTable = new ChoiceTable(this.m_oMqField.ChoiceValues);
                }
                return m_oChoiceTable; 
            }
        }
        #endregion

    }

    public enum TableRelationshipType
    {
        /// <summary>
        /// The main table is -1, and related tables are numbered 1 to 3.
        /// </summary>
        RelationshipTypeMainTable = -1,
        RelationshipType1_1Table = 1,
        RelationshipType1_MTable = 2,
        RelationshipTypeM_MTable = 3
    }

    public enum DataType
    {
        Boolean = 1,
        Currency = 5,
        Date = 8,
        Text = 10,
        Memo = 12,
        Time = 101,
        Number = 102,
        SingleChoice = 103,
        MultiChoice = 104,
        SCC = 105,
        RelatedRecord = 106,
        DateTime = 109,
        SubRecordLink = 110,
        Password = 115,
        HTML = 120,
        SQLRowVersion = 121
    }
}
