/*
 * Wraps a CMqFieldCollection and finds fields in it either by name plus relationship type or by
 * GID. Both searches scan the collection in order and take the first match. The public GetField
 * overloads wrap a match in a new Field and return null when nothing matches. GetFieldByGID
 * returns the raw CMqField for use inside the assembly, as VNDtsDataReader does.
 */
using MqDbTools_Interop = MqDBTools404;

namespace VNDBUtils
{
    public partial class FieldCollection
    {
        #region Variables
        private  MqDbTools_Interop.CMqFieldCollection m_mqFieldCol;
        #endregion

        #region Constructors
        public FieldCollection(MqDbTools_Interop.CMqFieldCollection oMqFieldCol) { this.m_mqFieldCol = oMqFieldCol; }
        #endregion
        #region Properties
        public MqDbTools_Interop.CMqFieldCollection MqFields
        {
            get { return this.m_mqFieldCol; }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Each call builds a new Field, so two calls for the same field give separate wrappers,
        /// each with its own ChoiceTable cache.
        /// </summary>
        public Field GetField(string sFieldName, TableRelationshipType iRelationShipType)
        {
            MqDbTools_Interop.CMqField oMqFld = this.GetMqField(sFieldName, iRelationShipType);
            Field oRslt = null;
            if (oMqFld != null)
            {
                oRslt = new Field(oMqFld);
            }
            return oRslt;
        }
        public Field GetField(string sGID)
        {
            MqDbTools_Interop.CMqField oMqFld = this.GetFieldByGID(sGID);
            Field oRslt = null;
            if (oMqFld != null)
            {
                oRslt = new Field(oMqFld);
            }
            return oRslt;
        }
        private MqDbTools_Interop.CMqField GetMqField(string sFieldName, TableRelationshipType iRelationShipType)
        {
            foreach (MqDbTools_Interop.CMqField oMqFld in this.m_mqFieldCol)
            {
                // Names are compared with ordinal, case-sensitive equality, and the relationship
                // code must match as well.
                if (oMqFld.FieldName == sFieldName && (TableRelationshipType)oMqFld.RelationShipType == iRelationShipType)
                {
                    return oMqFld;
                }
            }
            return null;
        }
        internal MqDbTools_Interop.CMqField GetFieldByGID(string sGID)
        {
            foreach (MqDbTools_Interop.CMqField oMqFld in this.m_mqFieldCol)
            {
                if (oMqFld.GID == sGID)
                {
                    return oMqFld;
                }
            }
            return null;
        }
        #endregion
    }
}
