/*
 * Tests the waiting-documents counter run by TimerDocExportErrLog and the print queue worker,
 * which reads PAJEK Config.xml and the TXT table of the pajek database. Queue replaces TXT with
 * text and status pairs, and Status reads one row back. RunWorker turns the worker on through the
 * config, records every text the status box takes, then writes the default config with
 * PRINTDevicesReports off and waits so the current pass ends. Tests that speed the timer up to 300
 * ms set it back to 30000 ms afterwards.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using MobosPC.Common;
using Xunit;

namespace SelneVel.Tests
{
    /// <summary>The waiting-documents counter and the print queue worker of the main window, on the stand-in databases.</summary>
    [Collection("program")]
    public class PrintQueueTests
    {
        private static TextBox StatusBox => Ui.Get(() => Ui.Named<TextBox>("_lblDocExportErrLogCount"));

        private static int Status(string txt)
        {
            // ExecuteScalar returns an object; a missing row gives null, which Convert.ToInt32
            // turns into 0.
            return Convert.ToInt32(Db.Run(Db.Pajek, "SELECT STATUS FROM TXT WHERE TXT = ?", txt));
        }

        private static void Queue(params object[] rows)
        {
            Db.Run(Db.Pajek, "DELETE FROM TXT");
            // Arguments come in text, status pairs: Queue("a", 50, "b", 51) inserts two rows, and
            // Queue() only empties the table. An odd count would index past the end.
            for (int i = 0; i < rows.Length; i += 2)
                Db.Run(Db.Pajek, "INSERT INTO TXT (TXT, STATUS) VALUES (?, ?)", rows[i], rows[i + 1]);
        }

        /// <summary>Lets the worker run with the given settings, recording what it writes in the status box.</summary>
        private static List<string> RunWorker(Func<bool> until, bool printDevicesReports = true, bool bigPrinter = true)
        {
            List<string> texts = new List<string>();
            TextBox box = StatusBox;
            // TextChanged runs on the UI thread, so the handler is attached and removed there
            // through Ui.Do.
            EventHandler record = (s, e) => texts.Add(box.Text);
            Ui.Do(() => box.TextChanged += record);
            PajekConfig.Write(printDevicesReports, bigPrinter);
            // The condition is polled every 200 ms from the test thread, for at most 20 seconds.
            DateTime end = DateTime.Now.AddSeconds(20);
            while (!until() && DateTime.Now < end)
                Thread.Sleep(200);
            // The default config stops further printing; the 3.5 s sleep lets the running pass
            // finish so its texts are still recorded.
            PajekConfig.Write();
            Thread.Sleep(3500);
            Ui.Do(() => box.TextChanged -= record);
            return texts;
        }

        [Fact]
        public void WaitingDocumentsAreCounted()
        {
            Db.Run(Db.Main, "DELETE FROM Head");
            Db.Run(Db.Main, "INSERT INTO Head (Head, Firm, Status) VALUES ('W1', 1, 8), ('W2', 2, 8), ('W3', 1, 5)");
            Ui.Do(() => Ui.Main.TimerDocExportErrLog.Interval = 300);
            // W1 and W2 have status 8 and are both counted although their firms differ; W3 with
            // status 5 is not. Wait returns null until the text matches because it stops only on a
            // non-default value.
            Assert.Equal("2", Ui.Wait(() => StatusBox.Text == "2" ? "2" : null));
            Db.Run(Db.Main, "DELETE FROM Head");
            // When no documents are waiting, the box is empty rather than "0".
            Assert.Equal("", Ui.Wait(() => StatusBox.Text == "" ? "" : null));
            Ui.Do(() => Ui.Main.TimerDocExportErrLog.Interval = 30000);
        }

        [Fact]
        public void CounterErrorStopsTheTimerWithAMessage()
        {
            // A wrong password makes the counter's query fail, which shows the message and
            // disables the timer.
            InterFormCommunication.Singleton.DatabasePWD = "wrong";
            Ui.Do(() => Ui.Main.TimerDocExportErrLog.Interval = 300);
            Assert.StartsWith("Preverjanje dokumentov v čakalnici se do ponovnega zagona programa ne bo izvajalo", Ui.CloseMessageBox());
            Assert.False(Ui.Get(() => Ui.Main.TimerDocExportErrLog.Enabled));
            // Restores the password and restarts the timer so later tests have a working counter.
            InterFormCommunication.Singleton.DatabasePWD = "selnevel";
            Ui.Do(() =>
            {
                Ui.Main.TimerDocExportErrLog.Interval = 30000;
                Ui.Main.TimerDocExportErrLog.Start();
            });
        }

        [Fact]
        public void QueuedReceiptsGoToPrintingAndStopWhereMonoHasNoCom()
        {
            foreach (string table in new[] { "Types", "Head", "Subject", "Users", "Position", "Object", "Products" })
                Db.Run(Db.Pajek, "DELETE FROM " + table);
            Db.Run(Db.Pajek, "INSERT INTO Types VALUES (10001, 'Prevzemnica')");
            Db.Run(Db.Pajek, "INSERT INTO Head (Head, Firm, AddParam1, AddParam2, AddParam3, MRead1) VALUES ('A12', 1, 'S1', 'S2', 'plomba 7', 'p1'), ('V7', 1, NULL, NULL, 'vožnja', NULL)");
            Db.Run(Db.Pajek, "INSERT INTO Subject VALUES ('S1', 1, 'Banka'), ('S2', 1, 'Trezor')");
            Db.Run(Db.Pajek, "INSERT INTO Users VALUES ('Janez', 'p1')");
            Db.Run(Db.Pajek, "INSERT INTO Object VALUES ('EUR50', 1, 1, 'Bankovci 50')");
            Db.Run(Db.Pajek, "INSERT INTO Products VALUES ('EUR50', 1, 1, 50, 1, 0.001, 'B')");
            Db.Run(Db.Pajek, "INSERT INTO Position VALUES ('A12', 1, 'EUR50', 20, 10001, NULL)");
            // Queues a receipt row at status 50 and a driving row at status 51.
            Queue("1;A12;10001;true", 50, "REL1;S2;V7;Janez;Miha", 51);
            // Stops once the receipt reaches 45 and the driving row reaches 35.
            List<string> texts = RunWorker(() => Status("1;A12;10001;true") == 45 && Status("REL1;S2;V7;Janez;Miha") == 35);

            Assert.Equal(45, Status("1;A12;10001;true"));
            Assert.Equal(35, Status("REL1;S2;V7;Janez;Miha"));
            // The expected text comes from a new PlatformNotSupportedException, so it matches the
            // runtime's own message.
            string com = new PlatformNotSupportedException().Message;
            Assert.Contains(texts, t => t.Contains("Napaka pri tiskanju ReportPrevzem.rpt:") && t.Contains(com));
            Assert.Contains(texts, t => t.Contains("Napaka pri tiskanju VoznjaStockPotrdilo.rpt:") && t.Contains(com));
            Assert.True(Ui.Get(() => Ui.Named<Button>("btnClearPrintQueue").Visible));
        }

        [Fact]
        public void PassesWithNothingQueuedLeaveNoPajekConnectionOpen()
        {
            Queue();
            DateTime end = DateTime.Now.AddSeconds(10);
            RunWorker(() => DateTime.Now > end);
            // After 10 seconds of passes over an empty queue, at most one connection to the pajek
            // database may remain.
            Assert.InRange(Convert.ToInt32(Db.Run(Db.Main, "SELECT COUNT(*) FROM information_schema.PROCESSLIST WHERE DB = 'pajek'")), 0, 1);
        }

        [Fact]
        public void MissingBigPrinterIsReportedAndNothingPrints()
        {
            Queue("1;A12;10001;true", 50);
            // With bigPrinter false the BigPrinter element is left out of the config, and the row
            // must stay at 50.
            List<string> texts = RunWorker(() => StatusBox.Text.StartsWith("Napaka v nastavitvah!"), bigPrinter: false);
            Assert.Contains("Napaka v nastavitvah! Manjka nastavitev BigPrinter oz. DatabasePajekConnectionString", texts);
            Assert.Equal(50, Status("1;A12;10001;true"));
        }

        [Fact]
        public void PrintDevicesReportsOffLeavesTheQueue()
        {
            Queue("1;A12;10001;true", 50, "REL1;S2;V7;Janez;Miha", 51);
            // The condition never holds, so the worker runs the full 20 seconds; no status text
            // and unchanged statuses show it did nothing.
            List<string> texts = RunWorker(() => false, printDevicesReports: false);
            Assert.Empty(texts);
            Assert.Equal(50, Status("1;A12;10001;true"));
            Assert.Equal(51, Status("REL1;S2;V7;Janez;Miha"));
        }

        [Fact]
        public void ClearButtonCopiesTheMessageAndMovesPendingRowsAside()
        {
            // Rows at 50 and 51 are pending and are expected to move to 60 and 61; the row at 45
            // must stay as it is.
            Queue("a", 50, "b", 51, "c", 45);
            Ui.Do(() =>
            {
                Ui.Main.PrintingUpdateTextBox("Napaka pri tiskanju");
                Ui.Main.setClearButtonVisible(true);
            });
            // Posted because the click shows a message box.
            Ui.Post(() => Ui.Named<Button>("btnClearPrintQueue").PerformClick());
            Assert.Equal("Sporočilo shranjeno v ClipBoard:" + Environment.NewLine + "Napaka pri tiskanju", Ui.CloseMessageBox());
            // The status update happens after the message box is closed, so it is polled.
            Assert.Equal(61, Ui.Wait(() => Status("b") == 61 ? 61 : 0));
            Assert.Equal(new[] { 60, 61, 45 }, new[] { Status("a"), Status("b"), Status("c") });
            Assert.Equal("Napaka pri tiskanju", Ui.Get(() => Clipboard.GetText()));
        }
    }
}
