/*
 * Checks startup without initialization, and checks the CRC routine against fixed expected bytes.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace BmsTester.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartOpensTheDeviceAndListsTheSettingFilesOfTheWorkingDirectory()
        {
            Ui.InDirectory(dir =>
            {
                // Only the .scw file should be listed, with its extension dropped, while the .txt
                // file is left out.
                File.WriteAllText(Path.Combine(dir, "cells.scw"), "");
                File.WriteAllText(Path.Combine(dir, "notes.txt"), "");
                // Passing initialize: false skips btnInitial1, so the log holds only what startup
                // wrote.
                Ui.Run(form =>
                {
                    Assert.StartsWith("FTDI Device Open OK!", form.Log());
                    Assert.Equal(new[] { "cells" }, form.Get<ListBox>("listBox1").Items.Cast<string>());
                }, initialize: false);
            });
        }

        [Fact]
        public void CrcMatchesTheCheckValueAndTheWriteFrame()
        {
            // 0xBC is the expected result for the conventional check input "123456789".
            Assert.Equal(0xBC, cal.CRC_Calc(Encoding.ASCII.GetBytes("123456789")));
            Assert.Equal(0xDC, cal.CRC_Calc(new byte[] { 0xE1, 0x4E, 0x12, 0x34 }));
        }
    }
}
