/*
 * Checks the logging and clock helpers. Errorlog appends error entries to ErrorLog.xml and plain
 * lines to TextLog.txt in the application base directory, and the test reads both files back.
 * CreateDS turns an exception into a DataSet. ClsGeneral's clock values must carry no
 * milliseconds.
 */
using System;
using System.IO;
using System.Xml.Linq;
using System.Linq;
using DrateFen.BLL;
using Xunit;

namespace DrateFen.Tests
{
    public class GeneralTests
    {
        [Fact]
        public void P10_WriteErrorAndTextLogCanBeReadBack()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            Errorlog.WriteError("Drug.cs", "ProcessDrug", "first failure", new InvalidOperationException("boom"));
            Errorlog.WriteError("Admins.cs", "Auth", "second failure", new Exception("bang"));
            // The Guid makes the line unique, so finding it as the last line proves this call
            // wrote it.
            string line = "till closed " + Guid.NewGuid();
            Errorlog.TextLog(line);

            var errors = XDocument.Load(Path.Combine(dir, "ErrorLog.xml")).Root.Elements("Error").ToList();
            // Entries are appended in call order: the last element comes from the second
            // WriteError and the one before it from the first.
            var last = errors[errors.Count - 1];
            Assert.Equal("Auth", (string)last.Element("FunctionName"));
            Assert.Contains("bang", (string)last.Element("StackTrace"));
            Assert.Equal("first failure", (string)errors[errors.Count - 2].Element("ErrorMessage"));
            Assert.Equal(line, File.ReadAllLines(Path.Combine(dir, "TextLog.txt")).Last());
            Assert.Equal("boom", Errorlog.CreateDS(new Exception("boom")).Tables[0].Rows[0]["ErrorMessage"]);
        }

        [Fact]
        public void P11_CurrentDateTimeIsNowInWholeSeconds()
        {
            // One second is subtracted because dropping milliseconds can put CurrentDateTime up to
            // a second behind Now: 10:00:05.700 becomes 10:00:05.000, still after 10:00:04.700.
            DateTime before = DateTime.Now.AddSeconds(-1);
            DateTime now = ClsGeneral.CurrentDateTime;
            Assert.Equal(0, now.Millisecond);
            Assert.InRange(now, before, DateTime.Now);
            Assert.Equal(0, ClsGeneral.ServerDate().Millisecond);
        }
    }
}
