/*
 * Checks running a command sequence: looping, stopping, exporting the result to CSV, and saving
 * and reloading a setting file. WriteThenRead builds a two-command sequence whose CRCs come from
 * the CRC button, so the device accepts both frames. The run goes on in the background, so
 * RunToTheEnd presses Run and waits until Task Completed is logged.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace BmsTester.Tests
{
    public class SequenceRunTests
    {
        // Command 1 writes value to register 0x12 of device 1, command 2 reads it back
        static void WriteThenRead(Form1 form, string value)
        {
            // Command 1 writes value to register 12 with its CRC filled in. Add shows command 2
            // with defaults, which is switched to a read of register 12 and given its own CRC.
            form.Set("tbRegAddr1", "12"); form.Set("tbDataWrite1", value);
            form.Press("btnDataCRC1");
            form.Press("btnAdd");
            form.Get<RadioButton>("rbRead1").Checked = true;
            form.Set("tbRegAddr1", "12");
            form.Press("btnDataCRC1");
        }

        static void RunToTheEnd(Form1 form)
        {
            form.Press("btnDataRun");
            Ui.WaitFor(() => form.Log().Contains("Task Completed..."));
        }

        [Fact]
        public void RunLoopsOverTheSequenceAndLogsEveryCommand()
        {
            Ui.Run(form =>
            {
                // In the frame, 0x64 holds register 12 shifted left with bit 7 clear for a write.
                // With 2 loops, progress reaches 50% and then 100%, and each loop's commands are
                // logged under its number.
                WriteThenRead(form, "0CCD");
                form.Get<CheckBox>("cbDataLoop").Checked = true;
                form.Set("tbDataLoop", "2");
                RunToTheEnd(form);
                string log = form.Log();
                Assert.Contains("Running in progress...50%\nRunning in progress...100%\nTask Completed...\nLoop :1\nCommand 1 :E1:64:0C:CD:71:\n\n", log);
                // The 10ms line is the default wait of 1 unit at 10 ms, logged between the two
                // commands. Command 2 reads back 0CCD with no CRC complaint.
                Assert.Contains("Loop :2\nCommand 1 :E1:64:0C:CD:71:\n\n10ms\nCommand 2 :E1:E4:82:\n\nStart Register: 12\nData Read: \n:0CCD:\nCRC : ", log);
                Assert.DoesNotContain("Wrong CRC", log);
                Assert.Contains("Command 2 : \n\n[R] Reg : 0x12  1 data", form.Box("tbCommand"));
            });
        }

        [Fact]
        public void StopCancelsTheRunAndAnEmptyFieldPreventsIt()
        {
            Ui.Run(form =>
            {
                // A wait of 20 units (200 ms) over 50 loops keeps the run going long enough to
                // press Stop after the first loop's 2%.
                form.Set("tbDataWait1", "20");
                form.Get<CheckBox>("cbDataLoop").Checked = true;
                form.Set("tbDataLoop", "50");
                form.Press("btnDataRun");
                Ui.WaitFor(() => form.Log().Contains("Running in progress...2%"));
                form.Press("btnStop");
                Ui.WaitFor(() => form.Log().Contains("Task Cancelled! \n"));
                Assert.DoesNotContain("Task Completed", form.Log());
                Assert.True(form.Get<Button>("btnDataRun").Enabled);

                // An empty register in command 1 stops Run before it starts, and the message is
                // the last log line.
                form.Set("tbRegAddr1", "");
                form.Press("btnAdd");
                form.Press("btnDataRun");
                Assert.EndsWith("Please enter correct data for Command 1\n", form.Log());
            });
        }

        [Fact]
        public void ExportWritesTheResultOfTheLastRun()
        {
            Ui.InDirectory(dir =>
            {
                Ui.Run(form =>
                {
                    form.Press("btnResult");
                    Assert.Contains("No result available, please run first!\n", form.Log());
                    WriteThenRead(form, "0CCD");
                    RunToTheEnd(form);

                    // The file dialog is answered with the given path. Per loop and command, the
                    // export holds the frame bytes, time, alarm and SPI state; a read adds the
                    // register, data, voltage (3.5001 for 0x0CCD) and the CRC check.
                    Ui.AnswerFileDialog(Path.Combine(dir, "full.csv"));
                    form.Press("btnResult");
                    string full = File.ReadAllText(Path.Combine(dir, "full.csv"));
                    Assert.Contains("Loop : 1\nCommand 1 :, Device  1\n0xE1,0x64,0x0C,0xCD,0x71,\nTime used: ,10,ms\nNO ALARM.\nSPI Communication Success.\n", full);
                    Assert.Contains("Command 2 :, Device  1\n0xE1,0xE4,0x82,\nRegister Read:,0x12,\nData Read:,0x0CCD,\n,3.5001,\nCRC : ,", full);
                    Assert.Contains(" (Correct CRC Received.)\n", full);

                    // With cbMeasured the layout changes. R[4]C in the Max row points four rows
                    // down, at the first data row (measured[7]), so with one loop each formula
                    // covers just that row.
                    form.Get<CheckBox>("cbMeasured").Checked = true;
                    Ui.AnswerFileDialog(Path.Combine(dir, "measured.csv"));
                    form.Press("btnResult");
                    string[] measured = File.ReadAllLines(Path.Combine(dir, "measured.csv"));
                    Assert.Equal(new[] { "Device :1,,", "Max,=max(R[4]C:R[4]C),", "Ave,=AVERAGE(R[3]C:R[3]C),", "Min,=MIN(R[2]C:R[2]C),", "Time(ms),0x12," },
                        new[] { measured[2], measured[3], measured[4], measured[5], measured[6] });
                    Assert.EndsWith(",3.5001,", measured[7]);
                });
            });
        }

        [Fact]
        public void SettingFileSavesAndRestoresTheSequence()
        {
            Ui.InDirectory(dir =>
            {
                Ui.Run(form =>
                {
                    // Two commands with different modes, device 12 and shutdown on command 2 are
                    // saved. A second form then loads the file, shows command 2 selected and must
                    // hold the same values.
                    form.Set("tbSetting", "two commands");
                    form.Set("tbttlDev", "C");
                    form.Set("tbRsense", "0.2");
                    form.Get<RadioButton>("rb1MHz").Checked = true;
                    form.Get<CheckBox>("cbDataLoop").Checked = true;
                    form.Set("tbDataLoop", "3");
                    form.Set("tbRegAddr1", "07"); form.Set("tbDataWrite1", "1234"); form.Set("tbRemark", "first");
                    form.Press("btnAdd");
                    form.Get<RadioButton>("rbRead1").Checked = true;
                    form.Get<NumericUpDown>("nudDevAddress1").Value = 12;
                    form.Set("tbRegAddr1", "12"); form.Set("tbReadSize1", "4"); form.Set("tbRemark", "second");
                    form.Get<CheckBox>("cbShutdown1").Checked = true;
                    Ui.AnswerFileDialog(Path.Combine(dir, "saved.scw"));
                    form.Press("btnSaveSetting");
                });
                Ui.Run(form =>
                {
                    Ui.AnswerFileDialog(Path.Combine(dir, "saved.scw"));
                    form.Press("btnLoadSetting");
                    Assert.Equal(new[] { "two commands", "C", "0.2", "3" }, new[] { form.Box("tbSetting"), form.Box("tbttlDev"), form.Box("tbRsense"), form.Box("tbDataLoop") });
                    Assert.True(form.Get<RadioButton>("rb1MHz").Checked);
                    Assert.True(form.Get<CheckBox>("cbDataLoop").Checked);
                    NumericUpDown command = form.Get<NumericUpDown>("nudCommand");
                    Assert.Equal(2, command.Maximum);
                    Assert.Equal(2, command.Value);
                    Assert.True(form.Get<RadioButton>("rbRead1").Checked);
                    Assert.Equal(new[] { "12", "4", "second" }, new[] { form.Box("tbRegAddr1"), form.Box("tbReadSize1"), form.Box("tbRemark") });
                    Assert.Equal(12, form.Get<NumericUpDown>("nudDevAddress1").Value);
                    command.Value = 1;
                    Assert.True(form.Get<RadioButton>("rbWrite1").Checked);
                    Assert.Equal(new[] { "07", "1234", "first" }, new[] { form.Box("tbRegAddr1"), form.Box("tbDataWrite1"), form.Box("tbRemark") });
                    command.Value = 2;
                    Assert.Equal(12, form.Get<NumericUpDown>("nudDevAddress1").Value);
                    Assert.True(form.Get<CheckBox>("cbShutdown1").Checked);
                    // is400kHz is static, so 400 kHz is chosen again to leave later tests with the
                    // same clock.
                    form.Get<RadioButton>("rb400kHz").Checked = true;
                });
            });
        }
    }
}
