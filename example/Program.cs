using System;
using System.Data;
using DrateFen.BLL;

namespace DrateFen.Example
{
    /// <summary>
    /// What the workstation set-up and label screens do: save this workstation's POS printer
    /// settings, read them back by its hard-drive id, then record a printed label and list the log.
    /// </summary>
    class Program
    {
        static void Main()
        {
            long hardDriveId = Environment.TickCount & 0x7FFFFFFF;
            var printing = new Printing { RecordID = hardDriveId, POSPrinter = "Epson TM-T88", RegularReceiptPrint = "2", CCReceiptPrint = "1", Status = "Active" };
            Console.WriteLine("save printer settings: " + printing.Add(printing));
            foreach (DataRow row in printing.GetID(hardDriveId.ToString()).Rows)
                Console.WriteLine("workstation {0}: POS printer {1}, receipts {2}, card receipts {3}, {4}",
                    row["RecordID"], row["POSPrinter"], row["RegRecPrintNo"], row["CCRecPrintNo"], row["Status"]);

            var log = new PrintingLog { No = "100234", PatientName = "Ann Lee", DrugName = "Amoxicillin 500mg", Type = "Label", Status = "Active", CreatedBy = "tech1" };
            Console.WriteLine("record print log: " + log.AddPrintingLog(log));
            foreach (DataRow row in log.PrintLog().Rows)
                Console.WriteLine("printed {0}: Rx {1} for {2}, {3} ({4})", row["CreatedDate"], row["No"], row["PatientName"], row["DrugName"], row["Type"]);
        }
    }
}
