using System;
using System.Data;
using DrateFen.DAL;
namespace DrateFen.BLL
{
    /// <summary>
    /// Error logging class 
    /// </summary>
    public static class Errorlog
    {
        /// <summary>
        /// create dataset for log file
        /// </summary>
        public static DataSet CreateDS(Exception ex)
        {
            try
            {
                // Passes straight to DrateFen.DAL.Errorlog. A failure there reaches the caller
                // as the same exception object.
                return DrateFen.DAL.Errorlog.CreateDS(ex);
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// StackTrace is the whole Exception, passed on unchanged with the three strings.
        /// </summary>
        public static void WriteError(string ClassFile, string FunctionName, string ErrorMessage, Exception StackTrace)
        {
            try
            {
                DrateFen.DAL.Errorlog.WriteError(ClassFile, FunctionName, ErrorMessage, StackTrace);
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        public static void TextLog(string TexttoWrite)
        {
            try
            {
                // The text is passed on unchanged, with no formatting added here.
                DrateFen.DAL.Errorlog.TextLog(TexttoWrite);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
