/*
 * Turns a DataTable into delimited text, with an optional header line of column names, and passes
 * every value through VNString.QuoteValue with the wrap character.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using MqUtilsNET;

namespace VNDBUtils {
internal class VNDataSet
{
    public static string ToCSV(DataTable sourceTable, bool includeHeaders, string sRowDelim, string sColDelim, string sValWrapChar)
    {
        string sRslt = "";
        if (includeHeaders)
        {
            IEnumerable<string> headerValues = sourceTable.Columns.OfType<DataColumn>().Select(column => MqUtilsNET.VNString.QuoteValue(column.ColumnName, sValWrapChar));
            sRslt = string.Join(sColDelim, headerValues) + sRowDelim;
        }
        IEnumerable<string> items = null;
        foreach (DataRow row in sourceTable.Rows)
        {
            object[] fields = row.ItemArray;
            items = fields.Select(field => VNString.QuoteValue(field.ToString(), sValWrapChar)).ToArray();
            // The row delimiter follows every row, including the last, and DBNull values become
            // empty text through ToString.
            sRslt += string.Join(sColDelim, items) + sRowDelim;
        }
        return sRslt;
    }
}
}
