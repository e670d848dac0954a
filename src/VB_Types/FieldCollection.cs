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
        public Field GetField(string sFieldName, TableRelationshipType iRelationShipType)
        {
            MqDbTools_Interop.CMqField oMgFld = this.GetMqField(sFieldName, iRelationShipType);
            Field oRslt = null;
            if (oMgFld != null)
            {
                oRslt = new Field(oMgFld);
            }
            return oRslt;
        }
        public Field GetField(string sGID)
        {
            MqDbTools_Interop.CMqField oMgFld = this.GetFieldByGID(sGID);
            Field oRslt = null;
            if (oMgFld != null)
            {
                oRslt = new Field(oMgFld);
            }
            return oRslt;
        }
        #endregion
    }
}
