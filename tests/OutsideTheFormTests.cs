/*
 * Checks Form1's work with files and programs outside the form. One test lists, loads and runs a
 * saved setting file; the other starts the PDF reader on the register map. Both tests run inside
 * Ui.InDirectory, and the form reads the setting list from that directory and looks for the map
 * there.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace BmsTester.Tests
{
    public class OutsideTheFormTests
    {
        [Fact]
        public void SavedCommandsTabListsLoadsAndRunsASettingFile()
        {
            Ui.InDirectory(dir =>
            {
                Ui.Run(form =>
                {
                    // The second tab holds the saved list, and DoEvents lets the tab switch run.
                    // Loading and running with nothing listed must not start a task.
                    form.Get<TabControl>("tabControl1").SelectedIndex = 1;
                    Application.DoEvents();
                    form.Press("btnLoad");
                    form.Press("btnRunComm");
                    Assert.DoesNotContain("Task", form.Log());
                    // The file has a date line, the setting name, a general line, and then per
                    // command a field line followed by a remark line. The asserts after loading
                    // tie those fields to the controls.
                    File.WriteAllLines(Path.Combine(dir, "seq.scw"), new[] { "date", "write then read", "1 2 C False False True 0.5",
                        "False False False True 0F 1 1 07 1234 12", "write 0x1234", "False True True False 0F 1 1 07 0000 12", "read it back" });
                    // Refresh lists each .scw file by its name without the extension.
                    form.Press("btnRefresh");
                    Assert.Equal(new[] { "seq" }, form.Get<ListBox>("listBox1").Items.Cast<string>());
                    form.Press("btnLoad");
                    Assert.Equal(2, form.Get<NumericUpDown>("nudCommand").Value);
                    Assert.True(form.Get<RadioButton>("rbRead1").Checked);
                    Assert.Equal(new[] { "07", "0F", "read it back", "write then read" },
                        new[] { form.Box("tbRegAddr1"), form.Box("tbDataCRC1"), form.Box("tbRemark"), form.Box("tbSetting") });
                    Assert.Equal(12, form.Get<NumericUpDown>("nudDevAddress1").Value);
                    Assert.True(form.Get<CheckBox>("cbStandby1").Checked);
                    Assert.True(form.Get<CheckBox>("cbShutdown1").Checked);

                    // Command 2 reads register 07 of device 12 (device byte EC) and logs 1234 with
                    // CRC AE.
                    form.Press("btnRunComm");
                    Ui.WaitFor(() => form.Log().Contains("Task Completed..."));
                    Assert.Contains("Command 2 :EC:CE:0F:\n\nStart Register: 07\nData Read: \n:1234:\nCRC : AE\n", form.Log());
                });
            });
        }

        [Fact]
        public void RegisterMapStartsThePdfReaderOnTheMapOfTheWorkingDirectory()
        {
            Ui.InDirectory(dir =>
            {
                string record = Path.Combine(dir, "args");
                // A shell script named AcroRd32.exe is put first on PATH and writes its arguments
                // to the record file, so the test sees what the form passed. The ':' separator
                // means this needs a Unix-like system.
                File.WriteAllText(Path.Combine(dir, "AcroRd32.exe"), "#!/bin/sh\necho \"$@\" > '" + record + "'\n");
                System.Diagnostics.Process.Start("chmod", "+x '" + Path.Combine(dir, "AcroRd32.exe") + "'").WaitForExit();
                string path = System.Environment.GetEnvironmentVariable("PATH");
                System.Environment.SetEnvironmentVariable("PATH", dir + ":" + path);
                try
                {
                    Ui.Run(form =>
                    {
                        form.Press("button1");
                        // Waiting for the trailing newline ensures echo has finished writing. PATH
                        // is restored in finally even when an assert fails.
                        Ui.WaitFor(() => File.Exists(record) && File.ReadAllText(record).EndsWith("\n"));
                    }, initialize: false);
                    Assert.Equal(Path.Combine(dir, "AN49503Aregmap.pdf") + "\n", File.ReadAllText(record));
                }
                finally { System.Environment.SetEnvironmentVariable("PATH", path); }
            });
        }
    }
}
