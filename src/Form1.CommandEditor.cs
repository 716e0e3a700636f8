/*
 * Implements the command editor, result export and settings export for a tester that sends framed
 * commands over an FTDI SPI bus. The editor panel holds one command at a time: tbToData saves the
 * panel into the inputData array and dataToTb loads an entry back, using nudCommand's 1-based
 * Value as the position and dataMaxNow as the last used index. The add, insert, delete, copy and
 * paste handlers rearrange inputData while keeping nudCommand.Maximum equal to dataMaxNow + 1.
 * dataGetting, dataGetting1 and CRCClick build the same byte frame (header, register opcode,
 * optional payload, CRC), and CRCClick computes the CRC over everything except the last byte.
 * btnResult_Click writes AN49503Cmd frames, outResult readings and outTimeCrcAlarmSDO status flags
 * to CSV, either as a per-loop dump or as a voltage table.
 */
using System; 
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Diagnostics;
using System.Text;
using FTD2XX_NET;

namespace BmsTester{
    public partial class Form1 : Form{
        //=================================================================

        private void tbRsense_Validated(object sender, EventArgs e) {
            // An empty field is given the value "0.5". A non-empty field only has its background
            // reset. Both branches set b_Rsense to true.
            if (tbRsense.Text == "") {
                tbRsense.Text = "0.5";
                b_Rsense = true;
            }
            else {
                tbRsense.BackColor = SystemColors.Window;
                b_Rsense = true;
            }
        }

        /// <summary>
        /// Builds a complete frame from string fields into data1, which is replaced with a new
        /// array whose length depends on the command type: 5 bytes for a write, 3 for a single
        /// read, 4 for a multi-register read. The CRC is taken as given in dataCRC. It is not
        /// recomputed here, so CRCClick must be run first with the same inputs for the frame to
        /// carry a matching CRC.
        /// </summary>
        public void dataGetting(byte tempDevAddr, Boolean write, string readSize, string regAddr, string dataWrite, string dataCRC, ref byte[] data1) { 
            if (write) {
                data1 = new byte[5];
                // OR-ing with 0xE0 forces the top three bits on. Only the low bits of the device
                // address survive into the header.
                data1[0] = (byte)(tempDevAddr | 0xE0);  
                // The register address is shifted left one bit, and the low bits form the command
                // type: 0x40 here for a write, 0xC0 for a single read, 0xC1 for a burst read.
                data1[1] = (byte)((HexTo1Byte(regAddr) << 1) | 0x40);  
                // Left-pads the payload with zeros until it is at least three characters long
                // before HexToBytes splits it; for example "5" becomes "005". Only the first two
                // resulting bytes are sent.
                for (; dataWrite.Length < 3; dataWrite = "0" + dataWrite) ;
                data1[2] = HexToBytes(dataWrite)[0];  
                data1[3] = HexToBytes(dataWrite)[1];  
                data1[4] = HexTo1Byte(dataCRC);
            }
            else if (Convert.ToInt16(readSize) == 1) { //if read command
                // With a read size of exactly 1, no length byte is sent.
                data1 = new byte[3];
                data1[0] = (byte)(tempDevAddr | 0xE0);  
                data1[1] = (byte)((HexTo1Byte(regAddr) << 1) | 0xC0);  
                data1[2] = HexTo1Byte(dataCRC);
            }
            else {
                // Example: device 1, register "12", read size "3" gives 0xE1, (0x12<<1)|0xC1 =
                // 0xE5, then 0x02, then the CRC.
                data1 = new byte[4];
                data1[0] = (byte)(tempDevAddr | 0xE0);  
                data1[1] = (byte)((HexTo1Byte(regAddr) << 1) | 0xC1);  
                // The length byte holds the count minus one, so a read size of 0 makes
                // Convert.ToByte throw on -1.
                data1[2] = Convert.ToByte(Convert.ToUInt16(readSize) - 1);  
                data1[3] = HexTo1Byte(dataCRC);  
            }
        }

        /// <summary>
        /// Recomputes the frame exactly as dataGetting does but leaves out the CRC byte, runs
        /// cal.CRC_Calc over it, and returns the result in dataCRC as two uppercase hex digits. Any
        /// change to the frame layout must be made in both methods and in dataGetting1, or the CRC
        /// will no longer cover the bytes actually sent.
        /// </summary>
        private void CRCClick(string devAddr, Boolean write, string regAddr, string dataWrite, string readSize, ref string dataCRC) { 
            byte[] data;
            // devAddr is parsed as a decimal string, unlike regAddr and dataWrite, which are
            // parsed as hex.
            byte d_CRC = Convert.ToByte(devAddr);
            if (write) {
                data = new byte[4];
                data[0] = (byte)(d_CRC | 0xE0);  
                data[1] = (byte)((HexTo1Byte(regAddr) << 1) | 0x40);  
                for (; dataWrite.Length < 3; dataWrite = "0" + dataWrite) ;
                data[2] = HexToBytes(dataWrite)[0];  
                data[3] = HexToBytes(dataWrite)[1];  
                // The CRC covers all four bytes: header, opcode and the two payload bytes.
                dataCRC = cal.CRC_Calc(data).ToString("X2");
            }
            else if (Convert.ToInt16(readSize) == 1) { //if read command
                data = new byte[2];
                data[0] = (byte)(d_CRC | 0xE0);  
                data[1] = (byte)((HexTo1Byte(regAddr) << 1) | 0xC0);  
                dataCRC = cal.CRC_Calc(data).ToString("X2");
            }
            else {
                data = new byte[3];
                data[0] = (byte)(d_CRC | 0xE0);  
                data[1] = (byte)((HexTo1Byte(regAddr) << 1) | 0xC1);  
                data[2] = Convert.ToByte(Convert.ToUInt16(readSize) - 1);  
                dataCRC = cal.CRC_Calc(data).ToString("X2");
            }
        }

