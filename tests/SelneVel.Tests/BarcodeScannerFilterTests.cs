/*
 * Sends the filter WM_CHAR messages for a seven-digit code and two Enters and checks that the
 * shared hub raises exactly one code. The second Enter finds an empty buffer and raises nothing,
 * and no message is swallowed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MobosPC.Common;
using Xunit;

namespace SelneVel.Tests
{
    public class BarcodeScannerFilterTests
    {
        [Fact]
        public void KeystrokesEndingInEnterComeOutOfTheHubAsOneCode()
        {
            List<string> codes = new List<string>();
            BarcodeScannedEventHandler handler = code => codes.Add(code);
            InterFormCommunication.Singleton.BarcodeScanned += handler;
            BarcodeScannerFilter filter = new BarcodeScannerFilter();
            foreach (char c in "3830001\r\r")
            {
                Message m = Message.Create(IntPtr.Zero, 0x0102, (IntPtr)c, IntPtr.Zero);
                Assert.False(filter.PreFilterMessage(ref m));
            }
            // Removed before asserting, so the shared hub keeps no handler from this test.
            InterFormCommunication.Singleton.BarcodeScanned -= handler;
            Assert.Equal(new[] { "3830001" }, codes);
        }
    }
}
