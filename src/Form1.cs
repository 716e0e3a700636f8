/*
 * Drives a WinForms test panel that sends command lists to devices over an FTDI SPI bus, through
 * the static FtdiSpiBus helper whose ftStatus field holds the status of the last open or close.
 * The constructor opens the bus, resets the 80 command slots, sets up a BackgroundWorker and lists
 * the .scw setting files found in the working directory. Validating/Validated handlers fill empty
 * fields with defaults and set the b_* flags that the CRC and Run buttons check. Run validates the
 * text form of each command in inputData, converts it into the binary AN49503Cmd slot, locks the
 * editing buttons and passes the loop count to the worker.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using FTD2XX_NET;

namespace BmsTester
{
    public partial class Form1 : Form
    {
//CONST------------------------------------------
        const int COMMAND_SIZE = 80;
//Variable---------------------------------------
        clipBoard copyTb;
        /// <summary>
        /// Binary form of each command, filled from inputData by the Run button just before the
        /// worker starts; COMMAND_SIZE bounds both arrays, so slot indexes run from 0 to 79.
        /// </summary>
        CmdList[] AN49503Cmd = new CmdList[COMMAND_SIZE];       //commmand structure of 80
        /// <summary>
        /// Text form of each command; the Run and total-devices handlers read its string fields,
        /// and an empty string counts as a field not filled in.
        /// </summary>
        dataList[] inputData = new dataList[COMMAND_SIZE];      //data of 80, copy to AN49503Cmd command to run.
        /// <summary>
        /// Created and wired in the constructor; it receives the loop count from the Run button as
        /// its argument.
        /// </summary>
        BackgroundWorker backRun;                               //a backgroung worker to free Gui for busy
        /// <summary>
        /// dataMaxNow is the zero-based index of the last command in use; the loops over commands
        /// run up to it inclusive, so 0 means one command.
        /// </summary>
        public int previousNUP = 1, dataMaxNow;                 //temp number control. Temp record value when trigger event happen
        /// <summary>
        /// Cleared by the Run button at the start of each run.
        /// </summary>
        public bool IsRunning = false;                     
        public int statusRW = 0;
        public byte[,][] outResult;                        //array to store result 3 dimension
        public long[,,] outTimeCrcAlarmSDO;                     //array to store result 3 dimension of long
        /// <summary>
        /// Set by the field validation handlers below and checked before a CRC is computed or a run
        /// starts; every branch shown sets its flag to true, except the empty branch of
        /// tbDataWait1_Validated.
        /// </summary>
        public bool b_dataReadSize = true, b_dataWriteBytes = true, b_dataDelay = true, b_dataRegAddr = true, b_OutCRC = true, b_DevAddr = true, b_DevAddrCRC = true, b_Loop = true, b_Rsense = true;// temp record cond
        public string lastSavedResultPath = "", preSet = "";                 //temp record file name
        /// <summary>
        /// Same value as the "0.5" default that tbRsense_Validating writes into an empty box.
        /// </summary>
        public double rSense = .5;

//Controls---------------------------------------
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Control fields created and laid out by InitializeComponent; the handlers below read and
        /// set them.
        /// </summary>
        private System.Windows.Forms.Label lblSoftTitle;
        private System.Windows.Forms.Label lblLorvolin;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.TextBox tbDevAddr1;
        private System.Windows.Forms.TextBox tbDataLoop;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox tbDataWrite1;
        private System.Windows.Forms.Label lblDataWrite1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton rbWrite1;
        private System.Windows.Forms.RadioButton rbRead1;
        private System.Windows.Forms.Label lblData;
        private System.Windows.Forms.TextBox tbReadSize1;
        private System.Windows.Forms.Label lblReadSize1;
        private System.Windows.Forms.Label lblWaitTime1;
        private System.Windows.Forms.TextBox tbDataWait1;
        private System.Windows.Forms.Label lblRegAddr;
        private System.Windows.Forms.TextBox tbRegAddr1;
        private System.Windows.Forms.Button btnDataCRC1;
        private System.Windows.Forms.TextBox tbDataCRC1;
        private System.Windows.Forms.Label lblDevAddr;
        private System.Windows.Forms.Label lblLoopTimes;
        private System.Windows.Forms.Label lblDataLog;
        private System.Windows.Forms.CheckBox cbDataLoop;
        private System.Windows.Forms.Button btnDataRun;
        private System.Windows.Forms.Button btnInitial1;
        private System.Windows.Forms.TabControl tc1;
        private System.Windows.Forms.CheckBox cbStandby1;
        private System.Windows.Forms.NumericUpDown nudCommand;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.RadioButton rb1MHz;
        private System.Windows.Forms.CheckBox cbShutdown1;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.TextBox tbCommand;
        private System.Windows.Forms.CheckBox cbFetoff1;
        private System.Windows.Forms.Button btnAdd;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.Windows.Forms.Button btnStop;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Button btnResult;
        private System.Windows.Forms.Button btnInsert;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.Button btnPaste;
        private System.Windows.Forms.Button btnCopy;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.Label label36;
        private System.Windows.Forms.Panel panel9;
        private System.Windows.Forms.Label label37;
        private System.Windows.Forms.Button btnSaveSetting;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.Button btnLoadSetting;
        private System.Windows.Forms.Button btnOpenRes;
        private System.Windows.Forms.TextBox tbRemark;
        private System.Windows.Forms.Label lblRemark;
        private System.Windows.Forms.Button btnSend;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.CheckBox cbMeasured;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.CheckBox cbLog;
        private System.Windows.Forms.Button btnClrLog;
        private System.Windows.Forms.Button btnListCmd;
        /// <summary>
        /// Public so that SetText and other classes can write to the log.
        /// </summary>
        public System.Windows.Forms.TextBox tbLog;
        public System.Windows.Forms.RadioButton rb400kHz;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox cbAN49511;
        private System.Windows.Forms.TextBox tbSetting;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btnInit00;
        private System.Windows.Forms.Button btnWDON;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.CheckBox cbCB10;
        private System.Windows.Forms.CheckBox cbCB9;
        private System.Windows.Forms.CheckBox cbCB8;
        private System.Windows.Forms.CheckBox cbCB7;
        private System.Windows.Forms.CheckBox cbCB6;
        private System.Windows.Forms.CheckBox cbCB5;
        private System.Windows.Forms.CheckBox cbCB4;
        private System.Windows.Forms.CheckBox cbCB3;
        private System.Windows.Forms.CheckBox cbCB2;
        private System.Windows.Forms.CheckBox cbCB1;
        private System.Windows.Forms.Button button5;
        private System.Windows.Forms.Button btnReset;
        private System.Windows.Forms.Button btnStandby;
        private System.Windows.Forms.Button btnReadResult;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox tbRsense;
        private System.Windows.Forms.ComboBox OvThreshold;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.ComboBox UvThreshold;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Button OVUV_SET;
        private System.Windows.Forms.Label lblHover;
        private System.Windows.Forms.Button btnSim;
        private System.Windows.Forms.CheckBox cbVoltageCell3;
        private System.Windows.Forms.CheckBox cbVoltageCell4;
        private System.Windows.Forms.CheckBox cbVoltageCell5;
        private System.Windows.Forms.CheckBox cbVoltageCell6;
        private System.Windows.Forms.CheckBox cbVoltageCell7;
        private System.Windows.Forms.CheckBox cbVoltageCell8;
        private System.Windows.Forms.Label lblVC16;
        private System.Windows.Forms.Label lblVC15;
        private System.Windows.Forms.Label lblVC1;
        private System.Windows.Forms.Label lblVC2;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.Label label38;
        private System.Windows.Forms.Label label39;
        private System.Windows.Forms.Label label40;
        private System.Windows.Forms.Label label41;
        private System.Windows.Forms.Label label42;
        private System.Windows.Forms.Label label43;
        private System.Windows.Forms.Label label44;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.CheckBox checkBox2;
        private System.Windows.Forms.CheckBox cbSTBACT;
        private System.Windows.Forms.Panel panel11;
        private System.Windows.Forms.Panel panel16;
        private System.Windows.Forms.Label lblOV;
        private System.Windows.Forms.Label lblUV;
        private System.Windows.Forms.TextBox tbttlDev;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.Button btnLoad;
        private System.Windows.Forms.Button btnRunComm;
        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.NumericUpDown nudDevAddr;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Panel panel12;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.NumericUpDown nudDevAddress1;
        private System.Windows.Forms.Button btnShutdown;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Button btnWDOFF;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.CheckBox cbCS;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Button btnCLDown;
        private System.Windows.Forms.Label lblCLR;
        private System.Windows.Forms.ListBox lbCLR;
        private System.Windows.Forms.Button btnCLUp;
        private System.Windows.Forms.Button btnCLRun;
        private System.Windows.Forms.Button btnCLLoad;
        private System.Windows.Forms.Button btnSTB;


        public Form1()
        {
            // Must run first, because every later step in the constructor uses the controls it
            // creates.
            InitializeComponent();
            //FTDI Initial--Start
            FtdiSpiBus.SPI_Declare();
            // SPI_Initial reports its result through the shared FtdiSpiBus.ftStatus rather than a
            // return value, so the check below reads that field.
            FtdiSpiBus.SPI_Initial(FtdiSpiBus.myFtdiDevice);
            if (FtdiSpiBus.ftStatus == FTDI.FT_STATUS.FT_OK)
            {
                tbLog.AppendText("FTDI Device Open OK!\n");
                tbLog.AppendText("\n");
            }
            else {
                tbLog.AppendText("FTDI Device Open Fail!\n");
                tbLog.AppendText("\n");
            }
            //FTDI Initial--End
            dataMaxNow = 0;
            tbToData(dataMaxNow);
            // This reset and the loop below clear every one of the COMMAND_SIZE slots in both
            // arrays after the tbToData call.
            copyTb.Reset();
            for (int i = 0; i < COMMAND_SIZE; i++)
            {
                AN49503Cmd[i].Reset();
                inputData[i].Reset();
            }

            //Background Worker declare Start
            backRun = new BackgroundWorker();
            // The handlers keep the backgroundWorker1_ names but are attached to backRun, which is
            // the worker the Run button starts.
            backRun.DoWork += new System.ComponentModel.DoWorkEventHandler(backgroundWorker1_DoWork);
            backRun.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(backgroundWorker1_ProgressChanged);
            backRun.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(backgroundWorker1_RunWorkerCompleted);
            // Both settings are required: BackgroundWorker throws InvalidOperationException from
            // ReportProgress or CancelAsync when they are off.
            backRun.WorkerReportsProgress = true;
            backRun.WorkerSupportsCancellation = true;
            //Background Worker declare End
            
            //set device number Start
            nudDevAddr.Maximum = HexTo1Byte(tbttlDev.Text);
            //set device number End
            
            //load file in current working directory
            string path = Directory.GetCurrentDirectory();
            // Only the top level of the working directory is searched.
            string[] filePaths = Directory.GetFiles(path, "*.scw");
            int items = filePaths.Length;
            listBox1.Items.Clear();
            string fileName;
            for (int i = 0; i < items; i++)
            {

                // Removes the directory and its separator, so for a path of length n the first n +
                // 1 characters go and only "name.scw" is left.
                fileName = filePaths[i].Remove(0, path.Length + 1);
                int len = fileName.Length;
                // Drops the last four characters, the ".scw" extension, so "a.scw" is listed as
                // "a".
                listBox1.Items.Add(fileName.Remove(len - 4, 4));

            }
            // Selects the first entry only when a file exists; SetSelected(0) on an empty list
            // would throw.
            if (items != 0)
            listBox1.SetSelected(0, true);
            listBox1.Focus();
        }

        /// <summary>
        /// KeyPress filter for hex entry: digits, a-f, A-F and backspace (character 8) pass;
        /// setting Handled on any other key keeps it out of the box.
        /// </summary>
        private void limit_KeyPressHex(KeyPressEventArgs e)
        {
            if ('0' <= e.KeyChar && e.KeyChar <= '9') { }
            else if ('a' <= e.KeyChar && e.KeyChar <= 'f') { }
            else if ('A' <= e.KeyChar && e.KeyChar <= 'F') { }
            else if ((int)e.KeyChar == 8) { }
            else e.Handled = true;
        }
        /// <summary>
        /// Lets only decimal digits and backspace through; limit_KeyPress below applies the same
        /// test.
        /// </summary>
        private void limit_KeyPress128(KeyPressEventArgs e)
        {
            if ('0' <= e.KeyChar && e.KeyChar <= '9') { }
            else if ((int)e.KeyChar == 8) { }
            else e.Handled = true;
        }
        private void limit_KeyPress(KeyPressEventArgs e)
        {
            if ('0' <= e.KeyChar && e.KeyChar <= '9') { }
            else if ((int)e.KeyChar == 8) { }
            else e.Handled = true;
        }
        /// <summary>
        /// Like limit_KeyPress but also lets '.' through, for decimal values; a second dot is not
        /// blocked.
        /// </summary>
        private void limit_KeyPressP(KeyPressEventArgs e)
        {
            if ('0' <= e.KeyChar && e.KeyChar <= '9') { }
            else if ((int)e.KeyChar == 8) { }
            else if (e.KeyChar == '.') { }
            else e.Handled = true;
        }
        /// <summary>
        /// Parses hex text two characters per byte and pads an odd length with a leading '0', so
        /// "ABC" gives {0x0A, 0xBC}.
        /// </summary>
        public static byte[] HexToBytes(string hexString) 
        {
            if ((hexString.Length & 1) == 1)
            {
                hexString = '0' + hexString;
            }
            byte[] array = new byte[hexString.Length / 2];
            for (int i = 0; i < hexString.Length / 2; i ++ )
            {
                int num = hexString[i * 2];
                int num2 = hexString[i * 2 + 1];
                // Digits 0x30-0x39 have bit 0x40 clear and keep their low nibble; letters have it
                // set and add 9, so 'F' (0x46) gives 6 + 9 = 15 and 'a' (0x61) gives 1 + 9 = 10.
                // Other characters also give a nibble, with no error raised.
                num = (num & 0xf) + (num & 0x40) / 64 * 9;
                num2 = (num2 & 0xf) + (num2 & 0x40) / 64 * 9;
                array[ i ] = (byte)((num << 4) | num2);
            }
            return array;
        }
        /// <summary>
        /// Same conversion as HexToBytes, but only the first two characters are used: "7" becomes
        /// "07" = 7, "1F" = 31, and "123" is padded to "0123" and yields 0x01. The text needs at
        /// least one character.
        /// </summary>
        public static byte HexTo1Byte( string hexString)// Convert string to byte
        {
            if ((hexString.Length & 1) == 1)
            {
                hexString = '0' + hexString;  
            }
            byte bread;
            int num = hexString[0];
            int num2 = hexString[1];
            num = (num & 0xf) + (num & 0x40) / 64 * 9;
            num2 = (num2 & 0xf) + (num2 & 0x40) / 64 * 9;
            bread = (byte)((num << 4) | num2);
            return bread;
        }

        //Limit TextBox type Start
        private void Numeric_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            limit_KeyPress(e);
        }
        private void Decimal_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            limit_KeyPressP(e);
        }
        /// <summary>
        /// Uses the decimal-only filter; Hex_KeyPress1 is the handler that lets the letters a-f
        /// through.
        /// </summary>
        private void Hex_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            limit_KeyPress128(e);
        }
        private void Hex_KeyPress1(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            limit_KeyPressHex(e);
        }
        //Limit TextBox type End

        private void Form1_Load(object sender, EventArgs e)
        {
            // Closes the device the constructor opened and stores the result in ftStatus; the
            // Initial button opens it again.
            FTDI_Close(FtdiSpiBus.myFtdiDevice);
        }

        /// <summary>
        /// Can be called from the worker thread: off the UI thread it calls itself again through
        /// Invoke, which blocks until the UI thread runs the else branch and appends the text.
        /// </summary>
        private void SetText(string text)
        {
            if (tbLog.InvokeRequired)
            {
                SetTextCallback d = new SetTextCallback(SetText);
                this.Invoke(d, new object[] { text });
            }
            else
            {
                tbLog.AppendText(text);
            }
        }

        public void FTDI_Close(FTDI ftDevice)
        {
            // Keeps the Close status in the shared ftStatus, which later checks read.
            FtdiSpiBus.ftStatus = ftDevice.Close();
        }

        /// <summary>
        /// Reopens the bus from scratch by closing, declaring and initialising in that order, then
        /// logs the line states if the open succeeded.
        /// </summary>
        private void btnInitial1_Click(object sender, EventArgs e)
        {
            FTDI_Close(FtdiSpiBus.myFtdiDevice);
            FtdiSpiBus.SPI_Declare();
            FtdiSpiBus.SPI_Initial(FtdiSpiBus.myFtdiDevice);
            if (FtdiSpiBus.ftStatus == FTDI.FT_STATUS.FT_OK)
            {
                tbLog.AppendText("FTDI Device Open OK!\n");
                tbLog.AppendText("\n");
                byte GPIOLowRead0 = 0;
                // Each bit of the low GPIO byte is one line, from bit 0 CLK up to bit 7 ALARM; for
                // example 0x21 logs CLK and NFAULT as HI and the other six as LO.
                FtdiSpiBus.readGPIOLowByte(FtdiSpiBus.myFtdiDevice, ref GPIOLowRead0);
                if ((GPIOLowRead0 & 1) != 1) { tbLog.AppendText("CLK = LO\n"); }
                else { tbLog.AppendText("CLK = HI\n"); }
                if ((GPIOLowRead0 & 2) != 2) { tbLog.AppendText("SDI = LO\n"); }
                else { tbLog.AppendText("SDI = HI\n"); }
                if ((GPIOLowRead0 & 4) != 4) { tbLog.AppendText("SDO = LO\n"); }
                else { tbLog.AppendText("SDO = HI\n"); }
                if ((GPIOLowRead0 & 8) != 8) { tbLog.AppendText("SEN = LO\n"); }
                else { tbLog.AppendText("SEN = HI\n"); }
                if ((GPIOLowRead0 & 16) != 16) { tbLog.AppendText("STB = LO\n"); }
                else { tbLog.AppendText("STB = HI\n"); }
                if ((GPIOLowRead0 & 32) != 32) { tbLog.AppendText("NFAULT = LO\n"); }
                else { tbLog.AppendText("NFAULT = HI\n"); }
                if ((GPIOLowRead0 & 64) != 64) { tbLog.AppendText("NBUSY = LO\n"); }
                else { tbLog.AppendText("NBUSY = HI\n"); }
                if ((GPIOLowRead0 & 128) != 128) { tbLog.AppendText("ALARM = LO\n"); }
                else { tbLog.AppendText("ALARM = HI\n"); }
                
            }
            else
            {
                tbLog.AppendText("FTDI Device Open Fail!\n");
                tbLog.AppendText("\n");
            }
        }


        /// <summary>
        /// Needs valid delay, register and device address flags in every case, plus the read size
        /// for a read or the write bytes for a write, before the CRC is computed.
        /// </summary>
        private void btnDataCRC1_Click(object sender, EventArgs e)
        {
            if (!(b_dataDelay && b_dataRegAddr && b_DevAddr && b_DevAddrCRC))
            {
                tbLog.AppendText("Please enter correct data. \n");
            }
            else if (rbRead1.Checked && !b_dataReadSize)
            {
                tbLog.AppendText("Please enter correct data. \n");
            }
            else if (rbWrite1.Checked && !b_dataWriteBytes)
            {
                tbLog.AppendText("Please enter correct data. \n");
            }
            else
            {
                // CRCClick receives the current box text by ref, and whatever it leaves in outP
                // replaces the box contents.
                string outP = tbDataCRC1.Text;
                // The device address is passed as the decimal text of nudDevAddress1.
                CRCClick(Convert.ToString(nudDevAddress1.Value), rbWrite1.Checked, tbRegAddr1.Text, tbDataWrite1.Text, tbReadSize1.Text, ref outP);
                tbDataCRC1.Text = outP;
            }
        }

        /// <summary>
        /// tbRemark also acts as a switch: the exact text "TESTM0DE" (with a zero) shows the
        /// command-list controls, "H1DE" hides them and clears cbCS, and any other text runs the
        /// command list.
        /// </summary>
        private void btnDataRun_Click(object sender, EventArgs e)
        {
            if (tbRemark.Text == "TESTM0DE")
            {
                lblCLR.Visible = true;
                lblCLR.Enabled = true;
                lbCLR.Visible = true;
                lbCLR.Enabled = true;
                btnCLRun.Visible = true;
                btnCLRun.Enabled = true;
                btnCLLoad.Visible = true;
                btnCLLoad.Enabled = true;
                btnCLUp.Visible = true;
                btnCLUp.Enabled = true;
                btnCLDown.Visible = true;
                btnCLDown.Enabled = true;
                cbCS.Visible = true;
                cbCS.Enabled = true;
            }
            else if(tbRemark.Text == "H1DE")
            {
                lblCLR.Visible = false;
                lblCLR.Enabled = false;
                lbCLR.Visible = false;
                lbCLR.Enabled = false;
                btnCLRun.Visible = false;
                btnCLRun.Enabled = false;
                btnCLLoad.Visible = false;
                btnCLLoad.Enabled = false;
                btnCLUp.Visible = false;
                btnCLUp.Enabled = false;
                btnCLDown.Visible = false;
                btnCLDown.Enabled = false;
                cbCS.Visible = false;
                cbCS.Enabled = false;
                cbCS.Checked = false;
            }
            else
            {
                IsRunning = false;
                tbCommand.Text = "";
                // Clears the log so that each run starts with an empty log.
                tbLog.Text = "";
                int error = 0;
                // The && stops the loop text from being parsed unless looping is on. The estimate
                // uses nudCommand.Maximum, not the number of commands in use, so 2 loops with a
                // maximum of 80 give 160 and turn the log off.
                if (cbDataLoop.Checked && (Convert.ToInt16(tbDataLoop.Text) * nudCommand.Maximum >= 100))
                {
                    cbLog.Checked = false;
                    tbLog.Text = "The data too many and may take a long time to display here, result log disabled. Please export to see result.\n";
                }
                // Checks the stored text of commands 0 to dataMaxNow and counts each problem
                // instead of stopping at the first, so the log lists every bad command, numbered
                // from 1.
                for (int i = 0; i <= dataMaxNow; i++)
                {
                    if (inputData[i].s_outCRC == "" || inputData[i].s_regAddr == "" || inputData[i].s_waitTime == "")
                    {
                        tbLog.AppendText("Please enter correct data for Command " + Convert.ToString(i + 1) + "\n"); error += 1;
                    }
                    if (inputData[i].b_write)
                    {
                        if(inputData[i].s_writeByte == "")
                        {
                            tbLog.AppendText("Please enter correct data for Command " + Convert.ToString(i + 1) + "\n"); error += 1;
                        }
                    }
                    else
                    {
                        // The || skips Convert when the size is empty; reads larger than 128 bytes
                        // are rejected.
                        if (inputData[i].s_readSize == "" || Convert.ToInt16(inputData[i].s_readSize) > 128)
                        {
                            tbLog.AppendText("Please enter correct data for Command " + Convert.ToString(i + 1) + "\n"); error += 1;
                        }
                    }
                }
                if (!b_DevAddr) error += 1;
                // Any error returns before the hardware or the worker is touched.
                if (error != 0) return;
                // nudCommand counts from 1, so Value - 1 is the slot of the command currently
                // shown.
                tbToData(Convert.ToInt16(nudCommand.Value) - 1);
                for (int i = 0; i <= dataMaxNow; i++)
                {
                    // Each run gets a fresh two-byte array; only the first two parsed bytes are
                    // kept.
                    AN49503Cmd[i].writeByte = new byte[2];
                    AN49503Cmd[i].waitTime = Convert.ToInt16(inputData[i].s_waitTime);
                    // Left-pads the stored text to four hex digits so HexToBytes yields at least
                    // two bytes: "A" becomes "000A", i.e. {0x00, 0x0A}. The padded text is written
                    // back into inputData, and text longer than four digits gives extra bytes that
                    // are dropped.
                    while (inputData[i].s_writeByte.Length < 4) { inputData[i].s_writeByte = '0' + inputData[i].s_writeByte; }
                    byte[] writeByteTemp = HexToBytes(inputData[i].s_writeByte);
                    AN49503Cmd[i].writeByte[0] = writeByteTemp[0];
                    AN49503Cmd[i].writeByte[1] = writeByteTemp[1];
                    AN49503Cmd[i].readSize = Convert.ToInt16(inputData[i].s_readSize);
                    AN49503Cmd[i].regAddr = HexTo1Byte(inputData[i].s_regAddr);
                    AN49503Cmd[i].write = inputData[i].b_write;
                    AN49503Cmd[i].outCRC = HexTo1Byte(inputData[i].s_outCRC);
                    AN49503Cmd[i].cStandby = inputData[i].b_Standby;
                    AN49503Cmd[i].cShutdown = inputData[i].b_Shutdown;
                    AN49503Cmd[i].cFetoff = inputData[i].b_Fetoff;
                    // The device address is parsed as decimal here, while tbDevAddr1 and tbttlDev
                    // are read as hex.
                    AN49503Cmd[i].deviceAddr = Convert.ToByte(inputData[i].s_deviceAddr);
                    dataGetting1(AN49503Cmd[i].deviceAddr, i);
                }
                btnListCmd_Click(sender, e);
                // Locks every editing and file button for the run and leaves Stop active.
                btnDataRun.Enabled = false;
                btnStop.Enabled = true;
                btnSaveSetting.Enabled = false;
                btnLoadSetting.Enabled = false;
                btnOpenRes.Enabled = false;
                btnResult.Enabled = false;
                btnAdd.Enabled = false;
                btnDelete.Enabled = false;
                btnClear.Enabled = false;
                btnCopy.Enabled = false;
                btnPaste.Enabled = false;
                btnSend.Enabled = false;
                btnInsert.Enabled = false;
                // Passes the loop count as the worker argument, or 1 when looping is off; Run is
                // disabled above, so the worker is not started again while it is busy.
                backRun.RunWorkerAsync(cbDataLoop.Checked ? Convert.ToInt32(tbDataLoop.Text) : 1);
            }
        }

        /// <summary>
        /// CheckedChanged also fires when a button is unchecked, so only the button that has just
        /// been checked does anything.
        /// </summary>
        private void rbRead1_CheckedChanged(object sender, EventArgs e)
        {
            if (rbRead1.Checked)
            {
                lblReadSize1.ForeColor = System.Drawing.SystemColors.WindowText;
                tbReadSize1.ForeColor = System.Drawing.SystemColors.WindowText;
                tbReadSize1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
                tbReadSize1.BackColor = System.Drawing.SystemColors.Window;

                // Colours the write field Lavender and makes it read-only while a read is
                // selected.
                lblDataWrite1.ForeColor = Color.Lavender;
                tbDataWrite1.ReadOnly = true;
                tbDataWrite1.ForeColor = Color.Lavender;
                tbDataWrite1.BorderStyle = System.Windows.Forms.BorderStyle.None;
                tbDataWrite1.BackColor = Color.Lavender;
                tbReadSize1.ReadOnly = false;
                // Re-runs the read-size rule so that an empty or too large size is reset to 1 at
                // once.
                tbReadSize1_Validated(sender, e);
                // Reads need a device address of at least 1; a 0 left over from a write is raised
                // to 1.
                nudDevAddress1.Minimum = 1;
                if (nudDevAddress1.Value == 0)
                {
                    nudDevAddress1.Value = 1;
                }
            }
        }

        private void rbWrite1_CheckedChanged(object sender, EventArgs e)
        {
            if (rbWrite1.Checked)
            {
                lblReadSize1.ForeColor = Color.Lavender;
                tbReadSize1.ReadOnly = true;
                tbDataWrite1.ReadOnly = false;
                tbReadSize1.ForeColor = Color.Lavender;
                tbReadSize1.BorderStyle = System.Windows.Forms.BorderStyle.None;
                tbReadSize1.BackColor = Color.Lavender;

                lblDataWrite1.ForeColor = System.Drawing.SystemColors.WindowText;
                tbDataWrite1.ForeColor = System.Drawing.SystemColors.WindowText;
                tbDataWrite1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
                tbDataWrite1.BackColor = System.Drawing.SystemColors.Window;
                tbDataWrite1_Validated(sender, e);
                // Writes allow address 0, which reads do not.
                nudDevAddress1.Minimum = 0;
            }
        }

        /// <summary>
        /// Each Validating/Validated pair applies the same rule; e.Cancel is never set, so
        /// Validated always follows. An empty register becomes "01".
        /// </summary>
        private void tbRegAddr1_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (tbRegAddr1.Text == "")
            {
                tbRegAddr1.Text = "01"; b_dataRegAddr = true;
            }
            else { tbRegAddr1.BackColor = System.Drawing.SystemColors.Window; b_dataRegAddr = true; }
        }
        private void tbRegAddr1_Validated(object sender, EventArgs e)
        {
            if (tbRegAddr1.Text == "")
            {
                tbRegAddr1.Text = "01"; b_dataRegAddr = true;
            }
            else { tbRegAddr1.BackColor = System.Drawing.SystemColors.Window; b_dataRegAddr = true; } 
        }

        /// <summary>
        /// Empty write data becomes "0000", which the Run button later turns into two zero bytes.
        /// </summary>
        private void tbDataWrite1_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (tbDataWrite1.Text == "")
            {
                tbDataWrite1.Text = "0000"; b_dataWriteBytes = true;
            }
            else { tbDataWrite1.BackColor = System.Drawing.SystemColors.Window; b_dataWriteBytes = true; }
        }
        private void tbDataWrite1_Validated(object sender, EventArgs e)
        {
            if (tbDataWrite1.Text == "")
            {
                tbDataWrite1.Text = "0000"; b_dataWriteBytes = true;
            }
            else { tbDataWrite1.BackColor = System.Drawing.SystemColors.Window; b_dataWriteBytes = true; }
        }

        /// <summary>
        /// An empty size, or one over 128, is reset to "1" with a message: "200" becomes "1", while
        /// "128" stays.
        /// </summary>
        private void tbReadSize1_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (tbReadSize1.Text == "" || Convert.ToInt32(tbReadSize1.Text) > 128)
            {
                tbLog.AppendText("Enter value for Read Size or Correct Size!\n"); tbReadSize1.Text = "1"; b_dataReadSize = true;
            }
            else { tbReadSize1.BackColor = System.Drawing.SystemColors.Window; b_dataReadSize = true; }
        }
        private void tbReadSize1_Validated(object sender, EventArgs e)
        {
            if (tbReadSize1.Text == "" || Convert.ToInt32(tbReadSize1.Text) > 128)
            {
                tbLog.AppendText("Enter value for Read Size or Correct Size!\n"); tbReadSize1.Text = "1"; b_dataReadSize = true;
            }
            else { tbReadSize1.BackColor = System.Drawing.SystemColors.Window; b_dataReadSize = true; }
        }

        /// <summary>
        /// An empty wait time becomes "1"; when the box has text, this handler also sets
        /// b_dataReadSize.
        /// </summary>
        private void tbDataWait1_Validating(object sender, CancelEventArgs e)
        {
            if (tbDataWait1.Text == "")
            {
                tbLog.AppendText("Enter value for Reg Address!\n"); tbDataWait1.Text = "1"; b_dataDelay = true;
            }
            else { tbDataWait1.BackColor = System.Drawing.SystemColors.Window; b_dataReadSize = true; b_dataDelay = true; }
        }
        /// <summary>
        /// Sets b_dataDelay to false when the box is empty, unlike the Validating handler; in the
        /// usual order Validating has already written "1", so this handler sees text and sets the
        /// flag to true.
        /// </summary>
        private void tbDataWait1_Validated(object sender, EventArgs e)
        {
            if (tbDataWait1.Text == "")
            {
                tbLog.AppendText("Enter value for Reg Address!\n"); tbDataWait1.Text = "1"; b_dataDelay = false;
            }
            else { tbDataWait1.BackColor = System.Drawing.SystemColors.Window; b_dataDelay = true; }
        }

        /// <summary>
        /// An empty CRC becomes "00".
        /// </summary>
        private void tbDataCRC1_Validating(object sender, CancelEventArgs e)
        {
            if (tbDataCRC1.Text == "")
            {
                tbDataCRC1.Text = "00"; b_OutCRC = true;
            }
            else { tbDataCRC1.BackColor = System.Drawing.SystemColors.Window; b_OutCRC = true;}
        }
        private void tbDataCRC1_Validated(object sender, EventArgs e)
        {
            if (tbDataCRC1.Text == "")
            {
                tbDataCRC1.Text = "00"; b_OutCRC = true;
            }
            else { tbDataCRC1.BackColor = System.Drawing.SystemColors.Window; b_OutCRC = true; }
        }

        /// <summary>
        /// Both values are read as hex through HexTo1Byte, so with a total of "A" (10) the address
        /// "B" (11) is reset to "1" with a message.
        /// </summary>
        private void tbDevAddr1_Validating(object sender, CancelEventArgs e)
        {
            if (tbDevAddr1.Text == "")
            {
                tbDevAddr1.Text = "1"; b_DevAddr = true;
            }
            else
            {
                tbDevAddr1.BackColor = System.Drawing.SystemColors.Window;
                if (HexTo1Byte(tbDevAddr1.Text) > HexTo1Byte(tbttlDev.Text))
                {
                    tbDevAddr1.Text = "1"; tbLog.AppendText("Device Address must not exceed total devices!\n");
                }
                b_DevAddr = true;
            }
        }
        /// <summary>
        /// Calls tbToData for the shown command before the stored addresses are checked, then sets
        /// the Maximum of both address pickers from the hex total; an empty total or "0" becomes 1.
        /// </summary>
        private void tbttlDev_Validating(object sender, CancelEventArgs e)
        {
            tbToData(Convert.ToInt16(nudCommand.Value) - 1);
            if (tbttlDev.Text == "" || tbttlDev.Text == "0")
            {
                tbttlDev.Text = "1";
                nudDevAddr.Maximum = 1;
                nudDevAddress1.Maximum = 1;
            }
            else
            {
                nudDevAddr.Maximum = HexTo1Byte(tbttlDev.Text);
                nudDevAddress1.Maximum = HexTo1Byte(tbttlDev.Text);
                // Scans each slot below nudCommand.Maximum; when a stored address (read as
                // decimal) exceeds the total, the total is raised to it and written back in hex.
                // The total is read again on each pass, so it ends at the largest address: a total
                // of 2 with addresses 5 and 12 ends as "C".
                for (int i = 0; i < nudCommand.Maximum; i++)
                {
                    if (Convert.ToInt16(inputData[i].s_deviceAddr) > HexTo1Byte(tbttlDev.Text))
                    {
                        tbttlDev.Text = Convert.ToInt16(inputData[i].s_deviceAddr).ToString("X");
                        nudDevAddr.Maximum = Convert.ToInt16(inputData[i].s_deviceAddr);
                        nudDevAddress1.Maximum = Convert.ToInt16(inputData[i].s_deviceAddr);
                        tbLog.AppendText("Device Address must not less than devices command!\n");
                    }
                }
            }
        }
        private void tbDevAddr1_Validated(object sender, EventArgs e)
        {
            if (tbDevAddr1.Text == "")
            {
                tbDevAddr1.Text = "1"; b_DevAddr = true;
            }
            else
            {
                tbDevAddr1.BackColor = System.Drawing.SystemColors.Window;
                if (HexTo1Byte(tbDevAddr1.Text) > HexTo1Byte(tbttlDev.Text))
                {
                    tbDevAddr1.Text = "1"; tbLog.AppendText("Device Address must not exceed total devices!\n");
                }
                b_DevAddr = true;
            }
        }

        /// <summary>
        /// An empty count is filled only while looping is on; otherwise it can stay empty, which
        /// Run accepts because it parses the count only when looping.
        /// </summary>
        private void tbDataLoop_Validating(object sender, CancelEventArgs e)
        {
            if (tbDataLoop.Text == "" && cbDataLoop.Checked)
            {
                tbDataLoop.Text = "1"; b_Loop = true;
            }
            else { tbDataLoop.BackColor = System.Drawing.SystemColors.Window; b_Loop = true; }
        }
        private void tbDataLoop_Validated(object sender, EventArgs e)
        {
            if (tbDataLoop.Text == "" && cbDataLoop.Checked)
            {
                tbDataLoop.Text = "1"; b_Loop = true;
            }
            else { tbDataLoop.BackColor = System.Drawing.SystemColors.Window; b_Loop = true; }
        }
        /// <summary>
        /// Checks the count again when looping is switched, so ticking the box fills an empty count
        /// with "1".
        /// </summary>
        private void cbDataLoop_CheckedChanged(object sender, EventArgs e)
        {
            tbDataLoop_Validated(sender, e);
        }

        /// <summary>
        /// An empty Rsense becomes "0.5".
        /// </summary>
        private void tbRsense_Validating(object sender, CancelEventArgs e)
        {
            if (tbRsense.Text == "")
            {
                tbRsense.Text = "0.5"; b_Rsense = true;
            }
            else { tbRsense.BackColor = System.Drawing.SystemColors.Window; b_Rsense = true; }
        }


    }
}
