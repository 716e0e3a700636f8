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
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            string before = Directory.GetCurrentDirectory();
            File.WriteAllText(Path.Combine(dir, "cells.scw"), "");
            File.WriteAllText(Path.Combine(dir, "notes.txt"), "");
            Directory.SetCurrentDirectory(dir);
            try
            {
                Ui.Run(form =>
                {
                    Assert.StartsWith("FTDI Device Open OK!", form.Log());
                    Assert.Equal(new[] { "cells" }, form.Get<ListBox>("listBox1").Items.Cast<string>());
                }, initialize: false);
            }
            finally { Directory.SetCurrentDirectory(before); }
        }

        [Fact]
        public void CrcMatchesTheCheckValueAndTheWriteFrame()
        {
            Assert.Equal(0xBC, cal.CRC_Calc(Encoding.ASCII.GetBytes("123456789")));
            Assert.Equal(0xDC, cal.CRC_Calc(new byte[] { 0xE1, 0x4E, 0x12, 0x34 }));
        }
    }
}
