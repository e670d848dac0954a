/*
 * Reads and writes DataRow cells by field identity instead of by column name. A field GID is
 * turned into a field ID through the FieldCollection, then the ID into a column name through the
 * CMqSQLFieldCol, and that column name indexes the row. Every public method catches exceptions,
 * logs them and returns null or false.
 */
using System;
using System.Data;
using MqSQL_Interop = MqSQL10;
using MqDBTools404;
using MqUtilsNET;

namespace VNDBUtils
{
    public partial class VNDtsDataReader
    {
        private FieldCollection m_oFlds;
        private MqSQL_Interop.CMqSQLFieldCol m_oSQLFlds;
        
        public VNDtsDataReader(FieldCollection oFlds, MqSQL_Interop.CMqSQLFieldCol oSQLFlds)
        {
            m_oFlds = oFlds;
            m_oSQLFlds = oSQLFlds;
        }
        /// <summary>
        /// Returns null when the GID or the field ID has no match. A matched but empty cell gives
        /// DBNull.Value instead, so callers can tell the two cases apart.
        /// </summary>
        public object GetItem(string sFieldGID, DataRow oRow)
        {
            try
            {
                object oRslt = null;
                var oFld = m_oFlds.GetFieldByGID(sFieldGID);
                if (oFld != null)
                {
                    oRslt = GetItem(oFld.FieldID, oRow);
                }
                return oRslt;
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(ex);
                return null;
            }
        }
        public object GetItem(int iFldID, DataRow oRow)
        {
            try
            {
                object oRslt = null;
                var sColName = GetRowColumnName(iFldID);
                if (sColName != null)
                {
                    oRslt = oRow[sColName];
                }
                return oRslt;
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(ex);
                return null;
            }
        }
        public bool SetItem(String sFieldGID, DataRow oRow, object value)
        {
            try
            {
                var bRslt = false;
                var oFld = m_oFlds.GetFieldByGID(sFieldGID);
                if (oFld != null)
                {
                    var sColName = GetRowColumnName(oFld.FieldID);
                    if (sColName != null)
                    {
                        // This assignment can throw, for example when the column is missing from
                        // the row's table or the value does not fit the column type; the error is
                        // logged and false is returned.
                        oRow[sColName] = value;
                        bRslt = true;
                    }
                }
                return bRslt;
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(ex);
                return false;
            }
        }
        private string GetRowColumnName(int iFldID)
        {
            foreach (MqSQL_Interop.CMqSQLField oSQLFld in m_oSQLFlds)
            {
                if (oSQLFld.FieldID == iFldID)
                {
                    return oSQLFld.ColumnName;
                }
            }
            return null;
        }
    }
}
