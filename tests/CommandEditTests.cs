/*
 * Drives Form1 through its named controls to check the command editor. It covers the fields each
 * command keeps, the sequence buttons, the limit of 80 commands, the CRC button, the command list,
 * hover help, key filters and field validation. Each test runs inside Ui.Run. Raise calls the
 * protected Control event methods, so hover, key-press and validating handlers run as if the user
 * had acted. Several tests type into the fields of the shown command and then switch nudCommand,
 * checking that what was typed stays with that command.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace BmsTester.Tests
{
    public class CommandEditTests
    {
        /// <summary>
        /// The On* methods are protected, so a non-public instance lookup by reflection is needed
        /// to call them from outside. DoEvents then lets any messages the handler queued run before
        /// the asserts.
        /// </summary>
        static void Raise(Control control, string method, EventArgs e)
        {
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });
            Application.DoEvents();
        }

        [Fact]
        public void EachCommandKeepsItsFieldsAndTheSequenceButtonsChangeIt()
        {
            Ui.Run(form =>
            {
                NumericUpDown command = form.Get<NumericUpDown>("nudCommand");
                form.Set("tbRegAddr1", "07"); form.Set("tbDataWrite1", "1234"); form.Set("tbRemark", "first"); form.Set("tbDataWait1", "5");
                form.Get<CheckBox>("cbStandby1").Checked = true;
                // Add appends command 2 and shows it with default fields (register 01, empty
                // remark), so Maximum grows to 2 while command 1 keeps what was typed.
                form.Press("btnAdd");
                Assert.Equal(2, command.Maximum);
                Assert.Equal("01", form.Box("tbRegAddr1"));
                Assert.Equal("", form.Box("tbRemark"));
                form.Get<RadioButton>("rbRead1").Checked = true;
                form.Set("tbRegAddr1", "12"); form.Set("tbReadSize1", "3"); form.Set("tbRemark", "second");

                // Going back to command 1 must restore its write mode, all four fields and the
                // standby box. Going to 2 must restore the read fields typed before the switch.
                command.Value = 1;
                Assert.True(form.Get<RadioButton>("rbWrite1").Checked);
                Assert.Equal(new[] { "07", "1234", "first", "5" }, new[] { form.Box("tbRegAddr1"), form.Box("tbDataWrite1"), form.Box("tbRemark"), form.Box("tbDataWait1") });
                Assert.True(form.Get<CheckBox>("cbStandby1").Checked);
                command.Value = 2;
                Assert.True(form.Get<RadioButton>("rbRead1").Checked);
                Assert.Equal(new[] { "12", "3", "second" }, new[] { form.Box("tbRegAddr1"), form.Box("tbReadSize1"), form.Box("tbRemark") });
                Assert.False(form.Get<CheckBox>("cbStandby1").Checked);

                // Copy takes command 2. Insert at command 1 opens a new command 2 and shows it, so
                // the count rises to 3, and Paste fills that slot with the copied read command.
                form.Press("btnCopy");
                command.Value = 1;
                form.Press("btnInsert");
                Assert.Equal(3, command.Maximum);
                Assert.Equal(2, command.Value);
                form.Press("btnPaste");
                Assert.True(form.Get<RadioButton>("rbRead1").Checked);
                Assert.Equal(new[] { "12", "3", "second" }, new[] { form.Box("tbRegAddr1"), form.Box("tbReadSize1"), form.Box("tbRemark") });
                // Delete removes the shown command, so the count falls back to 2. Clear then
                // resets the shown command to write mode and the defaults 01, 0000, empty remark
                // and wait 1.
                form.Press("btnDelete");
                Assert.Equal(2, command.Maximum);
                form.Press("btnClear");
                Assert.True(form.Get<RadioButton>("rbWrite1").Checked);
                Assert.Equal(new[] { "01", "0000", "", "1" }, new[] { form.Box("tbRegAddr1"), form.Box("tbDataWrite1"), form.Box("tbRemark"), form.Box("tbDataWait1") });
            });
        }

        [Fact]
        public void AddAndInsertStopAtEightyCommands()
        {
            Ui.Run(form =>
            {
                // Starting from one command, 79 presses reach 80. The extra Add and Insert must
                // each leave the count at 80 and log their own message; the two messages differ
                // only in the ". " before the newline.
                for (int i = 1; i < 80; i++) form.Press("btnAdd");
                Assert.Equal(80, form.Get<NumericUpDown>("nudCommand").Maximum);
                form.Press("btnAdd");
                form.Press("btnInsert");
                Assert.Equal(80, form.Get<NumericUpDown>("nudCommand").Maximum);
                Assert.Contains("Maximum command number is 80\n", form.Log());
                Assert.Contains("Maximum command number is 80. \n", form.Log());
            });
        }

        [Fact]
        public void CrcButtonGivesTheCrcOfEachFrameKind()
        {
            Ui.Run(form =>
            {
                // The button fills tbDataCRC1 with the CRC-8 of the frame the form builds. The
                // write E1 4E 12 34 (0x1234 to register 07) gives DC, and the read E1 E4 of
                // register 12 gives 82.
                form.Set("tbRegAddr1", "07"); form.Set("tbDataWrite1", "1234");
                form.Press("btnDataCRC1");
                Assert.Equal("DC", form.Box("tbDataCRC1"));
                form.Get<RadioButton>("rbRead1").Checked = true;
                form.Set("tbRegAddr1", "12");
                form.Press("btnDataCRC1");
                Assert.Equal("82", form.Box("tbDataCRC1"));
                // nudDevAddress1 can only reach 2 once the total device count allows it. A read of
                // more than one register adds a count byte holding the size minus one, as the FTDI
                // class decodes it, so both the device byte and the frame length change and the
                // CRC becomes B4.
                form.Get<TextBox>("tbttlDev").Text = "2";
                form.Get<NumericUpDown>("nudDevAddress1").Value = 2;
                form.Set("tbReadSize1", "3");
                form.Press("btnDataCRC1");
                Assert.Equal("B4", form.Box("tbDataCRC1"));
            });
        }

        [Fact]
        public void ListShowsEachCommandAndRefusesEmptyOrOversizedFields()
        {
            Ui.Run(form =>
            {
                // An empty wait is not refused by the list but shown as an invalid delay. A wait
                // of 3 is listed as 30 ms, so each unit is 10 ms.
                form.Set("tbRegAddr1", "07"); form.Set("tbDataWrite1", "1234"); form.Set("tbDataCRC1", "DC"); form.Set("tbDataWait1", "");
                form.Press("btnAdd");
                form.Get<RadioButton>("rbRead1").Checked = true;
                form.Set("tbRegAddr1", "12"); form.Set("tbDataCRC1", "82"); form.Set("tbDataWait1", "3");
                form.Press("btnListCmd");
                string list = form.Box("tbCommand");
                Assert.Contains("Command 1 : \n\n[W] Reg : 0x07 Data : 0x1234\nSPI Command : E1 4E 12 34 DC \nStandby OFF.\nInvalid delay time\n", list);
                Assert.Contains("Command 2 : \n\n[R] Reg : 0x12  1 data\nSPI Command : E1 E4 82 \nStandby OFF.\nWait 30 ms\n", list);

                // Size 200 is typed while command 2 is shown, and then command 1's register is
                // emptied. Both commands therefore hold a bad field, and the list shows only the
                // two invalid-entry lines.
                form.Set("tbReadSize1", "200");
                form.Get<NumericUpDown>("nudCommand").Value = 1;
                form.Set("tbRegAddr1", "");
                form.Press("btnListCmd");
                list = form.Box("tbCommand");
                Assert.Equal("Invalid Entry Command 1\nInvalid Entry Command 2\n", list);
            });
        }

        [Fact]
        public void HoverShowsTheHelpLineAndClearLogEmptiesTheLog()
        {
            Ui.Run(form =>
            {
                // Hovering puts the control's help text into lblHover, and leaving the button
                // clears it.
                Button watchdog = form.Get<Button>("btnWDON");
                Raise(watchdog, "OnMouseHover", EventArgs.Empty);
                Assert.Equal("Set Watchdog Timer ON", form.Get<Label>("lblHover").Text);
                Raise(form.Get<ListBox>("listBox1"), "OnMouseHover", EventArgs.Empty);
                Assert.StartsWith("Click Enter key", form.Get<Label>("lblHover").Text);
                Raise(watchdog, "OnMouseLeave", EventArgs.Empty);
                Assert.Equal("", form.Get<Label>("lblHover").Text);
                form.Press("btnClrLog");
                Assert.Equal("", form.Log());
            });
        }

        /// <summary>
        /// The handler sets Handled when it swallows the key, so true here means the field refuses
        /// that character.
        /// </summary>
        static bool Refused(Control box, char key)
        {
            KeyPressEventArgs e = new KeyPressEventArgs(key);
            Raise(box, "OnKeyPress", e);
            return e.Handled;
        }

        [Fact]
        public void KeyFiltersRefuseOtherKeys()
        {
            Ui.Run(form =>
            {
                // Register fields take hex digits only ('f' but not 'g'). The read size and loop
                // count take decimal digits with no point, the sense resistor takes a point, and
                // backspace passes in the wait field.
                Assert.False(Refused(form.Get<TextBox>("tbRegAddr1"), 'f'));
                Assert.True(Refused(form.Get<TextBox>("tbRegAddr1"), 'g'));
                Assert.False(Refused(form.Get<TextBox>("tbReadSize1"), '9'));
                Assert.True(Refused(form.Get<TextBox>("tbReadSize1"), 'a'));
                Assert.True(Refused(form.Get<TextBox>("tbDataLoop"), '.'));
                Assert.False(Refused(form.Get<TextBox>("tbRsense"), '.'));
                Assert.False(Refused(form.Get<TextBox>("tbDataWait1"), '\b'));
            });
        }

        [Fact]
        public void ValidationRestoresDefaultsAndKeepsDevicesWithinTheTotal()
        {
            Ui.Run(form =>
            {
                // Validating an empty field puts back its default instead of leaving it empty.
                foreach (string box in new[] { "tbRegAddr1", "tbDataWrite1", "tbDataCRC1", "tbDataWait1", "tbRsense" })
                {
                    form.Set(box, "");
                    Raise(form.Get<TextBox>(box), "OnValidating", new CancelEventArgs());
                }
                Assert.Equal(new[] { "01", "0000", "00", "1", "0.5" },
                    new[] { form.Box("tbRegAddr1"), form.Box("tbDataWrite1"), form.Box("tbDataCRC1"), form.Box("tbDataWait1"), form.Box("tbRsense") });

                // 129 is outside the accepted read size, so validation resets it to 1 and logs the
                // message.
                form.Set("tbReadSize1", "129");
                Raise(form.Get<TextBox>("tbReadSize1"), "OnValidating", new CancelEventArgs());
                Assert.Equal("1", form.Box("tbReadSize1"));
                Assert.Contains("Enter value for Read Size or Correct Size!", form.Log());

                // 5 exceeds the total device count the form starts with, so the address is reset
                // to 1 with a log line.
                form.Set("tbDevAddr1", "5");
                Raise(form.Get<TextBox>("tbDevAddr1"), "OnValidating", new CancelEventArgs());
                Assert.Equal("1", form.Box("tbDevAddr1"));
                Assert.Contains("Device Address must not exceed total devices!", form.Log());

                // A total of 3 sets the maximum of both device pickers to 3. Device 0 is accepted
                // in write mode, where the FTDI class applies a write to devices 1 to 15. Read
                // mode raises the minimum to 1 and moves a value of 0 up to 1, and going back to
                // write mode lowers the minimum again.
                NumericUpDown device = form.Get<NumericUpDown>("nudDevAddress1");
                form.Set("tbttlDev", "3");
                Assert.Equal(3, device.Maximum);
                Assert.Equal(3, form.Get<NumericUpDown>("nudDevAddr").Maximum);
                device.Value = 0;
                form.Get<RadioButton>("rbRead1").Checked = true;
                Assert.Equal(1, device.Minimum);
                Assert.Equal(1, device.Value);
                form.Get<RadioButton>("rbWrite1").Checked = true;
                Assert.Equal(0, device.Minimum);
            });
        }
    }
}
