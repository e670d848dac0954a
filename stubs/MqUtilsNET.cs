// Stand-in for the host's MqUtilsNET assembly: its event log, INI reader and string quoting.
using System;
using System.IO;

namespace MqUtilsNET
{
    public static class MqEventLog
    {
        public enum EventLogLevel { Normal, Deep }

        public static void LogInformation(string sMessage, EventLogLevel iLevel = EventLogLevel.Normal)
        {
            Write("Information (" + iLevel + ")", sMessage);
        }
        public static void LogWarning(string sMessage) { Write("Warning", sMessage); }
        public static void LogError(string sMessage) { Write("Error", sMessage); }
        public static void LogError(Exception ex) { Write("Error", ex.GetType().Name + ": " + ex.Message); }

        private static void Write(string sLevel, string sMessage)
        {
            Console.Error.WriteLine(sLevel + ": " + sMessage.Replace(Environment.NewLine, " "));
        }
    }

    public class VNIniMgr
    {
        private readonly string m_sPath;

        public VNIniMgr(string sPath) { m_sPath = sPath; }

        public string Read(string sKey, string sSection)
        {
            string sCurrentSection = null;
            foreach (var sRawLine in File.ReadAllLines(m_sPath))
            {
                var sLine = sRawLine.Trim();
                var iEquals = sLine.IndexOf('=');
                if (sLine.StartsWith("[") && sLine.EndsWith("]"))
                {
                    sCurrentSection = sLine.Substring(1, sLine.Length - 2).Trim();
                }
                else if (iEquals > 0 && string.Equals(sCurrentSection, sSection, StringComparison.OrdinalIgnoreCase)
                    && string.Equals(sLine.Substring(0, iEquals).Trim(), sKey, StringComparison.OrdinalIgnoreCase))
                {
                    return sLine.Substring(iEquals + 1).Trim();
                }
            }
            return "";
        }
    }

    public static class VNString
    {
        public static string QuoteValue(string sValue, string sWrapChar)
        {
            if (string.IsNullOrEmpty(sWrapChar))
            {
                return sValue;
            }
            return sWrapChar + sValue.Replace(sWrapChar, sWrapChar + sWrapChar) + sWrapChar;
        }
    }
}
