/*
 * Drives a battery-monitor IC over an FTDI SPI bus from a WinForms tester: loads command lists
 * from a settings file, validates and encodes them, and sends one command or runs the whole list
 * repeatedly. btnLoadSetting_Click fills inputData. btnListCmd_Click and btnSend_Click turn
 * inputData into AN49503Cmd entries. backgroundWorker1_DoWork runs AN49503Cmd entries
 * 0..dataMaxNow for the requested number of loops, recording raw responses in outResult and status
 * flags and timings in outTimeCrcAlarmSDO. backgroundWorker1_RunWorkerCompleted then prints those
 * arrays and checks CRCs. The remaining buttons issue fixed register writes or reads through
 * manual_Write1 and convert 2-byte ADC words to volts.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Diagnostics;
using FTD2XX_NET;

namespace BmsTester
{
    public partial class Form1 : Form
    {
        private void btnLoadSetting_Click(object sender, EventArgs e)
        {
            // Split keeps empty entries, so two delimiters in a row (for example ", ") shift every
            // later field index by one.
            char[] delimiterChars = { ' ', ',', ':', '\t' };
            OpenFileDialog openSetting = new OpenFileDialog();
            openSetting.InitialDirectory = Directory.GetCurrentDirectory();
            openSetting.Filter = "scw files (*.scw)|*.scw";
            openSetting.FilterIndex = 2;
            openSetting.RestoreDirectory = true;

            if (preSet != "")
            {
                openSetting.FileName = preSet;
            }

            if (openSetting.ShowDialog() == DialogResult.OK)
            {
                string[] lines = System.IO.File.ReadAllLines(openSetting.FileName);
                // dataMaxNow is the index of the last command. For example, 9 lines gives (9-3)/2
                // - 1 = 2, so commands 0..2 exist and the spinner maximum is 3.
                dataMaxNow = (lines.Length - 3) / 2 - 1;
                // Maximum is set before nudCommand.Value is assigned below, because NumericUpDown
                // throws when Value exceeds Maximum.
                nudCommand.Maximum = ((lines.Length - 3) / 2);

                tbSetting.Text = lines[1];
                string[] word = lines[2].Split(delimiterChars);
                tbDataLoop.Text = word[0];
                tbttlDev.Text = word[2];

                // Convert.ToBoolean accepts only "True"/"False" text in any case; other text
                // throws FormatException.
                cbDataLoop.Checked = Convert.ToBoolean(word[3]);
                rb1MHz.Checked = Convert.ToBoolean(word[4]);
                rb400kHz.Checked = Convert.ToBoolean(word[5]);
                if (word.Length > 6)
                {
                    tbRsense.Text = word[6];
                }

                // Each record consumes a fields line and the following remark line. The lines
                // after the three header lines must therefore come in pairs, or lines[i + 1] runs
                // past the end.
                for (int i = 3; i < lines.Length; i += 2)
                {
                    string[] word1 = lines[i].Split(delimiterChars);

                    inputData[(i - 3) / 2].b_Fetoff = Convert.ToBoolean(word1[0]);
                    inputData[(i - 3) / 2].b_Standby = Convert.ToBoolean(word1[1]);
                    inputData[(i - 3) / 2].b_Shutdown = Convert.ToBoolean(word1[2]);
                    inputData[(i - 3) / 2].b_write = Convert.ToBoolean(word1[3]);
                    inputData[(i - 3) / 2].s_outCRC = word1[4];

                    inputData[(i - 3) / 2].s_waitTime = word1[5];
                    inputData[(i - 3) / 2].s_readSize = word1[6];
                    inputData[(i - 3) / 2].s_regAddr = word1[7];
                    inputData[(i - 3) / 2].s_writeByte = word1[8];
                    inputData[(i - 3) / 2].s_remark = lines[i + 1];
                    inputData[(i - 3) / 2].s_deviceAddr = word1[9];
                }

                // word[1] is 1-based, so command number 1 shows inputData[0] in the editing
                // controls. A value of 0 or one above the record count indexes outside the loaded
                // records.
                tbDataCRC1.Text = inputData[Convert.ToInt16(word[1]) - 1].s_outCRC;
                tbDataWait1.Text = inputData[Convert.ToInt16(word[1]) - 1].s_waitTime;
                tbReadSize1.Text = inputData[Convert.ToInt16(word[1]) - 1].s_readSize;
                tbRegAddr1.Text = inputData[Convert.ToInt16(word[1]) - 1].s_regAddr;
                tbDataWrite1.Text = inputData[Convert.ToInt16(word[1]) - 1].s_writeByte;
                tbRemark.Text = inputData[Convert.ToInt16(word[1]) - 1].s_remark;



                if (inputData[Convert.ToInt16(word[1]) - 1].b_write)
                {
                    rbWrite1.Checked = true;
                }
                else rbRead1.Checked = true;
                // The device address text must be decimal here because Convert.ToInt16 parses base
                // 10.
                nudDevAddress1.Value = Convert.ToInt16(inputData[Convert.ToInt16(word[1]) - 1].s_deviceAddr);
                cbFetoff1.Checked = inputData[Convert.ToInt16(word[1]) - 1].b_Fetoff;
                cbShutdown1.Checked = inputData[Convert.ToInt16(word[1]) - 1].b_Shutdown;

                if (inputData[Convert.ToInt16(word[1]) - 1].b_Standby)
                {
                    cbStandby1.Checked = true;
                }
                else cbStandby1.Checked = false;

                // More than three lines means at least one command record exists, which is when
                // deletion is allowed.
                if (lines.Length > 3)
                    btnDelete.Enabled = true;
                else btnDelete.Enabled = false;
                // previousNUP is updated before nudCommand.Value changes, because that assignment
                // can raise the control's ValueChanged event.
                previousNUP = Convert.ToInt16(word[1]);
                nudCommand.Value = Convert.ToDecimal(word[1]);


            }
        }

        /// <summary>
        /// Only requests cancellation. The worker checks CancellationPending once before each
        /// command, so a run stops after the current command and its wait finish.
        /// </summary>
        private void btnStop_Click(object sender, EventArgs e)
        {
            if (backRun.IsBusy)
            {
                IsRunning = false;
                backRun.CancelAsync();
            }
        }

        // This event handler is where the time-consuming work is done.
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            // Shared with the FtdiSpiBus calls by ref; after each transfer it holds the GPIO low
            // byte whose bits 0x80, 0x40 and 0x20 are tested below.
            byte regStatus = 0;

            // Placeholder buffer; the read branch replaces it with a buffer sized for the current
            // command.
            byte[] rep = new byte[128]; // command receive only Echo  （correct response）

            /* Repeat Command */
            int loopCount = (int)e.Argument; //  number of data loop, read from the form by btnDataRun_Click

            // Restarted per command, so each timing covers one transfer plus its wait.
            Stopwatch stopWatchTime = new Stopwatch();
            stopWatchTime.Start();

            // First index is the loop, second the command. Each cell is a separate byte array so
            // read commands can differ in length.
            outResult = new byte[loopCount, dataMaxNow + 1][]; //  array of command received output 
            // Last index slots are 0 elapsed ms, 1 CRC error, 2 alarm, 3 SPI/SDO error, 4 busy.
            // Slot 1 is filled later by the completion handler, not here.
            outTimeCrcAlarmSDO = new long[loopCount, dataMaxNow + 1, 5]; // received data output  [Time,CRC,Alarm]


            #region Setup outResult size

            for (int loop = 0; loop < loopCount; loop++)
                for (int cmdNum = 0; cmdNum < dataMaxNow + 1; cmdNum++)
                {
                    // Read responses hold readSize 2-byte words plus one CRC byte; for example,
                    // readSize 3 needs 7 bytes. Write commands keep a 1-byte placeholder.
                    if (!AN49503Cmd[cmdNum].write)
                    {
                        outResult[loop, cmdNum] = new byte[AN49503Cmd[cmdNum].readSize * 2 + 1]; // received response of read command
                    }
                    else outResult[loop, cmdNum] = new byte[1];

                }
            #endregion

            for (int loop = 0; loop < loopCount; loop++)
            {
                // Refreshes regStatus from the GPIO pins at the start of each loop before any
                // transfer of that loop.
                FtdiSpiBus.readGPIOLowByte(FtdiSpiBus.myFtdiDevice, ref regStatus); // read NBUSY line


                // Recorded per command in slot 0, in milliseconds.
                long tWait = 0; // elapsed time of the command including the wait time

                for (int cmdNum = 0; cmdNum < dataMaxNow + 1; cmdNum++)
                {


                    /* Request Communication port to Transmit and Receive*/
                    if (backRun.CancellationPending)
                    {
                        // Setting e.Cancel makes RunWorkerCompleted see Cancelled = true and take
                        // its cancel branch.
                        e.Cancel = true;
                        IsRunning = false;
                        return;
                    }
                    stopWatchTime.Restart();

                    if (!AN49503Cmd[cmdNum].write)
                    {
                        rep = new byte[AN49503Cmd[cmdNum].readSize * 2 + 1];//(read mode) receive rsize+1;


                        statusRW = FtdiSpiBus.S_SPI_Read(FtdiSpiBus.myFtdiDevice, AN49503Cmd[cmdNum].command, AN49503Cmd[cmdNum].readSize, ref rep, ref regStatus); // ftdi device request to read SPI

                        // Copies word pairs only. For readSize 3, i takes 0, 2 and 4, copying
                        // bytes 0..5; the CRC at index 6 is copied on the next step. With readSize
                        // 0 the loop is skipped.
                        for (int i = 0; i < AN49503Cmd[cmdNum].readSize * 2 - 1; i += 2)  // receive only data, don't include CRC byte

                        {
                            outResult[loop, cmdNum][i] = rep[i];
                            outResult[loop, cmdNum][i + 1] = rep[i + 1];
                        }

                        // The CRC byte sits right after the data, at index readSize * 2.
                        outResult[loop, cmdNum][AN49503Cmd[cmdNum].readSize * 2] = rep[AN49503Cmd[cmdNum].readSize * 2];

                    }
                    else
                    {

                        statusRW = FtdiSpiBus.SPI_Write(FtdiSpiBus.myFtdiDevice, AN49503Cmd[cmdNum].command, ref regStatus); // ftdi device request to write SPI only , no received data

                    }
                    // A low bit is the active state: a cleared 0x80 records an alarm, a cleared
                    // 0x20 an SDO error and a cleared 0x40 busy.
                    if ((regStatus & 0x80) == 0) // received alarm 
                    {
                        outTimeCrcAlarmSDO[loop, cmdNum, 2] = 1; // alarmerror
                    }
                    else outTimeCrcAlarmSDO[loop, cmdNum, 2] = 0; // alarm


                    if ((regStatus & 0x20) == 0) // received sdo - spi communication error
                    {
                        outTimeCrcAlarmSDO[loop, cmdNum, 3] = 1; // spicommerror
                    }
                    else outTimeCrcAlarmSDO[loop, cmdNum, 3] = 0; // sdo

                    if ((regStatus & 0x40) == 0) // received busy
                    {
                        outTimeCrcAlarmSDO[loop, cmdNum, 4] = 1; // busy
                    }
                    else outTimeCrcAlarmSDO[loop, cmdNum, 4] = 0; // not busy
                    stopWatchTime.Stop();

                    // waitTime is in tens of milliseconds: waitTime 5 gives 5 * 1000 / 100 = 50 ms
                    // target. Subtracting the transfer time means a 12 ms transfer sleeps 38 ms.
                    int waitTimeHere = AN49503Cmd[cmdNum].waitTime * 1000 / 100 - Convert.ToInt32(stopWatchTime.Elapsed.TotalMilliseconds);
                    if (waitTimeHere > 0)
                    {
                        Thread.Sleep(waitTimeHere); // waiting for data update time
                        // The stopwatch is already stopped, so this is transfer time plus sleep:
                        // 12 + 38 = 50 ms in the example. A transfer slower than the target
                        // records only its own time.
                        tWait = Convert.ToInt32(stopWatchTime.Elapsed.TotalMilliseconds) + waitTimeHere;
                    }
                    else tWait = Convert.ToInt32(stopWatchTime.Elapsed.TotalMilliseconds);

                    outTimeCrcAlarmSDO[loop, cmdNum, 0] = tWait;

                }
                // Decimal math avoids integer truncation. With 3 loops, loop 0 gives 33.33 and
                // Convert.ToInt16 rounds to 33; loop 1 gives 66.67 and rounds to 67.
                decimal d = (decimal)(loop + 1) / (decimal)loopCount * 100;
                backRun.ReportProgress(Convert.ToInt16(d));
            }



        }

        /// <summary>
        /// Maps statusRW codes 1 to 3 to log messages; any other value writes nothing.
        /// </summary>
        private void status_print(int statusRW)
        {
            switch (statusRW)
            {
                case 1: tbLog.AppendText("Fail to access FTDI device!\n");
                    break;
                case 2: tbLog.AppendText("NBUSY line is LO!\n");
                    break;
                case 3: tbLog.AppendText("NFAULT line is LO\n");
                    break;
            }
        }

        // This event handler updates the progress bar.
        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // BackgroundWorker raises this on the UI thread, so tbLog can be touched directly.
            tbLog.AppendText("Running in progress..." + e.ProgressPercentage + "%\n");
        }

        // This event handler deals with the results of the background operation.
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The cancel and error branches restore the same controls as a normal finish. The
            // exceptions are btnResult, which stays disabled, and IsRunning, which is set false.
            if (e.Cancelled == true)
            {
                tbLog.AppendText("Task Cancelled! \n");
                IsRunning = false;
                btnDataRun.Enabled = true;
                btnStop.Enabled = false;
                btnSaveSetting.Enabled = true;
                btnLoadSetting.Enabled = true;
                btnOpenRes.Enabled = true;
                btnResult.Enabled = false;
                btnAdd.Enabled = true;
                btnDelete.Enabled = true;
                btnClear.Enabled = true;
                btnCopy.Enabled = true;
                btnPaste.Enabled = true;
                btnSend.Enabled = true;
                btnInsert.Enabled = true;
            }
            else if (e.Error != null)
            {
                tbLog.AppendText("Error while performing background operation.\n");
                IsRunning = false;
                btnDataRun.Enabled = true;
                btnStop.Enabled = false;
                btnSaveSetting.Enabled = true;
                btnLoadSetting.Enabled = true;
                btnOpenRes.Enabled = true;
                btnResult.Enabled = false;
                btnAdd.Enabled = true;
                btnDelete.Enabled = true;
                btnClear.Enabled = true;
                btnCopy.Enabled = true;
                btnPaste.Enabled = true;
                btnSend.Enabled = true;
                btnInsert.Enabled = true;
            }
            else
            {
                tbLog.AppendText("Task Completed...\n");
                // Detailed log only when cbLog is checked; otherwise only the button states
                // change.
                if (cbLog.Checked)
                {
                    int loopCount;
                    // Loop count is re-read from the form, not taken from the worker argument.
                    // tbDataLoop and cbDataLoop must still match what the run used, or outResult's
                    // first index goes out of range.
                    if (cbDataLoop.Checked) loopCount = Convert.ToInt32(tbDataLoop.Text); else loopCount = 1;

                    // show all data
                    for (int loop = 0; loop < loopCount; loop++)
                    {
                        tbLog.AppendText("Loop :" + (loop + 1) + "\n");
                        for (int cmdNum = 0; cmdNum < dataMaxNow + 1; cmdNum++)
                        {
                            tbLog.AppendText("Command " + (cmdNum + 1).ToString("D") + " :");
                            // Prints the encoded SPI command bytes, e.g. "0A:12:03:" style hex
                            // pairs separated by colons.
                            for (int i = 0; i < AN49503Cmd[cmdNum].command.Length; i++)
                            {
                                tbLog.AppendText(AN49503Cmd[cmdNum].command[i].ToString("X2") + ":");
                            }
                            tbLog.AppendText("\n");
                            tbLog.AppendText("\n");

                            if (!AN49503Cmd[cmdNum].write)
                            {
                                tbLog.AppendText("Start Register: " + AN49503Cmd[cmdNum].regAddr.ToString("X2") + "\n");

                                tbLog.AppendText("Data Read: \n");
                                tbLog.AppendText(":");
                                byte oCRC;
                                for (int i = 0; i < AN49503Cmd[cmdNum].readSize * 2 - 1; i += 2)
                                {
                                    tbLog.AppendText(outResult[loop, cmdNum][i].ToString("X2") + outResult[loop, cmdNum][i + 1].ToString("X2") + ":");// show received data
                                }
                                tbLog.AppendText("\n");
                                tbLog.AppendText("CRC : " + outResult[loop, cmdNum][AN49503Cmd[cmdNum].readSize * 2].ToString("X2") + "\n");//calculate CRC
                                // CRC is recomputed over the readSize * 2 data bytes only; the
                                // received CRC byte is excluded and compared afterwards.
                                byte[] dataCRC = new byte[AN49503Cmd[cmdNum].readSize * 2];

                                for (int t = 0; t < dataCRC.Length; t++)
                                {
                                    dataCRC[t] = outResult[loop, cmdNum][t];
                                }

                                oCRC = cal.CRC_Calc(dataCRC);

                                if (oCRC != outResult[loop, cmdNum][AN49503Cmd[cmdNum].readSize * 2]) // show if calculated CRC differs from received CRC
                                {
                                    tbLog.AppendText("Command " + Convert.ToString(cmdNum + 1) + " Wrong CRC read !!!\n");
                                    // This is the only place slot 1 is set, so CRC flags exist
                                    // only for read commands and only when the detailed log was
                                    // shown.
                                    outTimeCrcAlarmSDO[loop, cmdNum, 1] = 1; // crc error
                                }
                                else outTimeCrcAlarmSDO[loop, cmdNum, 1] = 0; //crc normal
                            }

                            if (outTimeCrcAlarmSDO[loop, cmdNum, 3] == 1)
                            {
                                tbLog.AppendText("Command " + Convert.ToString(cmdNum + 1) + " SPI Communication Error!\n");
                            }
                            if (outTimeCrcAlarmSDO[loop, cmdNum, 4] == 1)
                            {
                                tbLog.AppendText("Command " + Convert.ToString(cmdNum + 1) + " NBUSY LINE LO!\n");
                            }
                            // Slot 0 is the per-command time from the worker: transfer plus wait,
                            // in ms.
                            tbLog.AppendText(Convert.ToString(outTimeCrcAlarmSDO[loop, cmdNum, 0]) + "ms\n");

                        }
                    }
                }

                IsRunning = true;
                btnDataRun.Enabled = true;
                btnStop.Enabled = false;
                btnSaveSetting.Enabled = true;
                btnLoadSetting.Enabled = true;
                btnOpenRes.Enabled = true;
                btnResult.Enabled = true;
                btnAdd.Enabled = true;
                btnDelete.Enabled = true;
                btnClear.Enabled = true;
                btnCopy.Enabled = true;
                btnPaste.Enabled = true;
                btnSend.Enabled = true;
                btnInsert.Enabled = true;

            }


        }

        /// <summary>
        /// Empty CheckedChanged handler; toggling the box changes only the Checked value, which
        /// later code reads.
        /// </summary>
        private void cbShutdown1_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void cbFetoff1_CheckedChanged(object sender, EventArgs e)
        {


        }

        /// <summary>
        /// Sends only the command selected in nudCommand, once, on the UI thread, and then prints
        /// its result. tbToData runs first, before any inputData field for that index is read.
        /// </summary>
        private void btnSend_Click(object sender, EventArgs e)
        {
            tbCommand.Text = "";
            tbToData(Convert.ToInt16(nudCommand.Value) - 1);
            int cmdNum = Convert.ToInt16(nudCommand.Value) - 1;



            AN49503Cmd[cmdNum].writeByte = new byte[2];
            // Convert.ToInt16 throws on an empty or non-numeric wait time.
            AN49503Cmd[cmdNum].waitTime = Convert.ToInt16(inputData[cmdNum].s_waitTime);


            while (inputData[cmdNum].s_writeByte.Length < 4) inputData[cmdNum].s_writeByte = "0" + inputData[cmdNum].s_writeByte; // 0 Correction
            // Zero padding makes short entries 4 hex digits, e.g. "A" becomes "000A", so bytes[0]
            // and bytes[1] both exist. Longer entries are not trimmed.
            byte[] bytes = HexToBytes(inputData[cmdNum].s_writeByte);
            AN49503Cmd[cmdNum].writeByte[0] = bytes[0];
            AN49503Cmd[cmdNum].writeByte[1] = bytes[1];
            AN49503Cmd[cmdNum].readSize = Convert.ToInt16(inputData[cmdNum].s_readSize);
            AN49503Cmd[cmdNum].regAddr = HexTo1Byte(inputData[cmdNum].s_regAddr);
            // Unlike btnListCmd_Click, readSize is kept as entered even for write commands.
            AN49503Cmd[cmdNum].write = inputData[cmdNum].b_write;
            AN49503Cmd[cmdNum].outCRC = HexTo1Byte(inputData[cmdNum].s_outCRC);

            AN49503Cmd[cmdNum].cStandby = inputData[cmdNum].b_Standby;
            AN49503Cmd[cmdNum].cShutdown = inputData[cmdNum].b_Shutdown;
            AN49503Cmd[cmdNum].cFetoff = inputData[cmdNum].b_Fetoff;
            AN49503Cmd[cmdNum].deviceAddr = Convert.ToByte(inputData[cmdNum].s_deviceAddr);

            // dataGetting1 runs after every AN49503Cmd field above is set, and the command bytes
            // printed next are read from AN49503Cmd[cmdNum].command after it returns.
            dataGetting1(AN49503Cmd[cmdNum].deviceAddr, cmdNum);

            tbCommand.AppendText("Command  : ");
            for (int i = 0; i < AN49503Cmd[cmdNum].command.Length; i++) tbCommand.AppendText(AN49503Cmd[cmdNum].command[i].ToString("X2") + " ");
            tbCommand.AppendText("\n");
            if (AN49503Cmd[cmdNum].cStandby) tbCommand.AppendText("Standby ON.\n");
            else tbCommand.AppendText("Standby OFF.\n");

            tbLog.Text = "";


            /* Repeat Command */
            int loopCount; //  number of data loop

            // Result arrays are sized for the loop count and all commands, but a single send fills
            // only outResult[0, cmdNum] and the matching status slots.
            if (cbDataLoop.Checked) loopCount = Convert.ToInt32(tbDataLoop.Text);
            else loopCount = 1;

            outResult = new byte[loopCount, dataMaxNow + 1][]; //  array of command received output 
            outTimeCrcAlarmSDO = new long[loopCount, dataMaxNow + 1, 5]; // received data output  [Time,CRC,Alarm]
            #region Setup outResult size

            for (int loop = 0; loop < loopCount; loop++)
                for (int command = 0; command < dataMaxNow + 1; command++)
                {
                    if (!AN49503Cmd[command].write)
                    {
                        outResult[loop, command] = new byte[AN49503Cmd[command].readSize * 2 + 1]; // received response of read command
                    }
                    else outResult[loop, command] = new byte[1];

                }
            #endregion
            byte regStatus = 0;
            #region Send and Receive Data



            tbLog.Text = "";

            byte[] rep = new byte[128]; // command receive only Echo  （correct response）

            /* Request Communication port to Transmit and Receive*/


            if (AN49503Cmd[cmdNum].write == false)
            {
                // Same layout as the worker: readSize words, then a CRC byte at index readSize *
                // 2.
                rep = new byte[AN49503Cmd[cmdNum].readSize * 2 + 1];//(read mode) receive rsize+1;

                statusRW = FtdiSpiBus.S_SPI_Read(FtdiSpiBus.myFtdiDevice, AN49503Cmd[cmdNum].command, AN49503Cmd[cmdNum].readSize, ref rep, ref regStatus);
                for (int i = 0; i < AN49503Cmd[cmdNum].readSize * 2 - 1; i += 2)  // receive only data, don't include CRC byte
                {
                    outResult[0, cmdNum][i] = rep[i];
                    outResult[0, cmdNum][i + 1] = rep[i + 1];
                }
                outResult[0, cmdNum][AN49503Cmd[cmdNum].readSize * 2] = rep[AN49503Cmd[cmdNum].readSize * 2];
            }
            else
            {
                statusRW = FtdiSpiBus.SPI_Write(FtdiSpiBus.myFtdiDevice, AN49503Cmd[cmdNum].command, ref regStatus);
            }

            // Same active-low status decoding as the worker, stored in loop 0 of the result
            // arrays.
            if ((regStatus & 0x80) == 0) // received alarm 
            {
                outTimeCrcAlarmSDO[0, cmdNum, 2] = 1; // alarmerror
            }
            else outTimeCrcAlarmSDO[0, cmdNum, 2] = 0; // alarm


            if ((regStatus & 0x20) == 0) // received sdo - spi communication error
            {
                outTimeCrcAlarmSDO[0, cmdNum, 3] = 1; // spicommerror
            }
            else outTimeCrcAlarmSDO[0, cmdNum, 3] = 0; // sdo

            if ((regStatus & 0x40) == 0) // received busy
            {
                outTimeCrcAlarmSDO[0, cmdNum, 4] = 1; // busy
            }
            else outTimeCrcAlarmSDO[0, cmdNum, 4] = 0; // not busy
            #endregion

            // Standby Control Signal
            if ((regStatus & FtdiSpiBus.GPIO_STB) == 0 && AN49503Cmd[cmdNum].cStandby)
                FtdiSpiBus.setGPIOLowByte(FtdiSpiBus.myFtdiDevice, FtdiSpiBus.GPIO_STB, true, ref regStatus); // standby ON
            else if ((regStatus | 0xef) == 0xff && AN49503Cmd[cmdNum].cStandby == false)
                FtdiSpiBus.setGPIOLowByte(FtdiSpiBus.myFtdiDevice, FtdiSpiBus.GPIO_STB, false, ref regStatus); // standby OFF

            if (outTimeCrcAlarmSDO[0, cmdNum, 3] == 1)
            {
                tbLog.AppendText("SPI Communication Error!\n");
            }
            if (outTimeCrcAlarmSDO[0, cmdNum, 4] == 1)
                tbLog.AppendText("NBUSY LINE LO!\n");


            // show received data and CRC numbers 
            if (!AN49503Cmd[cmdNum].write)
            {
                tbLog.AppendText("Start Register: 0x" + AN49503Cmd[cmdNum].regAddr.ToString("X2") + "\n");
                tbLog.AppendText("Data Read: (only data register will be converted to voltage)\n");
                tbLog.AppendText("");


                for (int i = 0; i < AN49503Cmd[cmdNum].readSize * 2 - 1; i += 2)
                {
                    tbLog.AppendText("0x" + outResult[0, cmdNum][i].ToString("X2") + outResult[0, cmdNum][i + 1].ToString("X2"));// show received data

                    // Register index is regAddr plus the word number. For example, regAddr 0x10
                    // with readSize 6 converts words 2..5 (registers 0x12..0x15) and prints the
                    // rest raw.
                    if (AN49503Cmd[cmdNum].regAddr + i / 2 >= 0x12 && AN49503Cmd[cmdNum].regAddr + i / 2 <= 0x1b)
                    {
                        double v;
                        short xVoltage;

                        byte m = outResult[0, cmdNum][i];
                        // Bit 0x20 marks a negative 14-bit value; OR-ing 192 (0xC0) fills bits 6
                        // and 7, so the short comes out negative. For example, m=0x20, n=0x00
                        // gives 0xE000 = -8192, and -8192 * 0.00030517578 + 2.5 = 0.000 V.
                        if ((m & 32) == 32)
                        {
                            m |= 192;
                        }

                        byte n = outResult[0, cmdNum][i + 1];
                        xVoltage = (short)((m << 8) | n);
                        // Zero raw reads as 2.5 V. For example, 0x1000 = 4096 gives 4096 *
                        // 0.00030517578 + 2.5 = 3.750 V.
                        v = xVoltage * 0.00030517578 + 2.5;

                        tbLog.AppendText(" ( " + v.ToString("0.000") + "V )\n");
                    }
                    else tbLog.AppendText("\n");
                }

                tbLog.AppendText("CRC : " + outResult[0, cmdNum][AN49503Cmd[cmdNum].readSize * 2].ToString("X2") + "\n");


                byte oCRC;
                // CRC input is the data bytes only; the received CRC is compared separately below.
                byte[] dataCRC = new byte[AN49503Cmd[cmdNum].readSize * 2];
                for (int i = 0; i < dataCRC.Length; i++)
                {
                    dataCRC[i] = outResult[0, cmdNum][i];
                }

                oCRC = cal.CRC_Calc(dataCRC);


                if (oCRC != outResult[0, cmdNum][AN49503Cmd[cmdNum].readSize * 2]) // show if calculated CRC differs from received CRC
                {
                    tbLog.AppendText("Wrong CRC read !!!\n");

                }
            }



        }

        private void btnClrLog_Click(object sender, EventArgs e)
        {
            tbLog.Text = "";
        }

        /// <summary>
        /// Validates every command 0..dataMaxNow and encodes the valid ones into AN49503Cmd,
        /// listing each in tbCommand. An invalid command is reported and skipped, leaving its
        /// previous AN49503Cmd entry unchanged.
        /// </summary>
        private void btnListCmd_Click(object sender, EventArgs e)
        {
            tbCommand.Text = "";

            tbToData(Convert.ToInt16(nudCommand.Value) - 1);
            // Counts errors for the current command only; it is reset after each check, so one bad
            // command does not block the others.
            int error = 0; //error input will not save                              

            for (int cmdNum = 0; cmdNum <= dataMaxNow; cmdNum++)
            {
                if (inputData[cmdNum].s_outCRC == "" || inputData[cmdNum].s_regAddr == "")
                {
                    tbCommand.AppendText("Invalid Entry Command " + Convert.ToString(cmdNum + 1) + "\n");
                    error++;
                }


                if (inputData[cmdNum].b_write)
                {
                    if (inputData[cmdNum].s_writeByte == "") // refer to asic manual  CMD_DATA 16-bit
                    { // use 16-bit data size
                        tbCommand.AppendText("Invalid Entry Command " + Convert.ToString(cmdNum + 1) + "\n");
                        error++;
                    }
                }
                else
                {
                    // An empty read size is rejected before parsing. A non-numeric one still
                    // throws FormatException in Convert.ToInt16.
                    if (inputData[cmdNum].s_readSize == "" || Convert.ToInt16(inputData[cmdNum].s_readSize) > 128)
                    {
                        tbCommand.AppendText("Invalid Entry Command " + Convert.ToString(cmdNum + 1) + "\n"); // maximum read size is 128
                        error++;
                    }
                }



                if (error != 0)
                {
                    error = 0;
                }
                else
                {
                    AN49503Cmd[cmdNum].writeByte = new byte[2];



                    while (inputData[cmdNum].s_writeByte.Length < 4) inputData[cmdNum].s_writeByte = "0" + inputData[cmdNum].s_writeByte; // 0 Correction
                    byte[] bytes = HexToBytes(inputData[cmdNum].s_writeByte);
                    AN49503Cmd[cmdNum].writeByte[0] = bytes[0];
                    AN49503Cmd[cmdNum].writeByte[1] = bytes[1];
                    AN49503Cmd[cmdNum].regAddr = HexTo1Byte(inputData[cmdNum].s_regAddr);
                    AN49503Cmd[cmdNum].write = inputData[cmdNum].b_write;
                    // Write commands get readSize 0, so later buffers for them need no data bytes.
                    if (inputData[cmdNum].b_write) AN49503Cmd[cmdNum].readSize = 0;
                    else AN49503Cmd[cmdNum].readSize = Convert.ToInt16(inputData[cmdNum].s_readSize);
                    AN49503Cmd[cmdNum].outCRC = HexTo1Byte(inputData[cmdNum].s_outCRC);

                    AN49503Cmd[cmdNum].cStandby = inputData[cmdNum].b_Standby;
                    AN49503Cmd[cmdNum].cShutdown = inputData[cmdNum].b_Shutdown;
                    AN49503Cmd[cmdNum].cFetoff = inputData[cmdNum].b_Fetoff;
                    // Convert.ToByte throws for a device address outside 0..255 or non-decimal
                    // text.
                    AN49503Cmd[cmdNum].deviceAddr = Convert.ToByte(inputData[cmdNum].s_deviceAddr);


                    dataGetting1(AN49503Cmd[cmdNum].deviceAddr, cmdNum);

                    tbCommand.AppendText("-----------------------------------------------\n");

                    tbCommand.AppendText("Command " + (cmdNum + 1).ToString("D") + " : \n");
                    tbCommand.AppendText(inputData[cmdNum].s_remark + "\n");
                    if (inputData[cmdNum].b_write)
                        tbCommand.AppendText("[W] Reg : 0x" + inputData[cmdNum].s_regAddr + " Data : 0x" + inputData[cmdNum].s_writeByte);
                    else tbCommand.AppendText("[R] Reg : 0x" + inputData[cmdNum].s_regAddr + "  " + inputData[cmdNum].s_readSize + " data");


                    tbCommand.AppendText("\n");
                    tbCommand.AppendText("SPI Command : ");
                    for (int i = 0; i < AN49503Cmd[cmdNum].command.Length; i++) tbCommand.AppendText(AN49503Cmd[cmdNum].command[i].ToString("X2") + " ");
                    tbCommand.AppendText("\n");
                    if (AN49503Cmd[cmdNum].cStandby) tbCommand.AppendText("Standby ON.\n");
                    else tbCommand.AppendText("Standby OFF.\n");
                    if (inputData[cmdNum].s_waitTime == "") tbCommand.AppendText("Invalid delay time\n");
                    else tbCommand.AppendText("Wait " + inputData[cmdNum].s_waitTime + "0 ms\n");
                }
            }
        }



        /// <summary>
        /// Converts a 2-byte word from outResult. The low 5 bits of the high byte plus the low byte
        /// form a 13-bit magnitude. Bit 0x20 adds half of vMax instead of sign-extending. For
        /// example, with vMax 5, bytes 0x20,0x00 give 2.5 and bytes 0x1F,0xFF give 8191 * 5 / 16384
        /// ≈ 2.4997.
        /// </summary>
        private double calcVADC(int loopNumber, int commandNumber, int z, double vMax) //  voltage type  right alignment (2byte)
        {
            short xVoltage;
            double v, vDiv, vPer;

            byte m = outResult[loopNumber, commandNumber][z];
            m &= 0x1f;

            byte n = outResult[loopNumber, commandNumber][z + 1];
            xVoltage = (short)(m << 8 | n);

            vDiv = Math.Pow(2, 14);
            vPer = vMax / vDiv;
            if ((byte)(outResult[loopNumber, commandNumber][z] & 0x20) == 0x20)
                v = xVoltage * vPer + vMax / 2;
            else v = xVoltage * vPer;
            return v;
        }

        /// <summary>
        /// Treats the two bytes as a signed 16-bit value scaled by vMax / 65536. For example,
        /// 0x80,0x00 gives -32768, or -vMax / 2, and 0x40,0x00 gives vMax / 4.
        /// </summary>
        private double calcAADC(int loopNumber, int commandNumber, int z, double vMax) //  analog type  right alignment (2byte)
        {
            short xVoltage;
            double v, vDiv, vPer;

            byte m = outResult[loopNumber, commandNumber][z];
            byte n = outResult[loopNumber, commandNumber][z + 1];
            xVoltage = (short)(m << 8 | n);

            vDiv = Math.Pow(2, 16);
            vPer = vMax / vDiv;

            v = xVoltage * vPer;
            return v;
        }
        public void button1_Click(object sender, EventArgs e)
        {

        }



        /// <summary>
        /// Separator lines bracket the manual_Write1 output in tbLog. The only variable argument is
        /// the byte HexTo1Byte parses from tbttlDev.
        /// </summary>
        private void btnInit00_Click(object sender, EventArgs e)
        {
            tbLog.AppendText("-----------------------------------------------------------------------\n");



            byte[] dataReadout = new byte[1];
            manual_Write1(0, 1, 0, true, 0x00, 1, 0, HexTo1Byte(tbttlDev.Text), "Initialize the devices address : ", ref dataReadout);

            tbLog.AppendText("-----------------------------------------------------------------------\n");
        }

        private void button1_Click_1(object sender, EventArgs e)
        {
            tbLog.AppendText("-----------------------------------------------------------------------\n");

            byte[] dataReadout = new byte[3];
            // Fixed-value call; the response buffer is 3 bytes, as in the other single-write
            // buttons.
            manual_Write1(0, 1, 0, true, 0x02, 1, 0, 0x06, "Turn Watchdog ON :", ref dataReadout);
            tbLog.AppendText("-----------------------------------------------------------------------\n");

        }

        private void label34_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Builds a 10-bit mask from the cell checkboxes: cbCB1..8 are bits 0..7 of data_byte[0]
        /// and cbCB9..10 are bits 0..1 of data_byte[1]. For example, CB1, CB3 and CB10 checked give
        /// 0x05 and 0x02.
        /// </summary>
        private void button4_Click(object sender, EventArgs e)
        {
            tbLog.AppendText("-----------------------------------------------------------------------\n");
            tbSetting.Text = "Set cell balance";

            byte[] data_byte = new byte[2];

            if (cbCB1.Checked) data_byte[0] |= 0x01;
            else data_byte[0] &= 0xfe;
            if (cbCB2.Checked) data_byte[0] |= 0x02;
            else data_byte[0] &= 0xfd;
            if (cbCB3.Checked) data_byte[0] |= 0x04;
            else data_byte[0] &= 0xfb;
            if (cbCB4.Checked) data_byte[0] |= 0x08;
            else data_byte[0] &= 0xf7;
            if (cbCB5.Checked) data_byte[0] |= 0x10;
            else data_byte[0] &= 0xef;
            if (cbCB6.Checked) data_byte[0] |= 0x20;
            else data_byte[0] &= 0xdf;
            if (cbCB7.Checked) data_byte[0] |= 0x40;
            else data_byte[0] &= 0xbf;
            if (cbCB8.Checked) data_byte[0] |= 0x80;
            else data_byte[0] &= 0x7f;
            if (cbCB9.Checked) data_byte[1] |= 0x01;
            else data_byte[1] &= 0xfe;
            if (cbCB10.Checked) data_byte[1] |= 0x02;
            else data_byte[1] &= 0xfd;

            byte[] dataReadout = new byte[3];
            // Uses the device address from nudDevAddr and passes data_byte[1] before data_byte[0].
            manual_Write1(Convert.ToInt16(nudDevAddr.Value), 1, 0, true, 0x07, 1, data_byte[1], data_byte[0], "Turn CB ON :", ref dataReadout);
            tbLog.AppendText("-----------------------------------------------------------------------\n");
        }

        private void button5_Click(object sender, EventArgs e)
        {
            tbLog.AppendText("-----------------------------------------------------------------------\n");
            tbSetting.Text = "Turn OFF cell balance";

            byte[] dataReadout = new byte[3];

            // Sends all-zero data, then unchecks every box so the form matches what was written.
            manual_Write1(0, 1, 0, true, 0x07, 1, 0, 0, "Turn CB OFF :", ref dataReadout);


            tbLog.AppendText("-----------------------------------------------------------------------\n");


            cbCB1.Checked = false;
            cbCB2.Checked = false;
            cbCB3.Checked = false;
            cbCB4.Checked = false;
            cbCB5.Checked = false;
            cbCB6.Checked = false;
            cbCB7.Checked = false;
            cbCB8.Checked = false;
            cbCB9.Checked = false;
            cbCB10.Checked = false;

        }

        private void button8_Click(object sender, EventArgs e)
        {
            tbLog.AppendText("-----------------------------------------------------------------------\n");
            byte[] dataReadout = new byte[3];
            tbSetting.Text = "Reset by register";
            manual_Write1(0, 1, 0, true, 0x01, 1, 0, 0xbc, "Reset IC :", ref dataReadout);

            tbLog.AppendText("-----------------------------------------------------------------------\n");

        }

        /// <summary>
        /// Toggles standby. The GPIO byte is read first so regStatus reflects the current pin state
        /// before either branch tests it.
        /// </summary>
        private void button9_Click(object sender, EventArgs e)
        {
            byte regStatus = 0;
            tbLog.AppendText("-----------------------------------------------------------------------\n");
            FtdiSpiBus.readGPIOLowByte(FtdiSpiBus.myFtdiDevice, ref regStatus); // Standby Control Signal
            if ((regStatus & FtdiSpiBus.GPIO_STB) == 0)
            {
                FtdiSpiBus.setGPIOLowByte(FtdiSpiBus.myFtdiDevice, FtdiSpiBus.GPIO_STB, true, ref regStatus);
                tbLog.AppendText("Stanby OFF -> ON\n");
                tbLog.AppendText("\n");
            }
            else if ((regStatus | 0xef) == 0xff)
            {
                FtdiSpiBus.setGPIOLowByte(FtdiSpiBus.myFtdiDevice, FtdiSpiBus.GPIO_STB, false, ref regStatus);
                tbLog.AppendText("Stanby ON -> OFF\n");
                tbLog.AppendText("\n");
            }

            tbLog.AppendText("-----------------------------------------------------------------------\n");

        }

        /// <summary>
        /// Same conversion as calcVADC, but on a caller-supplied array instead of outResult.
        /// </summary>
        private double calcVADC_S(byte[] result, int z, double vMax) //  voltage type  right alignment (2byte)
        {
            short xVoltage;
            double v, vDiv, vPer;

            byte m = result[z];
            m &= 0x1f;

            byte n = result[z + 1];
            xVoltage = (short)(m << 8 | n);

            vDiv = Math.Pow(2, 14);
            vPer = vMax / vDiv;
            if ((byte)(result[z] & 0x20) == 0x20)
                v = xVoltage * vPer + vMax / 2;
            else v = xVoltage * vPer;
            return v;
        }

        /// <summary>
        /// Same conversion as calcAADC, but on a caller-supplied array.
        /// </summary>
        private double calcAADC_S(byte[] result, int z, double vMax) //  analog type  right alignment (2byte)
        {
            {
                short xVoltage;
                double v, vDiv, vPer;

                byte m = result[z];
                byte n = result[z + 1];
                xVoltage = (short)(m << 8 | n);

                vDiv = Math.Pow(2, 16);
                vPer = vMax / vDiv;

                v = xVoltage * vPer;
                return v;
            }

        }

        private void btnReadRes_Click(object sender, EventArgs e)
        {
            tbLog.AppendText("-----------------------------------------------------------------------\n");
            byte[] dataReadout = new byte[3];

            tbSetting.Text = "Latch and read data register.";

            // The two writes run in order before any read: the first goes to register 0x08, the
            // second to 0x02. The read loop below relies on them having run.
            manual_Write1(0, 10, 0, true, 0x08, 1, 0x73, 0xff, "Select TMONI1~2 and all cell :", ref dataReadout);
            manual_Write1(0, 1, 1, true, 0x02, 1, 0, 0x82, "Latch result :", ref dataReadout);
            // Sized for 12 words plus a CRC byte (12 * 2 + 1 = 25).
            byte[] registerData = new byte[25];
            int m = 0;
            // One read per device, with device numbers 1 up to nudDevAddress1.Maximum.
            for (m = 0; m < Convert.ToInt16(nudDevAddress1.Maximum); m++)
            {
                tbLog.AppendText("\n"); tbLog.AppendText("Device " + (m + 1) + " :\n"); tbLog.AppendText("\n");
                manual_Write1(m + 1, 10, 2 + m, false, 0x12, 12, 0, 0, "SPI Command to read result :", ref registerData);

                double v;
                // Walks 12 words: n = 0..18 are cells 1..10 via (n + 2) / 2, and n = 20 and 22 are
                // TMONI 1 and 2 via (n - 18) / 2.
                for (int n = 0; n < 23; n += 2)
                {
                    short xVoltage;
                    byte p = registerData[n];
                    // Same 14-bit sign extension as in btnSend_Click: bit 0x20 set fills bits 6
                    // and 7 so the value reads as negative.
                    if ((p & 0x20) == 0x20)
                    {
                        p |= 192;
                    }

                    byte q = registerData[n + 1];
                    xVoltage = (short)((p << 8) | q);
                    v = xVoltage * 0.00030517578 + 2.5;

                    if (n < 19) tbLog.AppendText("Cell voltage " + (n + 2) / 2 + " ( " + v.ToString("0.000") + "V )\n");
                    else tbLog.AppendText("TMONI " + (n - 18) / 2 + " ( " + (v + 0.02).ToString("0.000") + "V )\n");
                }
            }

            tbLog.AppendText("\n"); tbLog.AppendText("-----------------------------------------------------------------------\n");
        }

        private void btnShutdown_Click(object sender, EventArgs e)
        {
            tbLog.AppendText("-----------------------------------------------------------------------\n");
            byte[] dataReadout = new byte[3];
            tbSetting.Text = "Shutdown by register";
            // Fixed write of 0x7c to register 0x01 through manual_Write1, logged between separator
            // lines.
            manual_Write1(0, 1, 0, true, 0x01, 1, 0, 0x7c, "Shutdown :", ref dataReadout);

            tbLog.AppendText("-----------------------------------------------------------------------\n");
        }



        private void button1_Click_2(object sender, EventArgs e)
        {
            string currentDirectory = Directory.GetCurrentDirectory();
            string path = Path.Combine(currentDirectory, "AN49503Aregmap.pdf");
            Process openPDF = new Process();
            // Process.Start searches for the executable by name and throws Win32Exception if it
            // cannot be found.
            openPDF.StartInfo.FileName = "AcroRd32.exe";
            // The path is quoted so a working directory containing spaces stays a single argument.
            openPDF.StartInfo.Arguments = "\"" + path + "\"";
            openPDF.Start();
        }

    }

}