        /// <summary>
        /// Uses the same frame layout as dataGetting, but works from already-parsed fields of
        /// AN49503Cmd[dataNow] and stores the result in that entry's command array. writeByte must
        /// hold at least two bytes for writes, and outCRC must already be filled in.
        /// </summary>
        public void dataGetting1(byte tempDevAddr, int dataNow) { 

            if (AN49503Cmd[dataNow].write) {
                AN49503Cmd[dataNow].command = new byte[5];
                AN49503Cmd[dataNow].command[0] = (byte)(tempDevAddr | 0xE0);  
                AN49503Cmd[dataNow].command[1] = (byte)((AN49503Cmd[dataNow].regAddr << 1) | 0x40);  
                AN49503Cmd[dataNow].command[2] = AN49503Cmd[dataNow].writeByte[0];  
                AN49503Cmd[dataNow].command[3] = AN49503Cmd[dataNow].writeByte[1];  
                AN49503Cmd[dataNow].command[4] = AN49503Cmd[dataNow].outCRC;
            }
            else if (AN49503Cmd[dataNow].readSize == 1) {
                AN49503Cmd[dataNow].command = new byte[3];
                AN49503Cmd[dataNow].command[0] = (byte)(tempDevAddr | 0xE0);  
                AN49503Cmd[dataNow].command[1] = (byte)((AN49503Cmd[dataNow].regAddr << 1) | 0xC0);  
                AN49503Cmd[dataNow].command[2] = AN49503Cmd[dataNow].outCRC;
            }
            else {
                AN49503Cmd[dataNow].command = new byte[4];
                AN49503Cmd[dataNow].command[0] = (byte)(tempDevAddr | 0xE0);  
                AN49503Cmd[dataNow].command[1] = (byte)((AN49503Cmd[dataNow].regAddr << 1) | 0xC1);  
                AN49503Cmd[dataNow].command[2] = Convert.ToByte(AN49503Cmd[dataNow].readSize - 1);  
                AN49503Cmd[dataNow].command[3] = AN49503Cmd[dataNow].outCRC;
            }
        }
        //====================== button add Command SPI ======================================
        private void btnAdd_Click(object sender, EventArgs e){
            // nudCommand.Maximum equals the number of commands, so it doubles as the count checked
            // against COMMAND_SIZE.
            if (nudCommand.Maximum == COMMAND_SIZE) {
                tbLog.AppendText("Maximum command number is " + COMMAND_SIZE + "\n");
            }
            else {
                // Saves the panel into the current slot first so those edits survive the jump to
                // the new last command.
                tbToData(Convert.ToInt16(nudCommand.Value) - 1);
                nudCommand.Maximum++;
                nudCommand.Value = nudCommand.Maximum;
                dataMaxNow = Convert.ToInt16(nudCommand.Maximum) - 1;
                // Setting Value above raises nudCommand_ValueChanged, which loads whatever is left
                // in the new slot. Resetting to defaults and storing them straight back makes sure
                // the new command starts clean.
                dataToTb(-1);
                tbToData(Convert.ToInt16(nudCommand.Value) - 1);
            }
        }
        private void nudCommand_ValueChanged(object sender, EventArgs e){
            // previousNUP still holds the old 1-based position, so the panel is saved into the
            // command being left before the newly selected one is loaded.
            tbToData(previousNUP - 1);
            dataToTb(Convert.ToInt16(nudCommand.Value) - 1);
            tbDevAddr1_Validated(sender, e);
            tbRegAddr1_Validated(sender, e);
            tbDataCRC1_Validated(sender, e);
            // The validators refresh the b_ flags for the loaded values. The read-size and payload
            // checks run only for whichever mode is active.
            if (!(b_dataRegAddr & b_DevAddr & b_OutCRC)) { 
                tbLog.AppendText("Please enter correct data. \n");
            }

            if (rbRead1.Checked) { 
                tbReadSize1_Validated(sender, e);
            }
            if (rbWrite1.Checked) { 
                tbDataWrite1_Validated(sender, e);
            }
            // Must be updated last, so the next change saves into the slot that is now showing.
            previousNUP = Convert.ToInt16(nudCommand.Value);
        }
        private void dataToTb(int data){
            // An index of -1 loads defaults: register 01, read size 1, payload 0000, device 1, CRC
            // 00, wait 1, write mode.
            if (data == -1)
            {
                tbRegAddr1.Text = "01";
                tbRemark.Text = "";
                tbReadSize1.Text = "1";
                tbDataWrite1.Text = "0000";
                nudDevAddress1.Value = 1;
                tbDataCRC1.Text = "00";
                tbDataWait1.Text = "1";
                cbFetoff1.Checked = false;
                cbShutdown1.Checked = false;
                cbStandby1.Checked = false;
                rbWrite1.Checked = true;
                // In write mode the read-size field is made read-only, and its text, background
                // and label are all set to Lavender, so its value is not visible. The payload
                // field is styled as a normal input.
                lblReadSize1.ForeColor = Color.Lavender;
                tbReadSize1.ReadOnly = true;
                tbDataWrite1.ReadOnly = false;
                tbReadSize1.ForeColor = Color.Lavender;
                tbReadSize1.BorderStyle = BorderStyle.None;
                tbReadSize1.BackColor = Color.Lavender;
                lblDataWrite1.ForeColor = SystemColors.WindowText;
                tbDataWrite1.ForeColor = SystemColors.WindowText;
                tbDataWrite1.BorderStyle = BorderStyle.Fixed3D;
                btnDelete.Enabled = true;
            }
            else
            {
                tbRegAddr1.Text = inputData[data].s_regAddr;
                tbRemark.Text = inputData[data].s_remark;
                tbReadSize1.Text = inputData[data].s_readSize;
                tbDataWrite1.Text = inputData[data].s_writeByte;
                tbDataCRC1.Text = inputData[data].s_outCRC;
                tbDataWait1.Text = inputData[data].s_waitTime;
                cbFetoff1.Checked = inputData[data].b_Fetoff;
                cbShutdown1.Checked = inputData[data].b_Shutdown;
                cbStandby1.Checked = inputData[data].b_Standby;
                if (inputData[data].b_write) {
                    rbWrite1.Checked = true;
                    lblReadSize1.ForeColor = Color.Lavender;
                    tbReadSize1.ReadOnly = true;
                    tbDataWrite1.ReadOnly = false;
                    tbReadSize1.ForeColor = Color.Lavender;
                    tbReadSize1.BorderStyle = BorderStyle.None;
                    tbReadSize1.BackColor = Color.Lavender;
                    lblDataWrite1.ForeColor = SystemColors.WindowText;
                    tbDataWrite1.ForeColor = SystemColors.WindowText;
                    tbDataWrite1.BorderStyle = BorderStyle.Fixed3D;
                    // s_deviceAddr holds the decimal text written by tbToData.
                    nudDevAddress1.Value = Convert.ToInt16(inputData[data].s_deviceAddr);
                }
                else
                {
                    rbRead1.Checked = true;
                    lblReadSize1.ForeColor = SystemColors.WindowText;
                    tbReadSize1.ForeColor = SystemColors.WindowText;
                    tbReadSize1.BorderStyle = BorderStyle.Fixed3D;
                    lblDataWrite1.ForeColor = Color.Lavender;
                    tbDataWrite1.ReadOnly = true;
                    tbDataWrite1.ForeColor = Color.Lavender;
                    tbDataWrite1.BorderStyle = BorderStyle.None;
                    tbDataWrite1.BackColor = Color.Lavender;
                    tbReadSize1.ReadOnly = false;
                    if (nudDevAddress1.Value == 0)
                        nudDevAddress1.Value = 1;
                    else
                        nudDevAddress1.Value = Convert.ToInt16(inputData[data].s_deviceAddr);
                }
            }
        }
        /// <summary>
        /// Copies every panel field into inputData[data]. The device address is stored as the
        /// decimal text of the numeric control, and the index must lie inside inputData.
        /// </summary>
        private void tbToData(int data){
            inputData[data].s_waitTime = tbDataWait1.Text;
            inputData[data].s_remark = tbRemark.Text;
            inputData[data].s_readSize = tbReadSize1.Text;
            inputData[data].s_writeByte = tbDataWrite1.Text;
            inputData[data].s_regAddr = tbRegAddr1.Text;
            inputData[data].b_write = rbWrite1.Checked;
            inputData[data].s_outCRC = tbDataCRC1.Text;
            inputData[data].b_Fetoff = cbFetoff1.Checked;
            inputData[data].b_Shutdown = cbShutdown1.Checked;
            inputData[data].b_Standby = cbStandby1.Checked;
            inputData[data].s_deviceAddr = Convert.ToString(nudDevAddress1.Value);
        }
        /// <summary>
        /// Writes one command to the log, numbered from 1, showing either the read fields or the
        /// write fields, followed by wait time, CRC and the three mode flags.
        /// </summary>
        private void dataToLog(int data){
            tbLog.AppendText("Data " + Convert.ToString(data + 1) + ":\n");
            if (!inputData[data].b_write) {
                tbLog.AppendText("Start register(Hex) : " + inputData[data].s_regAddr + "\n");
                tbLog.AppendText("Read size(Hex) : " + inputData[data].s_readSize + "\n");
            }
            else {
                tbLog.AppendText("Write register(Hex) : " + inputData[data].s_regAddr + "\n");
                tbLog.AppendText("Write byte(Hex) : " + inputData[data].s_writeByte + "\n");
            }
            tbLog.AppendText("Wait time : " + inputData[data].s_waitTime + "ms\n");
            tbLog.AppendText("CRC : " + inputData[data].s_outCRC + ":\n");
            tbLog.AppendText("FETOFF : " + Convert.ToString(inputData[data].b_Fetoff) + ":\n");
            tbLog.AppendText("Shutdown : " + Convert.ToString(inputData[data].b_Shutdown) + ":\n");
            tbLog.AppendText("Standby : " + Convert.ToString(inputData[data].b_Standby) + ":\n");
        }
        //================== for button delete command Data
        private void btnDelete_Click(object sender, EventArgs e){
            // maxDeleteData is the 0-based index of the command being deleted.
            int maxDeleteData = Convert.ToInt16(nudCommand.Value) - 1;

            // When deleting the last command, stepping Value back raises ValueChanged. After that,
            // dropping the top slot through the Maximum and dataMaxNow decrements is enough.
            if (maxDeleteData == dataMaxNow && maxDeleteData != 0) {
                nudCommand.Value--;
                maxDeleteData--;
            }
            else {
                // Otherwise each later entry moves down one slot. Example: with three commands,
                // deleting the second copies slot 2 into slot 1, leaving two commands with the
                // former third at index 1.
                for (int i = maxDeleteData; i < dataMaxNow; i++) inputData[i] = inputData[i + 1];
            }
            nudCommand.Maximum--;

            // With one command left, deleting is disabled, so Maximum never goes below 1 through
            // this button.
            if (nudCommand.Maximum == 1) btnDelete.Enabled = false;
            dataMaxNow--;
            dataToTb(Convert.ToInt16(maxDeleteData));
        }
        // ================================ Save Result ===================================================
        private void btnResult_Click(object sender, EventArgs e){
            // Exports the last run to CSV, with a default file name built from the current time,
            // for example 24.05.01.13.45.csv.
            DateTime myDateTime = System.DateTime.Now;
            SaveFileDialog saveFile = new SaveFileDialog();
            saveFile.Filter = "CSV File (*.csv)|*.csv|All File (*.*)|*.*";
            saveFile.Title = "Result File";
            saveFile.InitialDirectory = Directory.GetCurrentDirectory();
            saveFile.FileName = myDateTime.ToString("yy.MM.dd.HH.mm") + ".csv";

            // IsRunning is used as the sign that result arrays have been filled.
            if (!IsRunning)
                tbLog.AppendText("No result available, please run first!\n");

            else if ((saveFile.ShowDialog() == DialogResult.OK) && saveFile.FileName != "") { 
                StringBuilder sb = new StringBuilder();
                int dataLoopNow;
                // The number of loops written must match the first dimension filled in outResult
                // and outTimeCrcAlarmSDO; when looping is off, it is 1.
                if (cbDataLoop.Checked)
                    dataLoopNow = Convert.ToInt32(tbDataLoop.Text);
                else
                    dataLoopNow = 1;

                byte data0, data1, data;
                double temp;
                DateTime r_Time = System.DateTime.Now;
                sb.Append(r_Time + "\n");
                sb.Append(tbSetting.Text);  
                sb.Append("\n");
                
                // Full dump layout: for each loop and each command, the sent frame, then for reads
                // the register list, raw words, converted voltages and received CRC, then time and
                // status flags.
                if (!cbMeasured.Checked) {
                    for (int loopEnd = 0; loopEnd < dataLoopNow; loopEnd++) { 
                        sb.Append("Loop : " + (loopEnd + 1) + "\n");
                        for (int dataNow = 0; dataNow < dataMaxNow + 1; dataNow++) { 
                            // The device number is printed as a single hex digit.
                            sb.Append("Command " + (dataNow + 1).ToString("D") + " :, Device  " + Convert.ToInt16(AN49503Cmd[dataNow].deviceAddr).ToString("X1") + "\n");

                            for (int sData = 0; sData < AN49503Cmd[dataNow].command.Length; sData++) {
                                sb.Append("0x" + AN49503Cmd[dataNow].command[sData].ToString("X2") + ",");
                            }
                            sb.Append("\n");

                            if (!AN49503Cmd[dataNow].write) {
                                sb.Append("Register Read:,");
                                // Reads cover consecutive registers starting at regAddr, one per
                                // word.
                                for (int data_1 = 0; data_1 < AN49503Cmd[dataNow].readSize; data_1++) {
                                    sb.Append("0x" + (AN49503Cmd[dataNow].regAddr + data_1).ToString("X2") + ",");
                                }

                                sb.Append("\n");
                                sb.Append("Data Read:,");
                                // outResult holds two bytes per register, high byte first. The
                                // bound readSize*2-1 with a step of 2 visits exactly readSize
                                // pairs.
                                for (int data_1 = 0; data_1 < AN49503Cmd[dataNow].readSize * 2 - 1; data_1 += 2) {
                                    sb.Append("0x" + outResult[loopEnd, dataNow][data_1].ToString("X2") + outResult[loopEnd, dataNow][data_1 + 1].ToString("X2") + ",");
                                }

                                sb.Append("\n");
                                sb.Append(",");
                                #region get voltage
                                // Only registers 0x12 through 0x1D are converted to voltages.
                                // Other registers in the same read are skipped in this row.
                                for (int data_1 = 0; data_1 < AN49503Cmd[dataNow].readSize * 2; data_1 += 2) {
                                    if (((AN49503Cmd[dataNow].regAddr + (data_1 / 2)) >= 0x12) && ((AN49503Cmd[dataNow].regAddr + (data_1 / 2)) <= 0x1D)) { 
                                        short temp1;
                                        data0 = outResult[loopEnd, dataNow][data_1];
                                        // Bit 5 of the high byte acts as a sign, and OR-ing 0xC0
                                        // extends it to 16 bits. Example: 0x3F,0xFF becomes
                                        // 0xFFFF, which is -1 as a short.
                                        if ((data0 & 0x20) == 0x20) {
                                            data0 = (byte)(data0 | 0xC0);
                                        }
                                        data1 = outResult[loopEnd, dataNow][data_1 + 1];
                                        temp1 = (short)((data0 << 8) | data1);

                                        if (((AN49503Cmd[dataNow].regAddr + (data_1 / 2)) >= 0x12) && ((AN49503Cmd[dataNow].regAddr + (data_1 / 2)) <= 0x1B)) {
                                            // Example: a raw value of 0 gives 2.5000, and -1 gives
                                            // 2.4997. Registers 0x1C and 0x1D get an extra 0.02
                                            // added.
                                            temp = (temp1 * 0.000305175781) + 2.5;
                                        }
                                        else {
                                            temp = (temp1 * 0.000305175781) + 2.5 + 0.02;
                                        }
                                        sb.Append(temp.ToString("0.0000") + ",");
                                    }
                                }
                                #endregion
                                sb.Append("\n");
                                // The CRC byte sits right after the data bytes, at index
                                // readSize*2 of the reply.
                                sb.Append("CRC : ," + outResult[loopEnd, dataNow][AN49503Cmd[dataNow].readSize * 2].ToString("X2") + ",");
                                if (outTimeCrcAlarmSDO[loopEnd, dataNow, 1] == 1)
                                    sb.Append(" (Wrong CRC Received!)\n");
                                else
                                    sb.Append(" (Correct CRC Received.)\n");
                            }

                            // outTimeCrcAlarmSDO's third index holds, in order: elapsed ms (0),
                            // CRC error (1), alarm (2), SPI error (3), and busy line low (4), with
                            // 1 meaning the flag is set.
                            sb.Append("Time used: ," + Convert.ToString(outTimeCrcAlarmSDO[loopEnd, dataNow, 0]) + ",ms\n");
                            if (outTimeCrcAlarmSDO[loopEnd, dataNow, 2] == 1)
                                sb.Append("ALARM!\n");
                            else
                                sb.Append("NO ALARM.\n");
                            if (outTimeCrcAlarmSDO[loopEnd, dataNow, 3] == 1)
                                sb.Append("SPI Communication Error!\n");
                            else
                                sb.Append("SPI Communication Success.\n");

                            if (outTimeCrcAlarmSDO[loopEnd, dataNow, 4] == 1)
                                sb.Append("NBUSY LINE LO!\n");
                            sb.Append("\n");
                        }
                    }
                }
                else {//for measured file result

                    // Table layout: a header block of four label rows, then one row per loop. Each
                    // read command that touches registers 0x12–0x1D gets a label column followed
                    // by one column per such register.
                    long millis = 0;
                    int printV = 0;

                    //title for device
                    for (int dataNow = 0; dataNow < dataMaxNow + 1; dataNow++) {
                        // Write commands and reads outside the voltage range add no columns, so
                        // every header row must apply the same test to stay aligned with the data
                        // rows.
                        if (!AN49503Cmd[dataNow].write) {
                            printV = 0;
                            for (int data_1 = 0; data_1 < AN49503Cmd[dataNow].readSize * 2; data_1 += 2) {
                                data = (byte)(AN49503Cmd[dataNow].regAddr + (data_1 / 2));
                                if ((data >= 0x12) && (data <= 0x1D)) { 
                                    if (printV == 0) {
                                        sb.Append("Device :" + Convert.ToInt16(AN49503Cmd[dataNow].deviceAddr).ToString("X1") + ",");
                                        printV = 1;
                                    }
                                    sb.Append(",");
                                }
                            }
                        }
                    }

                    sb.Append("\n");
                    //title for voltage
                    for (int dataNow = 0; dataNow < dataMaxNow + 1; dataNow++) {
                        if (!AN49503Cmd[dataNow].write) {
                            printV = 0;
                            for (int data_1 = 0; data_1 < AN49503Cmd[dataNow].readSize * 2; data_1 += 2) {
                                data = (byte)(AN49503Cmd[dataNow].regAddr + (data_1 / 2));
                                if ((data >= 0x12) && (data <= 0x1D)) { 
                                    if (printV == 0) {
                                        sb.Append("Max,");
                                        printV = 1;
                                    }
                                    // The row offsets are relative in R1C1 style. Max is four rows
                                    // above the first data row, so the range
                                    // R[4]..R[dataLoopNow+3] spans exactly the dataLoopNow data
                                    // rows.
                                    sb.Append("=max(R[4]C:R[" + (dataLoopNow + 3) + "]C),");
                                }
                            }
                        }
                    }

                    sb.Append("\n");
                    //title for voltage
                    for (int dataNow = 0; dataNow < dataMaxNow + 1; dataNow++) {
                        if (!AN49503Cmd[dataNow].write) {
                            printV = 0;
                            for (int data_1 = 0; data_1 < AN49503Cmd[dataNow].readSize * 2; data_1 += 2) {
                                data = (byte)(AN49503Cmd[dataNow].regAddr + (data_1 / 2));
                                if ((data >= 0x12) && (data <= 0x1D)) { 
                                    if (printV == 0) {
                                        sb.Append("Ave,");
                                        printV = 1;
                                    }
                                    // Ave sits one row lower than Max, so both offsets shrink by
                                    // one to point at the same data rows.
                                    sb.Append("=AVERAGE(R[3]C:R[" + (dataLoopNow + 2) + "]C),");
                                }
                            }
                        }
                    }

                    sb.Append("\n");
                    //title for voltage
                    for (int dataNow = 0; dataNow < dataMaxNow + 1; dataNow++) {
                        if (!AN49503Cmd[dataNow].write) {
                            printV = 0;
                            for (int data_1 = 0; data_1 < AN49503Cmd[dataNow].readSize * 2; data_1 += 2) {
                                data = (byte)(AN49503Cmd[dataNow].regAddr + (data_1 / 2));
                                if ((data >= 0x12) && (data <= 0x1D)) { 
                                    if (printV == 0) {
                                        sb.Append("Min,");
                                        printV = 1;
                                    }
                                    // Min sits one row lower again, so the offsets drop to
                                    // R[2]..R[dataLoopNow+1].
                                    sb.Append("=MIN(R[2]C:R[" + (dataLoopNow + 1) + "]C),");
                                }
                            }
                        }
                    }

                    sb.Append("\n");
                    //title for voltage
                    for (int dataNow = 0; dataNow < dataMaxNow + 1; dataNow++) {
                        if (!AN49503Cmd[dataNow].write) {
                            printV = 0;
                            for (int data_1 = 0; data_1 < AN49503Cmd[dataNow].readSize * 2; data_1 += 2) {
                                data = (byte)(AN49503Cmd[dataNow].regAddr + (data_1 / 2));
                                if ((data >= 0x12) && (data <= 0x1D)) { 
                                    if (printV == 0) {
                                        sb.Append("Time(ms),");
                                        printV = 1;
                                    }
                                    // The last header row names each column by its register
                                    // address. Its label column holds the "Time(ms)" heading that
                                    // matches the time values below it.
                                    sb.Append("0x" + (AN49503Cmd[dataNow].regAddr + (data_1 / 2)).ToString("X2") + ",");
                                }
                            }
                        }
                    }
                    sb.Append("\n");

                    // Each data row holds, for every qualifying command, the cumulative time
                    // followed by that command's voltages, in the same column order as the
                    // headers.
                    for (int dataLoopEnd = 0; dataLoopEnd < dataLoopNow; dataLoopEnd++) {
                        for (int dataNow = 0; dataNow < dataMaxNow + 1; dataNow++) {
                            if (!AN49503Cmd[dataNow].write) {
                                for (int data_1 = 0; data_1 < AN49503Cmd[dataNow].readSize * 2; data_1 += 2) {
                                    data = (byte)(AN49503Cmd[dataNow].regAddr + (data_1 / 2));
                                    if ((data >= 0x12) && (data <= 0x1D)) {
                                        // Only one time cell is written per command, filling its
                                        // label column. The break stops after the first register
                                        // in range.
                                        sb.Append(Convert.ToString(millis) + ",");
                                        break;
                                    }
                                }

                                for (int data_1 = 0; data_1 < AN49503Cmd[dataNow].readSize * 2; data_1 += 2) {
                                    if (((AN49503Cmd[dataNow].regAddr + (data_1 / 2)) >= 0x12) && ((AN49503Cmd[dataNow].regAddr + (data_1 / 2)) <= 0x1D)) { 
                                        short temp1;
                                        data0 = outResult[dataLoopEnd, dataNow][data_1];
                                        if ((data0 & 0x20) == 0x20) {
                                            data0 = (byte)(data0 | 0xC0);
                                        }
                                        data1 = outResult[dataLoopEnd, dataNow][data_1 + 1];
                                        temp1 = (short)((data0 << 8) | data1);

                                        if (((AN49503Cmd[dataNow].regAddr + (data_1 / 2)) >= 0x12) && ((AN49503Cmd[dataNow].regAddr + (data_1 / 2)) <= 0x1B)) {
                                            temp = (temp1 * 0.000305175781) + 2.5;
                                        }
                                        else {
                                            temp = (temp1 * 0.000305175781) + 2.5 + 0.02;
                                        }
                                        sb.Append(temp.ToString("0.0000") + ",");
                                    }
                                }
                            }
                            // Time is summed over every command, writes included, so each printed
                            // value is the elapsed time before that command within the whole run.
                            millis += Convert.ToInt16(outTimeCrcAlarmSDO[dataLoopEnd, dataNow, 0]);
                        }
                        sb.Append("\n");
                    }
                }

                // The path is remembered so that opening results later preselects this file.
                writeFile(saveFile, sb);
                lastSavedResultPath = saveFile.FileName;
            }
        }

