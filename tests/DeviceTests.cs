/*
 * Checks Form1's work with the FTDI device: opening it, single writes and reads, the clock choice,
 * the function buttons, standby, results and status of two devices, and the command-builder mode.
 * A write reaches a register only when its frame's CRC-8 matches. Otherwise the FTDI class drops
 * the command and pulls NFAULT low, and a read is answered with the register data and their CRC.
 * Register and TwoDevices build on form.Send, to read one value back or to set up two devices
 * before pressing a button.
 */
using System.Windows.Forms;
using Xunit;

namespace BmsTester.Tests
{
    public class DeviceTests
    {
        [Fact]
        public void InitializeReopensTheDeviceClosedAtLoadAndShowsTheLines()
        {
            Ui.Run(form =>
            {
                // With initialize false the status read logs the access failure, and btnInitial1
                // then logs a successful open followed by the line states.
                form.Press("button2");
                Assert.Contains("Fail to access FTDI device!\n", form.Log());
                form.Press("btnInitial1");
                // The FTDI class always reports NBUSY and ALARM high, and NFAULT high unless the
                // last command was refused.
                Assert.EndsWith("FTDI Device Open OK!\n\nCLK = LO\nSDI = LO\nSDO = LO\nSEN = LO\nSTB = LO\nNFAULT = HI\nNBUSY = HI\nALARM = HI\n", form.Log());
            }, initialize: false);
        }

        [Fact]
        public void SendWritesAndReadsRegistersAndReportsARefusedCrc()
        {
            Ui.Run(form =>
            {
                // The read of register 07 returns 0x1234 with CRC AE, the CRC-8 of 12 34. The
                // command box shows the read frame E1 CE 70, whose second byte has bit 7 set for a
                // read and register 07 in bits 1 to 5.
                form.Send(true, 1, "07", "1234");
                string log = form.Send(false, 1, "07", "1");
                Assert.Contains("Start Register: 0x07\nData Read: (only data register will be converted to voltage)\n0x1234\nCRC : AE\n", log);
                Assert.DoesNotContain("Wrong CRC", log);
                Assert.Equal("Command  : E1 CE 70 \nStandby OFF.\n", form.Box("tbCommand"));

                // Register 12 is shown with a voltage (0x0CCD as 3.500V), while register 07 is
                // shown as raw data only.
                form.Send(true, 1, "12", "0CCD");
                Assert.Contains("0x0CCD ( 3.500V )\n", form.Send(false, 1, "12", "1"));

                // With the CRC forced to 00 the write is refused, so the error is logged and
                // register 07 still holds 0x1234.
                form.Get<RadioButton>("rbWrite1").Checked = true;
                form.Set("tbRegAddr1", "07"); form.Set("tbDataWrite1", "5555"); form.Set("tbDataCRC1", "00");
                form.Press("btnSend");
                Assert.Contains("SPI Communication Error!\n", form.Log());
                Assert.Contains("0x1234\n", form.Send(false, 1, "07", "1"));
            });
        }

        [Fact]
        public void ClockChoiceGoesToTheDeviceOnlyWhenItIsOpen()
        {
            Ui.Run(form =>
            {
                // is400kHz is static and outlives each form. With the device open, the clock
                // change goes through without the error line.
                form.Get<RadioButton>("rb1MHz").Checked = true;
                Assert.False(Form1.is400kHz);
                form.Get<RadioButton>("rb400kHz").Checked = true;
                Assert.True(Form1.is400kHz);
                Assert.DoesNotContain("CLK change not success", form.Log());
            });
            // Without an open device the 1 MHz choice logs the writing error. Choosing 400 kHz
            // again leaves the static flag true for the tests that follow.
            Ui.Run(form =>
            {
                form.Get<RadioButton>("rb1MHz").Checked = true;
                Assert.Contains("FTDI Writing Error, CLK change not success! \n", form.Log());
                form.Get<RadioButton>("rb400kHz").Checked = true;
            }, initialize: false);
        }

        /// <summary>
        /// Reads one register and cuts the six characters of its value, such as 0x1234, which
        /// follow the nine-character marker "voltage)" plus newline.
        /// </summary>
        static string Register(Form1 form, int device, string register)
        {
            string log = form.Send(false, device, register, "1");
            int start = log.IndexOf("voltage)\n") + 9;
            return log.Substring(start, 6);
        }

        [Fact]
        public void BasicFunctionsWriteTheirRegisters()
        {
            Ui.Run(form =>
            {
                // Total C is 12 devices. Init00 writes 0x000C to register 00 with device nibble 0
                // (E0), which the FTDI class applies to every device, so device 12 reads it back.
                form.Set("tbttlDev", "C");
                form.Press("btnInit00");
                Assert.Contains("Write 0x000C to register 0x00\nInitialize the devices address : E0 40 00 0C A6 (CRC)\n", form.Log());
                Assert.Equal("0x000C", Register(form, 12, "00"));
                form.Press("btnWDON");
                Assert.Equal("0x0006", Register(form, 1, "02"));
                // WDOFF is read back on device 2 rather than device 1, showing that this button
                // reaches devices past the first.
                form.Press("btnWDOFF");
                Assert.Equal("0x0002", Register(form, 2, "02"));
                form.Press("btnReset");
                Assert.Equal("0x00BC", Register(form, 1, "01"));
                form.Press("btnShutdown");
                Assert.Equal("0x007C", Register(form, 1, "01"));

                form.Get<ComboBox>("OvThreshold").SelectedIndex = 5;
                form.Get<ComboBox>("UvThreshold").SelectedIndex = 3;
                form.Press("OVUV_SET");
                Assert.Equal("0x2C00", Register(form, 2, "07"));

                // With device 2 chosen, cell boxes 1, 3 and 10 set bits 0, 2 and 9, giving 0x0205.
                // Only device 2 changes and device 1 keeps 0x2C00. button5 then writes 0 and
                // unchecks the boxes.
                form.Get<NumericUpDown>("nudDevAddr").Value = 2;
                foreach (string box in new[] { "cbCB1", "cbCB3", "cbCB10" }) form.Get<CheckBox>(box).Checked = true;
                form.Press("button4");
                Assert.Equal("0x0205", Register(form, 2, "07"));
                Assert.Equal("0x2C00", Register(form, 1, "07"));
                form.Press("button5");
                Assert.Equal("0x0000", Register(form, 2, "07"));
                Assert.False(form.Get<CheckBox>("cbCB10").Checked);
            });
        }

