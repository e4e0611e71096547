using System;
using System.Data;
using System.IO;

namespace DrateFen.DAL
{
    /// <summary>
    /// Writes errors to ErrorLog.xml and text lines to TextLog.txt, both beside the program.
    /// </summary>
    public static class Errorlog
    {
        private static readonly string ErrorFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ErrorLog.xml");
        private static readonly string TextFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TextLog.txt");

        /// <summary>
        /// A DataSet holding one entry for the exception.
        /// </summary>
        public static DataSet CreateDS(Exception ex)
        {
            DataSet ds = NewLog();
            AddEntry(ds, "", "", ex.Message, ex);
            return ds;
        }

        /// <summary>
        /// Adds one entry to the error log file, keeping the entries already there.
        /// </summary>
        public static void WriteError(string ClassFile, string FunctionName, string ErrorMessage, Exception StackTrace)
        {
            DataSet ds = NewLog();
            if (File.Exists(ErrorFile))
                ds.ReadXml(ErrorFile);
            AddEntry(ds, ClassFile, FunctionName, ErrorMessage, StackTrace);
            ds.WriteXml(ErrorFile);
        }

        public static void TextLog(string TexttoWrite)
        {
            File.AppendAllText(TextFile, TexttoWrite + Environment.NewLine);
        }

        private static DataSet NewLog()
        {
            DataSet ds = new DataSet("ErrorLog");
            DataTable dt = ds.Tables.Add("Error");
            foreach (string column in new[] { "LogDate", "ClassFile", "FunctionName", "ErrorMessage", "StackTrace" })
                dt.Columns.Add(column, typeof(string));
            return ds;
        }

        private static void AddEntry(DataSet ds, string ClassFile, string FunctionName, string ErrorMessage, Exception ex)
        {
            ds.Tables["Error"].Rows.Add(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), ClassFile, FunctionName, ErrorMessage, ex == null ? "" : ex.ToString());
        }
    }
}