        //===================== Write File Sub Function ==================================
        private void writeFile(SaveFileDialog saveFile, StringBuilder sb) {
            // The using block closes the writer even on failure. An IOException is rethrown as an
            // ApplicationException that names the file and keeps the original as inner exception.
            try {
                using (StreamWriter sw = new StreamWriter(saveFile.FileName)) {
                    sw.Write(sb);
                }
            }
            catch (IOException e) {
                throw new ApplicationException(string.Format("Cannot write to the file {0}, it could be read-only or open by other application.", saveFile.FileName), e);
            }
        }

        #region  for Choose Freq
        private void rb400kHz_CheckedChanged(object sender, EventArgs e){

            // Queues a three-byte clock command in the shared output buffer: 0x86, then the
            // CLK400K or CLK1000K value, then 0. All three are sent in a single Write.
            FtdiSpiBus.OutputBuffer[FtdiSpiBus.dwNumBytesToSend++] = 0x86;

            if (rb400kHz.Checked) {
                FtdiSpiBus.OutputBuffer[FtdiSpiBus.dwNumBytesToSend++] = FtdiSpiBus.CLK400K;
                is400kHz = true;
            }
            else {
                FtdiSpiBus.OutputBuffer[FtdiSpiBus.dwNumBytesToSend++] = FtdiSpiBus.CLK1000K;
                is400kHz = false;
            }

            FtdiSpiBus.OutputBuffer[FtdiSpiBus.dwNumBytesToSend++] = 0;
            // The write reports its result through FtdiSpiBus.ftStatus and dwNumBytesSent.
            FtdiSpiBus.ftStatus = FtdiSpiBus.myFtdiDevice.Write(FtdiSpiBus.OutputBuffer, FtdiSpiBus.dwNumBytesToSend, ref FtdiSpiBus.dwNumBytesSent);
            // Resetting the count empties the shared buffer so the next command is built from
            // index 0.
            FtdiSpiBus.dwNumBytesToSend = 0;

            if (FtdiSpiBus.ftStatus != FTDI.FT_STATUS.FT_OK) tbLog.AppendText("FTDI Writing Error, CLK change not success! \n");
            // Waits 20 ms after the clock change before returning.
            Thread.Sleep(20);
        }
        /// <summary>
        /// Switching between the two radio buttons also raises rb400kHz's CheckedChanged, and that
        /// handler covers both states.
        /// </summary>
        private void rb1MHz_CheckedChanged(object sender, EventArgs e){
        }
        #endregion