        [Fact]
        public void StandbyButtonsToggleTheStbPin()
        {
            Ui.Run(form =>
            {
                form.Press("btnStandby");
                Assert.Contains("Stanby OFF -> ON\n", form.Log());
                form.Press("btnSTB");
                Assert.Contains("Stanby ON -> OFF\n", form.Log());
                form.Press("btnSTB");
                // EndsWith shows that the third press toggles the state back to ON and that its
                // line is the last one logged.
                Assert.EndsWith("Stanby OFF -> ON\n\n", form.Log());
            });
        }

        // With two devices, writes the registers, presses the button and gives the log of each device
        static string[] TwoDevices(Form1 form, string button, params (int device, string register, string value)[] writes)
        {
            // Clearing the log after the writes leaves only the button's output. The log is then
            // split at "Device 2 :", and Substring throws if that text is absent.
            form.Set("tbttlDev", "2");
            foreach (var write in writes)
                form.Send(true, write.device, write.register, write.value);
            form.Press("btnClrLog");
            form.Press(button);
            string log = form.Log();
            int second = log.IndexOf("Device 2 :");
            return new[] { log.Substring(0, second), log.Substring(second) };
        }

        [Fact]
        public void ReadResultShowsTheCellAndMonitorVoltagesOfEachDevice()
        {
            Ui.Run(form =>
            {
                // Cell 10 of device 1 comes from register 1B and TMONI 1 from 1C. 0x0000 in 1B
                // shows as 2.500V, and the unwritten 1D as 2.520V, so zero data is not zero volts.
                string[] log = TwoDevices(form, "btnReadResult", (1, "12", "0CCD"), (1, "1B", "0000"), (1, "1C", "0CCD"), (2, "12", "1000"), (2, "13", "3000"));
                string first = log[0], second = log[1];
                Assert.Contains("Cell voltage 1 ( 3.500V )\n", first);
                Assert.Contains("Cell voltage 10 ( 2.500V )\nTMONI 1 ( 3.520V )\nTMONI 2 ( 2.520V )\n", first);
                Assert.Contains("Cell voltage 1 ( 3.750V )\nCell voltage 2 ( 1.250V )\n", second);
            });
        }

        [Fact]
        public void ReadStatusDecodesTheFlagsOfEachDeviceAndTheLines()
        {
            Ui.Run(form =>
            {
                // Registers 10 and 11 hold the status flags. Each device gets different values,
                // and the NBUSY and NFAULT line states are logged after device 2's flags.
                string[] log = TwoDevices(form, "button2", (1, "10", "1072"), (1, "11", "0080"), (2, "10", "0008"), (2, "11", "0040"));
                string first = log[0], second = log[1];
                Assert.Contains("Register 10 = 0x1072\nRegister 11 = 0x0080\nMUX_FAIL = 1 \nPreamble = 1 (Error) \nPeriod = 1 (Error) \n"
                    + "Daisy Chain CRC Error = 1 (Error) \nTEST Pin = LO (Normal) \nSPI Error = 1 (Error) \nOV Detection = 1 (Error) \nUV Detection = 0 (Normal) \n", first);
                Assert.Contains("MUX_FAIL = 0 \nPreamble = 0 (Normal) \nPeriod = 0 (Normal) \nDaisy Chain CRC Error = 0 (Normal) \n"
                    + "TEST Pin = 1 (Error) \nSPI Error = 0 (Normal) \nOV Detection = 0 (Normal) \nUV Detection = 1 (Error) \n", second);
                Assert.Contains("NBUSY LINE = HI\nNFAULT LINE = HI\n", second);
            });
        }

        [Fact]
        public void CommandBuilderModeAddsTheCommandInsteadOfSendingIt()
        {
            Ui.Run(form =>
            {
                // Register 02 of device 1 is set to 0x0001 first, so the last assert can prove
                // btnWDON sent nothing while cbCS was checked.
                form.Send(true, 1, "02", "0001");
                form.Set("tbRemark", "TESTM0DE");
                // Run with the remark TESTM0DE shows cbCS. Run with the remark H1DE hides and
                // unchecks it.
                form.Press("btnDataRun");
                CheckBox builder = form.Get<CheckBox>("cbCS");
                Assert.True(builder.Visible);
                builder.Checked = true;
                decimal count = form.Get<NumericUpDown>("nudCommand").Maximum;
                // With cbCS checked, btnWDON appends a command holding its write (register 02,
                // data 0006) and its description as remark, instead of sending it.
                form.Press("btnWDON");
                Assert.Equal(count + 1, form.Get<NumericUpDown>("nudCommand").Maximum);
                Assert.Equal(new[] { "02", "0006", "Turn Watchdog ON :" }, new[] { form.Box("tbRegAddr1"), form.Box("tbDataWrite1"), form.Box("tbRemark") });
                form.Set("tbRemark", "H1DE");
                form.Press("btnDataRun");
                Assert.False(builder.Visible);
                Assert.False(builder.Checked);
                Assert.Equal("0x0001", Register(form, 1, "02"));
            });
        }
    }
}
