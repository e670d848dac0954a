/*
 * Wraps a lookup-value collection passed in as object and resolves a choice name to its ID through
 * it.
 */
using MqDbTools_Interop = MqDBTools404;
using MqUtilsNET;

namespace VNDBUtils
{
    public class ChoiceTable
    {
        private MqDbTools_Interop.CMqLookupValCol m_oMqLookupValueCol;
        public string Name;

        public ChoiceTable(object oMqLookupValueCol) 
        {
            this.m_oMqLookupValueCol = (MqDbTools_Interop.CMqLookupValCol)oMqLookupValueCol;
        }

        public static readonly int ID_NotFound = -5555;

        /// <summary>
        /// Logs on every call whether the wrapped collection is null, then returns the first ID
        /// that matches the name, searching from 0.
        /// </summary>
        public int GetID(string sChoiceName)
        {
            MqEventLog.LogWarning("Is null m_oMqLookupValueCol:" + (m_oMqLookupValueCol == null));
            int iStartVal = 0;
            return this.m_oMqLookupValueCol.GetFirstIDFromName(ref sChoiceName, ref iStartVal);
        }
    }
}