        //==================== button insert command Data ===============================
        private void btnInsert_Click(object sender, EventArgs e){
            // The insert follows the same limit as add, since both grow nudCommand.Maximum.
            if (nudCommand.Maximum == COMMAND_SIZE) {
                tbLog.AppendText("Maximum command number is " + COMMAND_SIZE + ". \n");
            }
            else {
                // Saves the panel first so the current command's edits are kept before entries
                // shift.
                tbToData(Convert.ToInt16(nudCommand.Value) - 1);
                int maxInsertData = Convert.ToInt16(nudCommand.Value) - 1;

                nudCommand.Maximum++;
                dataMaxNow++;
                // If the current index already equals the new last index, the editor just steps
                // forward. Otherwise the commands after the current one move up to make room.
                if (maxInsertData == dataMaxNow) {
                    nudCommand.Value++;
                    maxInsertData++;
                }
                else {
                    dataMaxNow = Convert.ToInt16(nudCommand.Maximum) - 1;
                    maxInsertData++;
                    // Example: three commands with the second selected (index 1). The new slot is
                    // index 2, inputData[3] receives the old third command, and Value moves to 3.
                    for (int i = dataMaxNow; i > maxInsertData; i--) inputData[i] = inputData[i - 1];

                    nudCommand.Value++;
                }
                // The Value change has already saved the panel into the old slot and loaded the
                // new one. Defaults now replace that and are stored into the inserted slot.
                dataToTb(-1);
                tbToData(Convert.ToInt16(nudCommand.Value) - 1);
            }
        }
        private void btnClear_Click(object sender, EventArgs e){
            // Only the panel is reset. The stored entry keeps its old values until the next
            // tbToData saves it.
            dataToTb(-1);
        }
        //----------------- for copy-paste button ------------------------
        private void btnCopy_Click(object sender, EventArgs e){
            // Copying is refused unless every field validator has passed, including the read-size
            // check in read mode and the payload check in write mode.
            if (!(b_dataDelay & b_dataRegAddr & b_DevAddr & b_DevAddrCRC & b_OutCRC)) { 
                tbLog.AppendText("Please enter correct data. \n");
            }
            else if (rbRead1.Checked & !b_dataReadSize) { 
                tbLog.AppendText("Please enter correct data. \n");
            }
            else if (rbWrite1.Checked & !b_dataWriteBytes) { 
                tbLog.AppendText("Please enter correct data. \n");
            }
            else {
                // copyTb acts as a one-entry clipboard. It is kept separate from inputData, so
                // later edits to the source command do not change it.
                copyTb.s_waitTime = tbDataWait1.Text;
                copyTb.s_readSize = tbReadSize1.Text;
                copyTb.s_writeByte = tbDataWrite1.Text;
                copyTb.s_regAddr = tbRegAddr1.Text;
                copyTb.b_write = rbWrite1.Checked;
                copyTb.s_outCRC = tbDataCRC1.Text;
                copyTb.b_Fetoff = cbFetoff1.Checked;
                copyTb.b_Shutdown = cbShutdown1.Checked;
                copyTb.b_Standby = cbStandby1.Checked;
                copyTb.s_remark = tbRemark.Text;
                copyTb.s_deviceAddr = Convert.ToString(nudDevAddress1.Value);
            }
        }
        private void btnPaste_Click(object sender, EventArgs e){
            // Pasting only fills the panel. The values go into inputData the next time tbToData
            // runs, for example on a command change or a settings save.
            tbDataWait1.Text = copyTb.s_waitTime;
            tbRemark.Text = copyTb.s_remark;
            tbReadSize1.Text = copyTb.s_readSize;
            tbDataWrite1.Text = copyTb.s_writeByte;
            tbRegAddr1.Text = copyTb.s_regAddr;
            if (copyTb.b_write)
                rbWrite1.Checked = true;
            else
                rbRead1.Checked = true;
            tbDataCRC1.Text = copyTb.s_outCRC;
            cbFetoff1.Checked = copyTb.b_Fetoff;
            cbShutdown1.Checked = copyTb.b_Shutdown;
            cbStandby1.Checked = copyTb.b_Standby;
            // The device address was stored as decimal text and is parsed back here as a decimal.
            nudDevAddress1.Value = Convert.ToDecimal(copyTb.s_deviceAddr);
        }
        //-------------------- open result --------------------------
        private void btnOpenRes_Click_1(object sender, EventArgs e) {
            // Lets the user pick a CSV and opens it with whatever program is associated with that
            // file type.
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.InitialDirectory = Directory.GetCurrentDirectory();
            openFileDialog1.Filter = "csv files (*.csv)|*.csv";
            openFileDialog1.FilterIndex = 2;
            openFileDialog1.RestoreDirectory = true;

            // Preselects the last exported result, if there is one.
            if (lastSavedResultPath != "") {
                openFileDialog1.FileName = lastSavedResultPath;
            }

            if (openFileDialog1.ShowDialog() == DialogResult.OK) {
                // Process.Start with a file path opens it through the system's file association.
                Process.Start(openFileDialog1.FileName);
            }
        }
        //-------------- SAVE and LOAD ------------
        private void btnSaveSetting_Click(object sender, EventArgs e){
            SaveFileDialog saveFile = new SaveFileDialog();
            saveFile.Filter = "scw file(*.scw)|*.scw";
            saveFile.DefaultExt = "scw";
            saveFile.Title = "Save Setting File";
            saveFile.InitialDirectory = Directory.GetCurrentDirectory();
            saveFile.FileName = "setting1.scw";

            DateTime myDateTime = System.DateTime.Now;
            // Saves the panel into inputData before writing, so the command shown on screen is
            // included.
            tbToData(Convert.ToInt16(nudCommand.Value) - 1);
            if ((saveFile.ShowDialog() == DialogResult.OK) && saveFile.FileName != "") {
                StringBuilder sb = new StringBuilder();

                sb.Append(myDateTime); sb.Append(Environment.NewLine);
                sb.Append(tbSetting.Text); sb.Append(Environment.NewLine);
                sb.Append(tbDataLoop.Text + " ");
                sb.Append(nudCommand.Value + " ");
                sb.Append(tbttlDev.Text + " ");
                sb.Append(cbDataLoop.Checked + " ");
                sb.Append(rb1MHz.Checked + " ");
                sb.Append(rb400kHz.Checked + " ");
                sb.Append(tbRsense.Text); sb.Append(Environment.NewLine);

                // Two lines per command, from index 0 to dataMaxNow: the space-separated flags and
                // fields in this fixed order, then the remark on its own line.
                for (int i = 0; i <= dataMaxNow; i++) {
                    sb.Append(Convert.ToString(inputData[i].b_Fetoff) + " ");
                    sb.Append(Convert.ToString(inputData[i].b_Standby) + " ");
                    sb.Append(Convert.ToString(inputData[i].b_Shutdown) + " ");
                    sb.Append(Convert.ToString(inputData[i].b_write) + " ");
                    sb.Append(Convert.ToString(inputData[i].s_outCRC) + " ");
                    sb.Append(Convert.ToString(inputData[i].s_waitTime) + " ");
                    sb.Append(Convert.ToString(inputData[i].s_readSize) + " ");
                    sb.Append(Convert.ToString(inputData[i].s_regAddr) + " ");
                    sb.Append(Convert.ToString(inputData[i].s_writeByte) + " ");
                    sb.Append(Convert.ToString(inputData[i].s_deviceAddr));
                    sb.Append(Environment.NewLine);
                    sb.Append(Convert.ToString(inputData[i].s_remark));
                    sb.Append(Environment.NewLine);
                }
                writeFile(saveFile, sb);
                // preSet records the path of the settings file just written.
                preSet = saveFile.FileName;
            }
        }

    }
}
