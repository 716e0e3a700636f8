/*
 * Partial Form1 code that drives a chip under test through an FTDI SPI bridge. It builds command
 * frames (a device byte, a register byte, optional data and a CRC from cal.CRC_Calc), sends them
 * through FtdiSpiBus and logs the bytes and status bits to tbLog. Each frame sent through
 * manual_Write1 is also copied into the inputData command table and the editor controls. Saved
 * sequences (*.scw files in the current directory) are listed when the tab changes, parsed by
 * btnLoad_Click into inputData and run through btnRunCom_Click. btnFTDI1_Click turns the shown
 * inputData entry into an AN49503Cmd entry, sends it and decodes the read data, CRC and status
 * bits, while other handlers show hover help, time FTDI writes or dump the GPIO low byte.
 */
namespace BmsTester
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows.Forms;
    using FTD2XX_NET;

    public partial class Form1 : Form
    {
        /// <summary>
        /// Reads the two threshold drop-downs, turns each voltage into a register code and writes
        /// both codes packed into the high data byte of register 0x07 on device address 0 via
        /// manual_Write1, which also records that write as command 1 in the editor.
        /// </summary>
        private void button1_Click_3(object sender, EventArgs e)//write
        {
            String strU, strO;

            // Both SelectedItem texts must parse as doubles; with no selection, ToString on null
            // throws before anything is sent.
            strU = UvThreshold.SelectedItem.ToString();
            strO = OvThreshold.SelectedItem.ToString();

            Int16 UVTHreg, OVTHreg;


            // The UV code counts 0.05 V steps above 1.75 V, and Convert.ToInt16 rounds to the
            // nearest integer, so a quotient such as 4.9999 still yields 5. Example: "2.00" gives
            // (2.00 - 1.75) / 0.05 = 5.
            UVTHreg = System.Convert.ToInt16((System.Convert.ToDouble(strU) - 1.75) / 0.05);

            // OV uses two ranges: at or above 4.28 V the code starts at 0, and below it the code
            // starts at 4 from 4.08 V. Examples: "4.33" gives 1, and "4.18" gives 0.10 / 0.05 + 4
            // = 6.
            if (System.Convert.ToDouble(strO) >= 4.28)
            {
                OVTHreg = System.Convert.ToInt16((System.Convert.ToDouble(strO) - 4.28) / 0.05);
            }
            else
            {
                OVTHreg = System.Convert.ToInt16((System.Convert.ToDouble(strO) - 4.08) / 0.05 + 4);
            }

            this.tbLog.AppendText("-----------------------------------------------------------------------\n");

            this.tbSetting.Text = "Set OV/UV threshold";

            // The write path of manual_Write1 never assigns dataReadout, so this buffer only
            // satisfies the ref parameter.
            Byte[] dataReadout = new Byte[1];

            // The OV code goes into bit 5 and up and the UV code into bit 2 and up of the high
            // byte, and the low byte is 0. Example with OV 1 and UV 5: 1<<5 | 5<<2 = 32 | 20 =
            // 0x34. A negative code, or a packed value above 255, makes Convert.ToByte throw
            // OverflowException.
            manual_Write1(0, 1, 0, true, 7, 1, System.Convert.ToByte(System.Convert.ToByte(OVTHreg) << 5 | System.Convert.ToByte(UVTHreg) << 2), 0x00, "Set OV and UV Threshold : ", ref dataReadout);

            this.tbLog.AppendText("-----------------------------------------------------------------------\n");

        }

        /// <summary>
        /// Shared hover handler that accepts only Button, TextBox and ListBox senders; other
        /// senders leave lblHover unchanged. A matching control puts its help text in lblHover, and
        /// an accepted control with no match clears the label to an empty string.
        /// </summary>
        private void btn_MouseHover(object sender, EventArgs e)
        {
            String strHover = string.Empty;
            Button thisButton = sender as Button;
            TextBox thisText = sender as TextBox;
            ListBox thisList = sender as ListBox;

            if (thisText == null && thisButton == null && thisList == null)
            {
                return;
            }

            // This list box test stands apart from the two else-if chains below. The sender cannot
            // also match any control in them, so this text survives to the end.
            if (sender.Equals(this.listBox1))
            {
                strHover = "Click Enter key or double click mouse to run\n" + "Click Run button to run\n" + "Click Load button to load saved command\n" + "Click Refresh button to refresh file list.";
            }
            if (sender.Equals(this.tbDevAddr1))
            {
                strHover = "Input 0 ~ F to select device address \n" + "for this command\n" + "0 : Broadcast to all\n" + "1~F : to specific devices ";
            }
            else if (sender.Equals(this.tbttlDev))
            {
                strHover = "Input 1 ~ F to select total number of devices.\n";

            }

            if (sender.Equals(this.btnInit00))
            {
                strHover = "Initialize device address\n" + "input total devices number before click \n" + "this button.";
            }
            else if (sender.Equals(this.btnWDON))
            {
                strHover = "Set Watchdog Timer ON";
            }
            else if (sender.Equals(this.btnStandby))
            {
                strHover = "Trigger AN49502A Standby Mode/Active Mode by STB pin.";
            }
            else if (sender.Equals(this.btnReset))
            {
                strHover = "Soft Reset AN49502A by register 0x01.";
            }
            else if (sender.Equals(this.btnReadResult))
            {
                strHover = "Latch and read cell voltages.";
            }
            else if (sender.Equals(this.button4))
            {
                strHover = "Turn ON Cell Balance as set for specific device\n" + "Do not turn on two cells physically \n" + "connectted to each other at one time.";
            }
            else if (sender.Equals(this.button5))
            {
                strHover = "Turn OFF Cell Balance.";
            }

            else if (sender.Equals(this.btnInitial1))
            {
                strHover = "Initialize FTDI Device\n" + "if fail, check if the device connected or\n" + "driver installed.";
            }

            else if (sender.Equals(this.btnDataRun))
            {
                strHover = "Run the command sequence set.";
            }
            else if (sender.Equals(this.btnResult))
            {
                strHover = "Export result to file.\n" + "Only measured data is exported\n" + "if \"Measured Data Only\" checked.";
            }
            else if (sender.Equals(this.btnOpenRes))
            {
                strHover = "Open result file.";
            }

            else if (sender.Equals(this.btnAdd))
            {
                strHover = "Add a new command after last command.";
            }
            else if (sender.Equals(this.btnInsert))
            {
                strHover = "Insert a new command after current command.";
            }
            else if (sender.Equals(this.btnDelete))
            {
                strHover = "Delete current command.";
            }
            else if (sender.Equals(this.btnClear))
            {
                strHover = "Clear setting of current command to default.";
            }
            else if (sender.Equals(this.btnCopy))
            {
                strHover = "Copy current command setting.\n";
            }
            else if (sender.Equals(this.btnPaste))
            {
                strHover = "Paste copied command setting.";
            }
            else if (sender.Equals(this.btnSend))
            {
                strHover = "Send current command.";
            }
            else if (sender.Equals(this.btnDataCRC1))
            {
                strHover = "Generate CRC code from current command setting\n" + "The CRC result will be shown in textbox.";
            }
            else if (sender.Equals(this.btnSaveSetting))
            {
                strHover = "Save command sequence setting to file.";
            }
            else if (sender.Equals(this.btnLoadSetting))
            {
                strHover = "Load from saved command sequence file.";
            }
            else if (sender.Equals(this.btnListCmd))
            {
                strHover = "List command sequence now.";
            }
            else if (sender.Equals(this.btnClrLog))
            {
                strHover = "Clear Log textbox.";
            }

            else if (sender.Equals(this.btnWDOFF))
            {
                strHover = "Set Watchdog Timer OFF.";
            }

            else if (sender.Equals(this.btnShutdown))
            {
                strHover = "Shutdown AN49502A by register.";
            }

            else if (sender.Equals(this.OVUV_SET))
            {
                strHover = "Set OV/UV Threshold.";
            }



            lblHover.Text = strHover;
        }
        /// <summary>
        /// Clears the hover text, but only for the same control types that btn_MouseHover accepts.
        /// </summary>
        private void btn_MouseLeave(object sender, EventArgs e)
        {
            Button thisButton = sender as Button;
            TextBox thisText = sender as TextBox;
            ListBox thisList = sender as ListBox;

            if (thisText == null && thisButton == null && thisList == null)
            {
                return;
            }
            String strHover = string.Empty;

            strHover = "";
            lblHover.Text = strHover;
        }

        /// <summary>
        /// Sends a raw 5-byte frame made of the four given bytes and their CRC from cal.CRC_Calc,
        /// and logs the frame in hex after the display text. It returns false when bit 0x20 of the
        /// status byte is low; the log calls that an SPI error, and btnFTDI1_Click tests the same
        /// bit.
        /// </summary>
        private bool manual_Write(byte w1, byte w2, byte w3, byte w4, String display)
        {
            Byte[] data = new Byte[5];
            Byte[] datacrc = new Byte[4];
            Byte statusR = 0;

            data[0] = w1;
            data[1] = w2;
            data[2] = w3;
            data[3] = w4;

            int i;

            datacrc = new Byte[4] 
                        { 
                            data[0], data[1] , data[2], data[3]
                         };
            data[4] = cal.CRC_Calc(datacrc);
            //write data
            FtdiSpiBus.readGPIOLowByte(FtdiSpiBus.myFtdiDevice, ref statusR);
            // statusR is first filled from the GPIO low byte and then passed by ref to SPI_Write,
            // so the bit test below sees the value left after the write call.
            FtdiSpiBus.SPI_Write(FtdiSpiBus.myFtdiDevice, data, ref statusR);
            tbLog.AppendText(display);

            for (i = 0; i < data.Length; i++)
            {
                tbLog.AppendText(data[i].ToString("X2") + " ");
            }

            tbLog.AppendText("(CRC)\n");
            if ((statusR & 32) == 0)
            {
                tbLog.AppendText("SPI Communication Error!\n");
                return false;
            }
            return true;
        }

        private void btnSim_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Rebuilds listBox1 from the *.scw files in the process's current directory, showing bare
        /// names without folder or extension.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            String strDir = Directory.GetCurrentDirectory();
            String[] FileEntries = Directory.GetFiles(strDir, "*.scw");

            int i, len;
            String fileName;

            int nEntry = FileEntries.Length;

            listBox1.Items.Clear();

            for (i = 0; i < nEntry; i++)
            {
                // Removes the directory and its separator, and the next step removes the
                // four-character ".scw". Example: strDir "D:\x" and entry "D:\x\run1.scw" give
                // "run1.scw" and then "run1".
                fileName = FileEntries[i].Remove(0, strDir.Length + 1);
                len = fileName.Length;
                listBox1.Items.Add(fileName.Remove(len - 4, 4));
            }

            // Selecting the first entry gives btnLoad_Click and btnRunCom_Click something to act
            // on. With no files the list stays empty and both return early.
            if (this.listBox1.Items.Count > 0)
                this.listBox1.SetSelected(0, true);
            this.listBox1.Focus();
        }

        /// <summary>
        /// Enter runs the selected file through btnRunCom_Click, the same as a double click. Up and
        /// Down re-set the current selection unless it is already on the first or last item.
        /// </summary>
        private void listBox1_KeyDown(object sender, KeyEventArgs e)
        {
            int i;

            if (e.KeyCode == Keys.Up)
            {
                if (this.listBox1.SelectedIndex != 0)
                {
                    i = this.listBox1.SelectedIndex;
                    this.listBox1.SetSelected(i, true);
                }

            }
            else if (e.KeyCode == Keys.Down)
            {
                if (this.listBox1.SelectedIndex != this.listBox1.Items.Count - 1)
                {
                    i = this.listBox1.SelectedIndex;
                    this.listBox1.SetSelected(i, true);
                }
            }
            else if (e.KeyCode == Keys.Enter)
            {
                this.btnRunCom_Click(sender, e);
            }


        }

        private void btnLoad_Click(object sender, EventArgs e)
        {
            // Fields are split on a single space, comma, colon or tab. Adjacent separators produce
            // empty fields, which shifts the fixed indexes used below.
            char[] delim1 = { ' ', ',', ':', '\t' };
            String strDir = Directory.GetCurrentDirectory();
            String fileName;
            String strSeparator = Path.DirectorySeparatorChar.ToString();

            // The path is the current directory plus the list name plus ".scw", the same folder
            // tabControl1_SelectedIndexChanged lists.
            if (this.listBox1.SelectedItem == null) return;
            fileName = strDir + strSeparator + this.listBox1.SelectedItem.ToString() + ".scw";
            String[] dataGot = File.ReadAllLines(fileName);

            // The command count is (lines - 3) / 2. Example: 9 lines give 3 commands, so
            // dataMaxNow, the last zero-based index, is 2 and nudCommand.Maximum is 3.
            dataMaxNow = (dataGot.Length - 3) / 2 - 1;
            nudCommand.Maximum = (dataGot.Length - 3) / 2;

            this.tbSetting.Text = dataGot[1];

            // Global fields are [0] loop count, [1] shown command number (1-based), [2] total
            // device count, [3] cbDataLoop, [4] rb1MHz, [5] rb400kHz and an optional [6] for
            // tbRsense.
            String[] dataGot2 = dataGot[2].Split(delim1);

            this.tbDataLoop.Text = dataGot2[0];
            this.tbttlDev.Text = dataGot2[2];

            this.cbDataLoop.Checked = Convert.ToBoolean(dataGot2[3]);
            this.rb1MHz.Checked = Convert.ToBoolean(dataGot2[4]);
            this.rb400kHz.Checked = Convert.ToBoolean(dataGot2[5]);
            if (dataGot2.Length > 6)
            {
                this.tbRsense.Text = dataGot2[6];

            }

            // Each pair fills inputData[(i-3)/2] with the Fetoff, Standby, Shutdown and write
            // flags and the CRC, wait, read size, register, write data and device address texts.
            // The remark is the whole following line.
            for (int i = 3; i < dataGot.Length; i = i + 2)
            {
                String[] dataGot3 = dataGot[i].Split(delim1);
                inputData[(i - 3) / 2].b_Fetoff = Convert.ToBoolean(dataGot3[0]);
                inputData[(i - 3) / 2].b_Standby = Convert.ToBoolean(dataGot3[1]);
                inputData[(i - 3) / 2].b_Shutdown = Convert.ToBoolean(dataGot3[2]);
                inputData[(i - 3) / 2].b_write = Convert.ToBoolean(dataGot3[3]);
                inputData[(i - 3) / 2].s_outCRC = dataGot3[4];
                inputData[(i - 3) / 2].s_waitTime = dataGot3[5];
                inputData[(i - 3) / 2].s_readSize = dataGot3[6];
                inputData[(i - 3) / 2].s_regAddr = dataGot3[7];
                inputData[(i - 3) / 2].s_writeByte = dataGot3[8];
                inputData[(i - 3) / 2].s_remark = dataGot[i + 1];
                inputData[(i - 3) / 2].s_deviceAddr = dataGot3[9];
            }
            // Field [1] is 1-based, so a value of 1 puts inputData[0] into the editor.
            tbDataCRC1.Text = inputData[(Convert.ToInt16(dataGot2[1]) - 1)].s_outCRC;
            tbDataWait1.Text = inputData[(Convert.ToInt16(dataGot2[1]) - 1)].s_waitTime;
            tbReadSize1.Text = inputData[(Convert.ToInt16(dataGot2[1]) - 1)].s_readSize;
            tbRegAddr1.Text = inputData[(Convert.ToInt16(dataGot2[1]) - 1)].s_regAddr;
            tbDataWrite1.Text = inputData[(Convert.ToInt16(dataGot2[1]) - 1)].s_writeByte;


            if (inputData[(Convert.ToInt16(dataGot2[1]) - 1)].b_write)
            {
                this.rbWrite1.Checked = true;
            }
            else
                this.rbRead1.Checked = true;

            // The device address spinner's maximum comes from tbttlDev through HexTo1Byte, while
            // the stored device address is parsed as decimal by Convert.ToInt16.
            nudDevAddress1.Maximum = HexTo1Byte(tbttlDev.Text);
            nudDevAddress1.Value = Convert.ToInt16(inputData[(Convert.ToInt16(dataGot2[1]) - 1)].s_deviceAddr);
            cbFetoff1.Checked = inputData[(Convert.ToInt16(dataGot2[1]) - 1)].b_Fetoff;
            cbShutdown1.Checked = inputData[(Convert.ToInt16(dataGot2[1]) - 1)].b_Shutdown;

            tbRemark.Text = inputData[(Convert.ToInt16(dataGot2[1]) - 1)].s_remark;

            if (inputData[(Convert.ToInt16(dataGot2[1]) - 1)].b_Standby)
            {
                cbStandby1.Checked = true;
            }
            else
                cbStandby1.Checked = false;

            // Delete is enabled when the file holds at least one command pair beyond the three
            // header lines.
            if (dataGot.Length > 3)
                btnDelete.Enabled = true;
            else
                btnDelete.Enabled = false;

            // previousNUP is set to the same number before nudCommand.Value changes.
            previousNUP = Convert.ToInt16(dataGot2[1]);
            this.nudCommand.Value = Convert.ToDecimal(dataGot2[1]);
            this.listBox1.Focus();
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            this.tabControl1_SelectedIndexChanged(sender, e);
        }

        /// <summary>
        /// Loads the selected file and then runs its whole sequence with btnDataRun_Click; nothing
        /// happens without a selection.
        /// </summary>
        private void btnRunCom_Click(object sender, EventArgs e)
        {
            if (this.listBox1.SelectedItem == null) return;
            this.btnLoad_Click(sender, e);
            this.btnDataRun_Click(sender, e);
            this.listBox1.Focus();
        }

        private void listBox1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            this.btnRunCom_Click(sender, e);
        }

        /// <summary>
        /// Sends only the command shown in nudCommand and decodes its result. It first validates
        /// the read size or write-data text through the Validated handlers, and stops if the
        /// matching flag is false.
        /// </summary>
        private void btnFTDI1_Click(object sender, EventArgs e)
        {
            if (rbRead1.Checked)
            {
                tbReadSize1_Validated(sender, e);
                if (!b_dataReadSize) return;
            }
            if (rbWrite1.Checked)
            {
                tbDataWrite1_Validated(sender, e);
                if (!b_dataWriteBytes) return;
            }
            tbCommand.Text = "";
            tbToData(Convert.ToInt16(nudCommand.Value) - 1);

            int i;

            i = Convert.ToInt16(nudCommand.Value) - 1;

            int j;

            AN49503Cmd[i].writeByte = new byte[2];

            // The wait time and read size texts are parsed as decimal, while the register, CRC and
            // device address go through HexTo1Byte.
            AN49503Cmd[i].waitTime = Convert.ToInt16(inputData[i].s_waitTime);

            // The write data is left-padded to four digits before HexToBytes, so "3F" becomes
            // "003F". The first two bytes of the result fill writeByte.
            while (inputData[i].s_writeByte.Length < 4)
            {
                inputData[i].s_writeByte = "0" + inputData[i].s_writeByte;
            }

            byte[] wReg = HexToBytes(inputData[i].s_writeByte);

            AN49503Cmd[i].writeByte[0] = wReg[0];

            AN49503Cmd[i].writeByte[1] = wReg[1];
            AN49503Cmd[i].readSize = Convert.ToInt16(inputData[i].s_readSize);

            AN49503Cmd[i].regAddr = HexTo1Byte(inputData[i].s_regAddr);

            AN49503Cmd[i].write = inputData[i].b_write;

            AN49503Cmd[i].outCRC = HexTo1Byte(inputData[i].s_outCRC);

            AN49503Cmd[i].cStandby = inputData[i].b_Standby;

            AN49503Cmd[i].cShutdown = inputData[i].b_Shutdown;

            AN49503Cmd[i].cFetoff = inputData[i].b_Fetoff;

            AN49503Cmd[i].deviceAddr = HexTo1Byte(inputData[i].s_deviceAddr);

            // dataGetting1 fills AN49503Cmd[i].command, which is the frame printed next and sent
            // below.
            dataGetting1(AN49503Cmd[i].deviceAddr, i);

            tbCommand.AppendText("Command  : ");

            for (j = 0; j < AN49503Cmd[i].command.Length; j++)
                tbCommand.AppendText(AN49503Cmd[i].command[j].ToString("X2") + " ");
            tbCommand.AppendText("\n");

            if (AN49503Cmd[i].cStandby)
                tbCommand.AppendText("Standby ON.\n");
            else
                tbCommand.AppendText("Standby OFF.\n");


            // tbLog is cleared so the log holds only this command's result.
            tbLog.Text = "";

            int batchSize;

            if (cbDataLoop.Checked)
                batchSize = Convert.ToInt32(tbDataLoop.Text);
            else
                batchSize = 1;

            // The result arrays are sized for the loop count and for every command up to
            // dataMaxNow, although this handler fills only row 0 at column i.
            outResult = new Byte[batchSize, dataMaxNow + 1][];

            outTimeCrcAlarmSDO = new Int64[batchSize, dataMaxNow + 1, 5];

            for (int ib = 0; ib < batchSize; ib++)
            {
                for (int ic = 0; ic < dataMaxNow + 1; ic++)
                {
                    // A read of n registers needs 2n data bytes plus one CRC byte, so readSize 3
                    // gives 7 bytes. A write gets a one-byte placeholder.
                    if (!AN49503Cmd[ic].write)
                        outResult[ib, ic] = new Byte[(AN49503Cmd[ic].readSize) * 2 + 1];
                    else
                        outResult[ib, ic] = new Byte[1];
                }
            }


            Byte regStatus = 0x00;

            int j1;
            tbLog.Text = "";

            Byte[] tempData = new Byte[128];

            // A read command gets readSize*2+1 bytes back from SPI_Read1. The loop copies the
            // register pairs, and the line after it copies the trailing CRC.
            if (!AN49503Cmd[i].write)
            {
                tempData = new Byte[AN49503Cmd[i].readSize * 2 + 1];
                FtdiSpiBus.SPI_Read1(FtdiSpiBus.myFtdiDevice, AN49503Cmd[i].command, AN49503Cmd[i].readSize, ref tempData, ref regStatus);

                for (j1 = 0; j1 < (AN49503Cmd[i].readSize * 2 - 1); j1 = j1 + 2)
                {
                    outResult[0, i][j1] = tempData[j1];
                    outResult[0, i][j1 + 1] = tempData[j1 + 1];
                }
                outResult[0, i][(AN49503Cmd[i].readSize * 2)] = tempData[(AN49503Cmd[i].readSize) * 2];

            }
            else
            {
                FtdiSpiBus.SPI_Write(FtdiSpiBus.myFtdiDevice, AN49503Cmd[i].command, ref regStatus);

            }

            // Status bits map to flag slots of outTimeCrcAlarmSDO. Bit 0x80 low sets slot 2
            // (alarm), bit 0x20 low sets slot 3 (SPI error) and bit 0x40 low sets slot 4 (NBUSY
            // low); button1_Click_5 names these lines ALARM, NFAULT and NBUSY. Slots 0 and 1 are
            // not written here.
            if ((regStatus & 128) == 0)
            {
                outTimeCrcAlarmSDO[0, i, 2] = 1;
            }
            else
                outTimeCrcAlarmSDO[0, i, 2] = 0;

            if ((regStatus & 32) == 0)
            {
                outTimeCrcAlarmSDO[0, i, 3] = 1;
            }
            else
                outTimeCrcAlarmSDO[0, i, 3] = 0;

            if ((regStatus & 64) == 0)
            {
                outTimeCrcAlarmSDO[0, i, 4] = 1;
            }
            else
                outTimeCrcAlarmSDO[0, i, 4] = 0;


            // Drives STB to match the command: it is raised when its bit reads low and standby is
            // wanted. The second test, OR with 239 (0xEF) equal to 255, holds only when bit 0x10
            // is set, the bit button1_Click_5 names STB; in that case STB is lowered when standby
            // is not wanted.
            if (((regStatus & FtdiSpiBus.GPIO_STB) == 0) && AN49503Cmd[i].cStandby)
                FtdiSpiBus.setGPIOLowByte(FtdiSpiBus.myFtdiDevice, FtdiSpiBus.GPIO_STB, true, ref regStatus);
            else if (((regStatus | (239)) == 255) && (!AN49503Cmd[i].cStandby))
                FtdiSpiBus.setGPIOLowByte(FtdiSpiBus.myFtdiDevice, FtdiSpiBus.GPIO_STB, false, ref regStatus);

            if (!AN49503Cmd[i].write)
            {
                tbLog.AppendText("Start Register: 0x" + AN49503Cmd[i].regAddr.ToString("X2") + "\n");
                tbLog.AppendText("Data Read: (only data register will be converted to voltage)\n");
                tbLog.AppendText("");
                for (j1 = 0; j1 < AN49503Cmd[i].readSize * 2 - 1; j1 = j1 + 2)
                {

                    tbLog.AppendText("0x" + outResult[0, i][j1].ToString("X2") + outResult[0, i][j1 + 1].ToString("X2"));

                    // Only registers 18 to 27 (0x12 to 0x1B) are converted to volts, and j1/2 is
                    // the offset from the start register. Example: reading 4 registers from 0x10
                    // converts only the third and fourth.
                    if (AN49503Cmd[i].regAddr + j1 / 2 >= 18 && AN49503Cmd[i].regAddr + j1 / 2 <= 27)
                    {
                        double v;
                        Int16 SD16;
                        Byte SDH, SDL;

                        SDH = outResult[0, i][j1];
                        // The reading is treated as 14-bit two's complement: when bit 0x20 of the
                        // high byte is set, bits 6 and 7 are filled in so the Int16 comes out
                        // negative.
                        if ((SDH & 0x20) == 0x20)
                        {
                            SDH = (byte)(SDH | 0xC0);
                        }
                        SDL = outResult[0, i][j1 + 1];
                        SD16 = (Int16)(SDH << 8 | SDL);
                        // Each step is 0.000305175781 V about a 2.5 V midpoint. Example: 0x10 0x00
                        // gives 4096 and 3.750 V, while 0x30 0x00 becomes 0xF000 = -4096 and gives
                        // 1.250 V.
                        v = SD16 * 0.000305175781 + 2.5;
                        tbLog.AppendText(" ( " + v.ToString("0.000") + "V )\n");
                    }
                    else
                        tbLog.AppendText("\n");

                }

                tbLog.AppendText("CRC : " + outResult[0, i][AN49503Cmd[i].readSize * 2].ToString("X2") + "\n");

                // The CRC is recomputed over the 2*readSize data bytes and compared with the
                // received last byte; a mismatch is only logged.
                Byte crcr;
                Byte[] crcTD = new Byte[AN49503Cmd[i].readSize * 2];

                for (int j2 = 0; j2 < crcTD.Length; j2++)
                {
                    crcTD[j2] = outResult[0, i][j2];
                }
                crcr = cal.CRC_Calc(crcTD);

                if (crcr != outResult[0, i][AN49503Cmd[i].readSize * 2])
                {
                    tbLog.AppendText("Wrong CRC read !!!\n");
                }

                // The flags stored above are logged only for read commands. A write command's
                // flags are stored in outTimeCrcAlarmSDO but not printed.
                if (outTimeCrcAlarmSDO[0, i, 2] == 1)
                {
                    tbLog.AppendText("ALARM Occur!\n");
                }

                if (outTimeCrcAlarmSDO[0, i, 3] == 1)
                {
                    tbLog.AppendText("SPI Communication Error!\n");
                }

                if (outTimeCrcAlarmSDO[0, i, 4] == 1)
                {
                    tbLog.AppendText("NBUSY LINE LO!\n");
                }


            }


        }

        /// <summary>
        /// Builds, logs and sends one SPI frame to devAddr, then records it as entry commandO of
        /// inputData and shows it in the editor. write selects a register write of wh:wl; otherwise
        /// readS 1 gives a single read and a larger readS a multi-register read into dataReadout.
        /// When cbCS is checked nothing is sent, but the entry is still recorded. It returns true
        /// on every path that completes, and send results go to the statusRW field.
        /// </summary>
        private bool manual_Write1(int devAddr, int sleep1, int commandO, bool write, Byte addrRW, int readS, byte wh, byte wl, String display, ref Byte[] dataReadout)
        {
            Byte[] command;

            Byte statusR = 0x00;

            Byte[] dataInput;

            int q;

            if (write)
            {
                command = new Byte[5];

                // The device byte sets the top three bits and keeps devAddr in the low bits, so
                // devAddr 0 gives 0xE0. Convert.ToByte throws for devAddr outside 0..255.
                command[0] = (byte)(Convert.ToByte(devAddr) | 0xE0);
                // The register byte is the address shifted left by one, with 0x40 for a write.
                // Example for register 0x07: 0x0E | 0x40 = 0x4E, so the frame is E0 4E wh wl
                // followed by a CRC over those four bytes.
                command[1] = (byte)((addrRW << 1) | 0x40);
                command[2] = wh;
                command[3] = wl;

                dataInput = new Byte[4] 
                        { 
                            command[0], command[1] , command[2], command[3]
                         };

                command[4] = cal.CRC_Calc(dataInput);

                if (!cbCS.Checked)
                {
                    tbLog.AppendText("Write 0x" + wh.ToString("X2") + wl.ToString("X2") + " to register 0x" + addrRW.ToString("X2") + "\n");

                    tbLog.AppendText(display);

                    for (q = 0; q < command.Length; q++)
                    {
                        tbLog.AppendText(command[q].ToString("X2") + " ");
                    }

                    tbLog.AppendText("(CRC)\n");

                    statusRW = FtdiSpiBus.SPI_Write(FtdiSpiBus.myFtdiDevice, command, ref statusR);
                    tbLog.AppendText("\n");

                }
            }
            else if (readS == 1)
            {
                // A single read uses 0xC0 in the register byte and a CRC over two bytes. The reply
                // buffer holds one register (two bytes) plus its CRC.
                command = new Byte[3];

                command[0] = (byte)(Convert.ToByte(devAddr) | 0xE0);
                command[1] = (byte)((addrRW << 1) | 0xC0);
                dataInput = new Byte[2] 
                        { 
                            command[0], command[1]
                         };

                command[2] = cal.CRC_Calc(dataInput);

                dataReadout = new Byte[3];

                if (!cbCS.Checked)
                {
                    tbLog.AppendText("To read register 0x" + addrRW.ToString("X2") + " writing :\n");

                    tbLog.AppendText(display);

                    for (q = 0; q < command.Length; q++)
                    {
                        tbLog.AppendText(command[q].ToString("X2") + " ");
                    }

                    tbLog.AppendText("(CRC)\n");

                    statusRW = FtdiSpiBus.S_SPI_Read(FtdiSpiBus.myFtdiDevice, command, readS, ref dataReadout, ref statusR);

                    status_print(statusRW);

                    tbLog.AppendText("\n");

                }

            }
            else
            {
                // A multi read uses 0xC1 in the register byte, adds a third byte carrying readS -
                // 1 and gets a reply buffer of readS*2+1 bytes. Example: readS 4 at register 0x12
                // gives E0 E5 03 and then the CRC. With readS 0, Convert.ToByte(-1) throws.
                command = new Byte[4];

                command[0] = (byte)(Convert.ToByte(devAddr) | 0xE0);
                command[1] = (byte)((addrRW << 1) | 0xC1);
                command[2] = System.Convert.ToByte(readS - 1);
                dataInput = new Byte[3] 
                        { 
                            command[0], command[1], command[2]
                         };

                command[3] = cal.CRC_Calc(dataInput);

                dataReadout = new Byte[readS * 2 + 1];

                if (!cbCS.Checked)
                {
                    tbLog.AppendText("To read " + readS + " data starting from register 0x" + addrRW.ToString("X2") + " by writing :\n");

                    tbLog.AppendText(display + "\n");

                    for (q = 0; q < command.Length; q++)
                    {
                        tbLog.AppendText(command[q].ToString("X2") + " ");
                    }

                    tbLog.AppendText("(CRC)\n");

                    statusRW = FtdiSpiBus.S_SPI_Read(FtdiSpiBus.myFtdiDevice, command, readS, ref dataReadout, ref statusR);

                    status_print(statusRW);
                    tbLog.AppendText("\n");

                }
            }

            // Waits sleep1 milliseconds after the frame; the same number is stored as the
            // command's wait time.
            System.Threading.Thread.Sleep(sleep1);

            // The editor is reset to a single unlooped run with the 400 kHz option before the
            // entry is filled in.
            tbDataLoop.Text = "1";
            this.cbDataLoop.Checked = false;
            this.rb1MHz.Checked = false;
            rb400kHz.Checked = true;
            if (write)
                rbWrite1.Checked = true;
            nudDevAddress1.Value = devAddr;


            inputData[commandO].s_deviceAddr = Convert.ToString(nudDevAddress1.Value);

            // With cbCS checked, the command count grows by commandO + 1 on each call. Otherwise
            // the sequence is cut back to this one entry, so commandO 0 gives dataMaxNow 0 and a
            // maximum of 1.
            if (cbCS.Checked)
            {
                this.dataMaxNow = this.dataMaxNow + commandO + 1;
                this.nudCommand.Maximum = this.nudCommand.Maximum + commandO + 1;
            }
            else
            {
                this.dataMaxNow = commandO;
                this.nudCommand.Maximum = commandO + 1;
            }

            inputData[commandO].b_Fetoff = false;
            inputData[commandO].b_Standby = false;
            inputData[commandO].b_Shutdown = false;
            inputData[commandO].b_write = write;
            // The stored CRC is the last byte of whichever frame was built: index 4 for a write, 2
            // for a single read and 3 for a multi read.
            if (write)
                inputData[commandO].s_outCRC = command[4].ToString("X2");
            else
                if (readS == 1)
                    inputData[commandO].s_outCRC = command[2].ToString("X2");
                else
                    inputData[commandO].s_outCRC = command[3].ToString("X2");
            inputData[commandO].s_waitTime = Convert.ToString(sleep1);
            inputData[commandO].s_readSize = readS.ToString();
            inputData[commandO].s_regAddr = addrRW.ToString("X2");
            inputData[commandO].s_writeByte = wh.ToString("X2") + wl.ToString("X2");

            inputData[commandO].s_remark = display;


            tbDataCRC1.Text = inputData[commandO].s_outCRC;
            tbDataWait1.Text = inputData[commandO].s_waitTime;
            tbReadSize1.Text = inputData[commandO].s_readSize;
            tbRegAddr1.Text = inputData[commandO].s_regAddr;
            tbDataWrite1.Text = inputData[commandO].s_writeByte;

            tbRemark.Text = inputData[commandO].s_remark;

            if (inputData[commandO].b_write)
            {
                this.rbWrite1.Checked = true;
            }
            else
                this.rbRead1.Checked = true;

            if (inputData[commandO].b_Standby)
            {
                cbStandby1.Checked = true;
            }
            else
                cbStandby1.Checked = false;

            if (commandO >= 1)
                btnDelete.Enabled = true;
            else
                btnDelete.Enabled = false;

            // Moves nudCommand to the last command, with previousNUP set to the same number first.
            previousNUP = Convert.ToInt16(this.nudCommand.Maximum);
            this.nudCommand.Value = this.nudCommand.Maximum;

            return true;
        }
        /// <summary>
        /// Closes the current FTDI device, then runs SPI_Declare and SPI_Initial on
        /// FtdiSpiBus.myFtdiDevice in that order.
        /// </summary>
        private void initFTDI()
        {
            FTDI_Close(FtdiSpiBus.myFtdiDevice);

            FtdiSpiBus.SPI_Declare();
            FtdiSpiBus.SPI_Initial(FtdiSpiBus.myFtdiDevice);

        }
        /// <summary>
        /// Timing loop of 10 runs. sw spans filling one byte, sw2 adds the first Write of that
        /// byte, sw3 adds the index reset, and sw4 adds a second Write call made with a count of 0.
        /// </summary>
        private void button8_Click_1(object sender, EventArgs e)
        {
            int i = 0;
            uint bw = 0;
            Byte[] buf = new Byte[512];

            long[] d1 = new long[10];
            long[] d2 = new long[10];
            long[] d3 = new long[10];
            long[] d4 = new long[10];

            System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
            System.Diagnostics.Stopwatch sw2 = new System.Diagnostics.Stopwatch();
            System.Diagnostics.Stopwatch sw3 = new System.Diagnostics.Stopwatch();
            System.Diagnostics.Stopwatch sw4 = new System.Diagnostics.Stopwatch();
            sw.Start();
            sw2.Start();
            sw3.Start();
            sw4.Start();


            for (int k = 0; k < 10; k++)
            {
                sw.Restart();
                sw2.Restart();
                sw3.Restart();
                sw4.Restart();

                buf[i++] = 0x81;
                sw.Stop();

                FtdiSpiBus.ftStatus = FtdiSpiBus.myFtdiDevice.Write(buf, i, ref bw);
                sw2.Stop();
                i = 0;

                buf[i++] = 0x81;
                i = 0;
                sw3.Stop();

                FtdiSpiBus.ftStatus = FtdiSpiBus.myFtdiDevice.Write(buf, i, ref bw);
                sw4.Stop();

                // Ticks are divided by ticks-per-microsecond with integer division. With a
                // 10,000,000 Hz Stopwatch the divisor is 10, so 25 ticks give 2 µs.
                d1[k] = sw.ElapsedTicks / (System.Diagnostics.Stopwatch.Frequency / (1000000L));
                d2[k] = sw2.ElapsedTicks / (System.Diagnostics.Stopwatch.Frequency / (1000000L));
                d3[k] = sw3.ElapsedTicks / (System.Diagnostics.Stopwatch.Frequency / (1000000L));
                d4[k] = sw4.ElapsedTicks / (System.Diagnostics.Stopwatch.Frequency / (1000000L));
            }

        }

        /// <summary>
        /// The same timing pattern with a larger buffer: 50 triples of 0x80 0x08 0x3B, then 50 of
        /// 0x80 0x00 0x3B, 300 bytes within the 512-byte buffer, all sent by the first Write. The
        /// buffer is then refilled, but i is reset to 0 before the second Write, so that call
        /// passes a count of 0.
        /// </summary>
        private void btnFTDI2_Click(object sender, EventArgs e)
        {
            int i = 0;
            uint bw = 0;
            Byte[] buf = new Byte[512];

            long[] d1 = new long[10];
            long[] d2 = new long[10];
            long[] d3 = new long[10];
            long[] d4 = new long[10];

            System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
            System.Diagnostics.Stopwatch sw2 = new System.Diagnostics.Stopwatch();
            System.Diagnostics.Stopwatch sw3 = new System.Diagnostics.Stopwatch();
            System.Diagnostics.Stopwatch sw4 = new System.Diagnostics.Stopwatch();
            sw.Start();
            sw2.Start();
            sw3.Start();
            sw4.Start();

            sw4.Stop();
            for (int k = 0; k < 10; k++)
            {
                sw.Restart();
                sw2.Restart();
                sw3.Restart();
                sw4.Restart();

                for (int j = 0; j < 50; j++)
                {
                    buf[i++] = 0x80; buf[i++] = 0x08; buf[i++] = 0x3B;
                }
                for (int j = 0; j < 50; j++)
                {
                    buf[i++] = 0x80; buf[i++] = 0x00; buf[i++] = 0x3B;
                }

                sw.Stop();

                FtdiSpiBus.ftStatus = FtdiSpiBus.myFtdiDevice.Write(buf, i, ref bw);
                sw2.Stop();
                i = 0;

                for (int j = 0; j < 50; j++)
                {
                    buf[i++] = 0x80; buf[i++] = 0x08; buf[i++] = 0x3B;
                }
                for (int j = 0; j < 50; j++)
                {
                    buf[i++] = 0x80; buf[i++] = 0x00; buf[i++] = 0x3B;
                }

                i = 0;
                sw3.Stop();

                FtdiSpiBus.ftStatus = FtdiSpiBus.myFtdiDevice.Write(buf, i, ref bw);
                sw4.Stop();

                d1[k] = sw.ElapsedTicks / (System.Diagnostics.Stopwatch.Frequency / (1000000L));
                d2[k] = sw2.ElapsedTicks / (System.Diagnostics.Stopwatch.Frequency / (1000000L));
                d3[k] = sw3.ElapsedTicks / (System.Diagnostics.Stopwatch.Frequency / (1000000L));
                d4[k] = sw4.ElapsedTicks / (System.Diagnostics.Stopwatch.Frequency / (1000000L));
            }

        }

        /// <summary>
        /// Times an empty 1000-pass loop ten times and stores the results in d1 in microseconds,
        /// using the same tick conversion.
        /// </summary>
        private void button1_Click_4(object sender, EventArgs e)
        {
            int i = 0;
            uint bw = 0;
            Byte[] buf = new Byte[512];

            long[] d1 = new long[10];
            long[] d2 = new long[10];
            long[] d3 = new long[10];
            long[] d4 = new long[10];

            System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
            System.Diagnostics.Stopwatch sw2 = new System.Diagnostics.Stopwatch();
            System.Diagnostics.Stopwatch sw3 = new System.Diagnostics.Stopwatch();
            System.Diagnostics.Stopwatch sw4 = new System.Diagnostics.Stopwatch();
            sw.Start();


            for (int k = 0; k < 10; k++)
            {
                sw.Restart();
                for (int j = 0; j < 1000; j++)
                {
                    int x = 0;
                }

                sw.Stop();

                d1[k] = sw.ElapsedTicks / (System.Diagnostics.Stopwatch.Frequency / (1000000L));
            }

        }

        /// <summary>
        /// Turns the watchdog off by writing 0x0002 to register 0x02 of device 0. The frame is E0
        /// 44 00 02 followed by the CRC, and it becomes command 1 in the editor.
        /// </summary>
        private void button3_Click_1(object sender, EventArgs e)//Watchdog off
        {
            this.tbLog.AppendText("-----------------------------------------------------------------------\n");
            Byte[] dataReadout = new Byte[3];


            manual_Write1(0, 1, 0, true, 0x02, 1, 0x00, 0x02, "Turn Watchdog OFF :", ref dataReadout);


            this.tbLog.AppendText("-----------------------------------------------------------------------\n");
        }

        private void OVTH_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Reads the FTDI GPIO low byte once and logs each of its eight bits as HI or LO, from bit
        /// 0 (CLK) to bit 7 (ALARM). These names match the status bits tested in btnFTDI1_Click and
        /// manual_Write.
        /// </summary>
        public void button1_Click_5(object sender, EventArgs e)
        {
            byte statusGPIO = 0;

            FtdiSpiBus.readGPIOLowByte(FtdiSpiBus.myFtdiDevice, ref statusGPIO);

            tbLog.AppendText("\n--------------------------------------------\n");
            if ((statusGPIO & 1) != 1)
            {
                tbLog.AppendText("CLK = LO\n");
            }
            else
                tbLog.AppendText("CLK = HI\n");
            if ((statusGPIO & 2) != 2)
            {
                tbLog.AppendText("SDI = LO\n");
            }
            else
                tbLog.AppendText("SDI = HI\n");
            if ((statusGPIO & 4) != 4)
            {
                tbLog.AppendText("SDO = LO\n");
            }
            else
                tbLog.AppendText("SDO = HI\n");
            if ((statusGPIO & 8) != 8)
            {
                tbLog.AppendText("SEN = LO\n");
            }
            else
                tbLog.AppendText("SEN = HI\n");
            if ((statusGPIO & 16) != 16)
            {
                tbLog.AppendText("STB = LO\n");
            }
            else
                tbLog.AppendText("STB = HI\n");
            if ((statusGPIO & 32) != 32)
            {
                tbLog.AppendText("NFAULT = LO\n");
            }
            else
                tbLog.AppendText("NFAULT = HI\n");
            if ((statusGPIO & 64) != 64)
            {
                tbLog.AppendText("NBUSY = LO\n");
            }
            else
                tbLog.AppendText("NBUSY = HI\n");
            if ((statusGPIO & 128) != 128)
            {
                tbLog.AppendText("ALARM = LO\n");
            }
            else
                tbLog.AppendText("ALARM = HI\n");

            tbLog.AppendText("\n--------------------------------------------\n");

        }

    }
}
