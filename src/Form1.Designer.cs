namespace BmsTester
{
    partial class Form1
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label34 = new System.Windows.Forms.Label();
            this.lblSoftTitle = new System.Windows.Forms.Label();
            this.lblLorvolin = new System.Windows.Forms.Label();
            this.panel8 = new System.Windows.Forms.Panel();
            this.label36 = new System.Windows.Forms.Label();
            this.panel9 = new System.Windows.Forms.Panel();
            this.label37 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.tc1 = new System.Windows.Forms.TabControl();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label17 = new System.Windows.Forms.Label();
            this.nudCommand = new System.Windows.Forms.NumericUpDown();
            this.lblData = new System.Windows.Forms.Label();
            this.lblRemark = new System.Windows.Forms.Label();
            this.tbRemark = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rbWrite1 = new System.Windows.Forms.RadioButton();
            this.rbRead1 = new System.Windows.Forms.RadioButton();
            this.lblDevAddr = new System.Windows.Forms.Label();
            this.nudDevAddress1 = new System.Windows.Forms.NumericUpDown();
            this.label8 = new System.Windows.Forms.Label();
            this.tbDevAddr1 = new System.Windows.Forms.TextBox();
            this.lblRegAddr = new System.Windows.Forms.Label();
            this.tbRegAddr1 = new System.Windows.Forms.TextBox();
            this.lblDataWrite1 = new System.Windows.Forms.Label();
            this.tbDataWrite1 = new System.Windows.Forms.TextBox();
            this.lblReadSize1 = new System.Windows.Forms.Label();
            this.tbReadSize1 = new System.Windows.Forms.TextBox();
            this.lblWaitTime1 = new System.Windows.Forms.Label();
            this.tbDataWait1 = new System.Windows.Forms.TextBox();
            this.btnDataCRC1 = new System.Windows.Forms.Button();
            this.tbDataCRC1 = new System.Windows.Forms.TextBox();
            this.cbStandby1 = new System.Windows.Forms.CheckBox();
            this.cbShutdown1 = new System.Windows.Forms.CheckBox();
            this.cbFetoff1 = new System.Windows.Forms.CheckBox();
            this.panel5 = new System.Windows.Forms.Panel();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnInsert = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnClear = new System.Windows.Forms.Button();
            this.btnCopy = new System.Windows.Forms.Button();
            this.btnPaste = new System.Windows.Forms.Button();
            this.panel6 = new System.Windows.Forms.Panel();
            this.btnSend = new System.Windows.Forms.Button();
            this.btnListCmd = new System.Windows.Forms.Button();
            this.btnDataRun = new System.Windows.Forms.Button();
            this.btnStop = new System.Windows.Forms.Button();
            this.cbDataLoop = new System.Windows.Forms.CheckBox();
            this.tbDataLoop = new System.Windows.Forms.TextBox();
            this.lblLoopTimes = new System.Windows.Forms.Label();
            this.cbLog = new System.Windows.Forms.CheckBox();
            this.cbMeasured = new System.Windows.Forms.CheckBox();
            this.btnResult = new System.Windows.Forms.Button();
            this.btnOpenRes = new System.Windows.Forms.Button();
            this.panel7 = new System.Windows.Forms.Panel();
            this.label35 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tbSetting = new System.Windows.Forms.TextBox();
            this.btnSaveSetting = new System.Windows.Forms.Button();
            this.btnLoadSetting = new System.Windows.Forms.Button();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.rb400kHz = new System.Windows.Forms.RadioButton();
            this.rb1MHz = new System.Windows.Forms.RadioButton();
            this.lblCLR = new System.Windows.Forms.Label();
            this.cbCS = new System.Windows.Forms.CheckBox();
            this.lbCLR = new System.Windows.Forms.ListBox();
            this.btnCLRun = new System.Windows.Forms.Button();
            this.btnCLLoad = new System.Windows.Forms.Button();
            this.btnCLUp = new System.Windows.Forms.Button();
            this.btnCLDown = new System.Windows.Forms.Button();
            this.label18 = new System.Windows.Forms.Label();
            this.tbCommand = new System.Windows.Forms.TextBox();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.btnInitial1 = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.tbttlDev = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.tbRsense = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.btnInit00 = new System.Windows.Forms.Button();
            this.btnWDON = new System.Windows.Forms.Button();
            this.btnWDOFF = new System.Windows.Forms.Button();
            this.btnReset = new System.Windows.Forms.Button();
            this.btnStandby = new System.Windows.Forms.Button();
            this.btnSTB = new System.Windows.Forms.Button();
            this.btnShutdown = new System.Windows.Forms.Button();
            this.btnReadResult = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.btnSim = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.cbCB1 = new System.Windows.Forms.CheckBox();
            this.cbCB2 = new System.Windows.Forms.CheckBox();
            this.cbCB3 = new System.Windows.Forms.CheckBox();
            this.cbCB4 = new System.Windows.Forms.CheckBox();
            this.cbCB5 = new System.Windows.Forms.CheckBox();
            this.cbCB6 = new System.Windows.Forms.CheckBox();
            this.cbCB7 = new System.Windows.Forms.CheckBox();
            this.cbCB8 = new System.Windows.Forms.CheckBox();
            this.cbCB9 = new System.Windows.Forms.CheckBox();
            this.cbCB10 = new System.Windows.Forms.CheckBox();
            this.label5 = new System.Windows.Forms.Label();
            this.nudDevAddr = new System.Windows.Forms.NumericUpDown();
            this.button4 = new System.Windows.Forms.Button();
            this.button5 = new System.Windows.Forms.Button();
            this.panel4 = new System.Windows.Forms.Panel();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.OvThreshold = new System.Windows.Forms.ComboBox();
            this.lblOV = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.UvThreshold = new System.Windows.Forms.ComboBox();
            this.lblUV = new System.Windows.Forms.Label();
            this.OVUV_SET = new System.Windows.Forms.Button();
            this.panel11 = new System.Windows.Forms.Panel();
            this.label27 = new System.Windows.Forms.Label();
            this.cbVoltageCell3 = new System.Windows.Forms.CheckBox();
            this.cbVoltageCell4 = new System.Windows.Forms.CheckBox();
            this.cbVoltageCell5 = new System.Windows.Forms.CheckBox();
            this.cbVoltageCell6 = new System.Windows.Forms.CheckBox();
            this.cbVoltageCell7 = new System.Windows.Forms.CheckBox();
            this.cbVoltageCell8 = new System.Windows.Forms.CheckBox();
            this.panel16 = new System.Windows.Forms.Panel();
            this.label28 = new System.Windows.Forms.Label();
            this.cbAN49511 = new System.Windows.Forms.CheckBox();
            this.cbSTBACT = new System.Windows.Forms.CheckBox();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.checkBox2 = new System.Windows.Forms.CheckBox();
            this.panel12 = new System.Windows.Forms.Panel();
            this.label31 = new System.Windows.Forms.Label();
            this.lblVC1 = new System.Windows.Forms.Label();
            this.lblVC2 = new System.Windows.Forms.Label();
            this.lblVC15 = new System.Windows.Forms.Label();
            this.lblVC16 = new System.Windows.Forms.Label();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.label1 = new System.Windows.Forms.Label();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.btnLoad = new System.Windows.Forms.Button();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.btnRunComm = new System.Windows.Forms.Button();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label38 = new System.Windows.Forms.Label();
            this.label39 = new System.Windows.Forms.Label();
            this.label40 = new System.Windows.Forms.Label();
            this.label41 = new System.Windows.Forms.Label();
            this.label42 = new System.Windows.Forms.Label();
            this.label43 = new System.Windows.Forms.Label();
            this.label44 = new System.Windows.Forms.Label();
            this.lblDataLog = new System.Windows.Forms.Label();
            this.btnClrLog = new System.Windows.Forms.Button();
            this.tbLog = new System.Windows.Forms.TextBox();
            this.label32 = new System.Windows.Forms.Label();
            this.lblHover = new System.Windows.Forms.Label();
            this.label33 = new System.Windows.Forms.Label();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.SuspendLayout();
            // label34
            this.label34.Location = new System.Drawing.Point(10, 8);
            this.label34.Size = new System.Drawing.Size(70, 20);
            this.label34.Text = "Ver 1.01";
            this.label34.Click += new System.EventHandler(this.label34_Click);
            // lblSoftTitle
            this.lblSoftTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.lblSoftTitle.Location = new System.Drawing.Point(85, 8);
            this.lblSoftTitle.Size = new System.Drawing.Size(330, 24);
            this.lblSoftTitle.Text = "AN49502A Evaluation Software";
            // lblLorvolin
            this.lblLorvolin.Location = new System.Drawing.Point(420, 10);
            this.lblLorvolin.Size = new System.Drawing.Size(200, 20);
            this.lblLorvolin.Text = "Battery monitor IC";
            // panel8
            this.panel8.Controls.Add(this.label36);
            this.panel8.Location = new System.Drawing.Point(780, 6);
            this.panel8.Size = new System.Drawing.Size(150, 28);
            // label36
            this.label36.Location = new System.Drawing.Point(4, 6);
            this.label36.Size = new System.Drawing.Size(140, 18);
            this.label36.Text = "FTDI FT2232H";
            // panel9
            this.panel9.Controls.Add(this.label37);
            this.panel9.Location = new System.Drawing.Point(940, 6);
            this.panel9.Size = new System.Drawing.Size(150, 28);
            // label37
            this.label37.Location = new System.Drawing.Point(4, 6);
            this.label37.Size = new System.Drawing.Size(140, 18);
            this.label37.Text = "AN49502A";
            // pictureBox1
            this.pictureBox1.Location = new System.Drawing.Point(1100, 4);
            this.pictureBox1.Size = new System.Drawing.Size(160, 32);
            // tc1
            this.tc1.Controls.Add(this.tabPage3);
            this.tc1.Location = new System.Drawing.Point(10, 40);
            this.tc1.Size = new System.Drawing.Size(760, 650);
            // tabPage3
            this.tabPage3.Controls.Add(this.panel1);
            this.tabPage3.Controls.Add(this.panel5);
            this.tabPage3.Controls.Add(this.panel6);
            this.tabPage3.Controls.Add(this.panel7);
            this.tabPage3.Controls.Add(this.groupBox4);
            this.tabPage3.Controls.Add(this.lblCLR);
            this.tabPage3.Controls.Add(this.cbCS);
            this.tabPage3.Controls.Add(this.lbCLR);
            this.tabPage3.Controls.Add(this.btnCLRun);
            this.tabPage3.Controls.Add(this.btnCLLoad);
            this.tabPage3.Controls.Add(this.btnCLUp);
            this.tabPage3.Controls.Add(this.btnCLDown);
            this.tabPage3.Controls.Add(this.label18);
            this.tabPage3.Controls.Add(this.tbCommand);
            this.tabPage3.Text = "Command Sequence";
            // panel1
            this.panel1.Controls.Add(this.label17);
            this.panel1.Controls.Add(this.nudCommand);
            this.panel1.Controls.Add(this.lblData);
            this.panel1.Controls.Add(this.lblRemark);
            this.panel1.Controls.Add(this.tbRemark);
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Controls.Add(this.lblDevAddr);
            this.panel1.Controls.Add(this.nudDevAddress1);
            this.panel1.Controls.Add(this.label8);
            this.panel1.Controls.Add(this.tbDevAddr1);
            this.panel1.Controls.Add(this.lblRegAddr);
            this.panel1.Controls.Add(this.tbRegAddr1);
            this.panel1.Controls.Add(this.lblDataWrite1);
            this.panel1.Controls.Add(this.tbDataWrite1);
            this.panel1.Controls.Add(this.lblReadSize1);
            this.panel1.Controls.Add(this.tbReadSize1);
            this.panel1.Controls.Add(this.lblWaitTime1);
            this.panel1.Controls.Add(this.tbDataWait1);
            this.panel1.Controls.Add(this.btnDataCRC1);
            this.panel1.Controls.Add(this.tbDataCRC1);
            this.panel1.Controls.Add(this.cbStandby1);
            this.panel1.Controls.Add(this.cbShutdown1);
            this.panel1.Controls.Add(this.cbFetoff1);
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Location = new System.Drawing.Point(6, 6);
            this.panel1.Size = new System.Drawing.Size(370, 330);
            // label17
            this.label17.Location = new System.Drawing.Point(10, 12);
            this.label17.Size = new System.Drawing.Size(100, 20);
            this.label17.Text = "Command No.";
            // nudCommand
            this.nudCommand.Minimum = 1;
            this.nudCommand.Maximum = 1;
            this.nudCommand.Value = 1;
            this.nudCommand.Location = new System.Drawing.Point(115, 10);
            this.nudCommand.Size = new System.Drawing.Size(60, 20);
            this.nudCommand.ValueChanged += new System.EventHandler(this.nudCommand_ValueChanged);
            // lblData
            this.lblData.Location = new System.Drawing.Point(185, 12);
            this.lblData.Size = new System.Drawing.Size(175, 20);
            this.lblData.Text = "Register, data, CRC in hex";
            // lblRemark
            this.lblRemark.Location = new System.Drawing.Point(10, 40);
            this.lblRemark.Size = new System.Drawing.Size(100, 20);
            this.lblRemark.Text = "Remark";
            // tbRemark
            this.tbRemark.Location = new System.Drawing.Point(115, 38);
            this.tbRemark.Size = new System.Drawing.Size(240, 20);
            // groupBox1
            this.groupBox1.Controls.Add(this.rbWrite1);
            this.groupBox1.Controls.Add(this.rbRead1);
            this.groupBox1.Location = new System.Drawing.Point(10, 62);
            this.groupBox1.Size = new System.Drawing.Size(345, 46);
            this.groupBox1.Text = "Mode";
            // rbWrite1
            this.rbWrite1.Checked = true;
            this.rbWrite1.Location = new System.Drawing.Point(10, 18);
            this.rbWrite1.Size = new System.Drawing.Size(80, 20);
            this.rbWrite1.Text = "Write";
            this.rbWrite1.CheckedChanged += new System.EventHandler(this.rbWrite1_CheckedChanged);
            // rbRead1
            this.rbRead1.Location = new System.Drawing.Point(100, 18);
            this.rbRead1.Size = new System.Drawing.Size(80, 20);
            this.rbRead1.Text = "Read";
            this.rbRead1.CheckedChanged += new System.EventHandler(this.rbRead1_CheckedChanged);
            // lblDevAddr
            this.lblDevAddr.Location = new System.Drawing.Point(10, 116);
            this.lblDevAddr.Size = new System.Drawing.Size(100, 20);
            this.lblDevAddr.Text = "Device";
            // nudDevAddress1
            this.nudDevAddress1.Maximum = 1;
            this.nudDevAddress1.Value = 1;
            this.nudDevAddress1.Location = new System.Drawing.Point(115, 114);
            this.nudDevAddress1.Size = new System.Drawing.Size(60, 20);
            // label8
            this.label8.Location = new System.Drawing.Point(190, 116);
            this.label8.Size = new System.Drawing.Size(90, 20);
            this.label8.Text = "Device (hex)";
            // tbDevAddr1
            this.tbDevAddr1.MaxLength = 1;
            this.tbDevAddr1.Location = new System.Drawing.Point(285, 114);
            this.tbDevAddr1.Size = new System.Drawing.Size(40, 20);
            this.tbDevAddr1.Text = "1";
            this.tbDevAddr1.Validating += new System.ComponentModel.CancelEventHandler(this.tbDevAddr1_Validating);
            this.tbDevAddr1.Validated += new System.EventHandler(this.tbDevAddr1_Validated);
            this.tbDevAddr1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Hex_KeyPress1);
            this.tbDevAddr1.MouseHover += new System.EventHandler(this.btn_MouseHover);
            this.tbDevAddr1.MouseLeave += new System.EventHandler(this.btn_MouseLeave);
            // lblRegAddr
            this.lblRegAddr.Location = new System.Drawing.Point(10, 142);
            this.lblRegAddr.Size = new System.Drawing.Size(100, 20);
            this.lblRegAddr.Text = "Register";
            // tbRegAddr1
            this.tbRegAddr1.MaxLength = 2;
            this.tbRegAddr1.Location = new System.Drawing.Point(115, 140);
            this.tbRegAddr1.Size = new System.Drawing.Size(60, 20);
            this.tbRegAddr1.Text = "01";
            this.tbRegAddr1.Validating += new System.ComponentModel.CancelEventHandler(this.tbRegAddr1_Validating);
            this.tbRegAddr1.Validated += new System.EventHandler(this.tbRegAddr1_Validated);
            this.tbRegAddr1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Hex_KeyPress1);
            // lblDataWrite1
            this.lblDataWrite1.Location = new System.Drawing.Point(10, 168);
            this.lblDataWrite1.Size = new System.Drawing.Size(100, 20);
            this.lblDataWrite1.Text = "Write data";
            // tbDataWrite1
            this.tbDataWrite1.MaxLength = 4;
            this.tbDataWrite1.Location = new System.Drawing.Point(115, 166);
            this.tbDataWrite1.Size = new System.Drawing.Size(60, 20);
            this.tbDataWrite1.Text = "0000";
            this.tbDataWrite1.Validating += new System.ComponentModel.CancelEventHandler(this.tbDataWrite1_Validating);
            this.tbDataWrite1.Validated += new System.EventHandler(this.tbDataWrite1_Validated);
            this.tbDataWrite1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Hex_KeyPress1);
            // lblReadSize1
            this.lblReadSize1.ForeColor = System.Drawing.Color.Lavender;
            this.lblReadSize1.Location = new System.Drawing.Point(10, 194);
            this.lblReadSize1.Size = new System.Drawing.Size(100, 20);
            this.lblReadSize1.Text = "Read size";
            // tbReadSize1
            this.tbReadSize1.MaxLength = 3;
            this.tbReadSize1.BackColor = System.Drawing.Color.Lavender;
            this.tbReadSize1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbReadSize1.ForeColor = System.Drawing.Color.Lavender;
            this.tbReadSize1.ReadOnly = true;
            this.tbReadSize1.Location = new System.Drawing.Point(115, 192);
            this.tbReadSize1.Size = new System.Drawing.Size(60, 20);
            this.tbReadSize1.Text = "1";
            this.tbReadSize1.Validating += new System.ComponentModel.CancelEventHandler(this.tbReadSize1_Validating);
            this.tbReadSize1.Validated += new System.EventHandler(this.tbReadSize1_Validated);
            this.tbReadSize1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Numeric_KeyPress);
            // lblWaitTime1
            this.lblWaitTime1.Location = new System.Drawing.Point(10, 220);
            this.lblWaitTime1.Size = new System.Drawing.Size(100, 20);
            this.lblWaitTime1.Text = "Wait (x10 ms)";
            // tbDataWait1
            this.tbDataWait1.Location = new System.Drawing.Point(115, 218);
            this.tbDataWait1.Size = new System.Drawing.Size(60, 20);
            this.tbDataWait1.Text = "1";
            this.tbDataWait1.Validating += new System.ComponentModel.CancelEventHandler(this.tbDataWait1_Validating);
            this.tbDataWait1.Validated += new System.EventHandler(this.tbDataWait1_Validated);
            this.tbDataWait1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Numeric_KeyPress);
            // btnDataCRC1
            this.btnDataCRC1.Location = new System.Drawing.Point(10, 244);
            this.btnDataCRC1.Size = new System.Drawing.Size(100, 23);
            this.btnDataCRC1.Text = "CRC";
            this.btnDataCRC1.Click += new System.EventHandler(this.btnDataCRC1_Click);
            this.btnDataCRC1.MouseHover += new System.EventHandler(this.btn_MouseHover);
            this.btnDataCRC1.MouseLeave += new System.EventHandler(this.btn_MouseLeave);
            // tbDataCRC1
            this.tbDataCRC1.MaxLength = 2;
            this.tbDataCRC1.Location = new System.Drawing.Point(115, 246);
            this.tbDataCRC1.Size = new System.Drawing.Size(60, 20);
            this.tbDataCRC1.Text = "00";
            this.tbDataCRC1.Validating += new System.ComponentModel.CancelEventHandler(this.tbDataCRC1_Validating);
            this.tbDataCRC1.Validated += new System.EventHandler(this.tbDataCRC1_Validated);
            this.tbDataCRC1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Hex_KeyPress1);
            // cbStandby1
            this.cbStandby1.Location = new System.Drawing.Point(10, 280);
            this.cbStandby1.Size = new System.Drawing.Size(90, 20);
            this.cbStandby1.Text = "Standby";
            // cbShutdown1
            this.cbShutdown1.Location = new System.Drawing.Point(105, 280);
            this.cbShutdown1.Size = new System.Drawing.Size(90, 20);
            this.cbShutdown1.Text = "Shutdown";
            this.cbShutdown1.CheckedChanged += new System.EventHandler(this.cbShutdown1_CheckedChanged);
            // cbFetoff1
            this.cbFetoff1.Location = new System.Drawing.Point(200, 280);
            this.cbFetoff1.Size = new System.Drawing.Size(90, 20);
            this.cbFetoff1.Text = "FET off";
            this.cbFetoff1.CheckedChanged += new System.EventHandler(this.cbFetoff1_CheckedChanged);
            // panel5
            this.panel5.Controls.Add(this.btnAdd);
            this.panel5.Controls.Add(this.btnInsert);
            this.panel5.Controls.Add(this.btnDelete);
            this.panel5.Controls.Add(this.btnClear);
            this.panel5.Controls.Add(this.btnCopy);
            this.panel5.Controls.Add(this.btnPaste);
            this.panel5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel5.Location = new System.Drawing.Point(6, 342);
            this.panel5.Size = new System.Drawing.Size(370, 40);
            // btnAdd
            this.btnAdd.Location = new System.Drawing.Point(5, 8);
            this.btnAdd.Size = new System.Drawing.Size(55, 23);
            this.btnAdd.Text = "Add";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            this.btnAdd.MouseHover += new System.EventHandler(this.btn_MouseHover);
            this.btnAdd.MouseLeave += new System.EventHandler(this.btn_MouseLeave);
            // btnInsert
            this.btnInsert.Location = new System.Drawing.Point(64, 8);
            this.btnInsert.Size = new System.Drawing.Size(55, 23);
            this.btnInsert.Text = "Insert";
            this.btnInsert.Click += new System.EventHandler(this.btnInsert_Click);
            this.btnInsert.MouseHover += new System.EventHandler(this.btn_MouseHover);
            this.btnInsert.MouseLeave += new System.EventHandler(this.btn_MouseLeave);
            // btnDelete
            this.btnDelete.Enabled = false;
            this.btnDelete.Location = new System.Drawing.Point(123, 8);
            this.btnDelete.Size = new System.Drawing.Size(55, 23);
            this.btnDelete.Text = "Delete";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            this.btnDelete.MouseHover += new System.EventHandler(this.btn_MouseHover);
            this.btnDelete.MouseLeave += new System.EventHandler(this.btn_MouseLeave);
            // btnClear
            this.btnClear.Location = new System.Drawing.Point(182, 8);
            this.btnClear.Size = new System.Drawing.Size(55, 23);
            this.btnClear.Text = "Clear";
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            this.btnClear.MouseHover += new System.EventHandler(this.btn_MouseHover);
            this.btnClear.MouseLeave += new System.EventHandler(this.btn_MouseLeave);
            // btnCopy
            this.btnCopy.Location = new System.Drawing.Point(241, 8);
            this.btnCopy.Size = new System.Drawing.Size(55, 23);
            this.btnCopy.Text = "Copy";
            this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
            this.btnCopy.MouseHover += new System.EventHandler(this.btn_MouseHover);
            this.btnCopy.MouseLeave += new System.EventHandler(this.btn_MouseLeave);
            // btnPaste
            this.btnPaste.Location = new System.Drawing.Point(300, 8);
            this.btnPaste.Size = new System.Drawing.Size(55, 23);
            this.btnPaste.Text = "Paste";
            this.btnPaste.Click += new System.EventHandler(this.btnPaste_Click);
            this.btnPaste.MouseHover += new System.EventHandler(this.btn_MouseHover);
            this.btnPaste.MouseLeave += new System.EventHandler(this.btn_MouseLeave);
            // panel6
            this.panel6.Controls.Add(this.btnSend);
            this.panel6.Controls.Add(this.btnListCmd);
            this.panel6.Controls.Add(this.btnDataRun);
            this.panel6.Controls.Add(this.btnStop);
            this.panel6.Controls.Add(this.cbDataLoop);
            this.panel6.Controls.Add(this.tbDataLoop);
            this.panel6.Controls.Add(this.lblLoopTimes);
            this.panel6.Controls.Add(this.cbLog);
            this.panel6.Controls.Add(this.cbMeasured);
            this.panel6.Controls.Add(this.btnResult);
            this.panel6.Controls.Add(this.btnOpenRes);
            this.panel6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel6.Location = new System.Drawing.Point(382, 6);
            this.panel6.Size = new System.Drawing.Size(364, 100);
            // btnSend
            this.btnSend.Location = new System.Drawing.Point(6, 8);
            this.btnSend.Size = new System.Drawing.Size(84, 23);
            this.btnSend.Text = "Send";
            this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
            this.btnSend.MouseHover += new System.EventHandler(this.btn_MouseHover);
            this.btnSend.MouseLeave += new System.EventHandler(this.btn_MouseLeave);
            // btnListCmd
            this.btnListCmd.Location = new System.Drawing.Point(95, 8);
            this.btnListCmd.Size = new System.Drawing.Size(84, 23);
            this.btnListCmd.Text = "List";
            this.btnListCmd.Click += new System.EventHandler(this.btnListCmd_Click);
            this.btnListCmd.MouseHover += new System.EventHandler(this.btn_MouseHover);
            this.btnListCmd.MouseLeave += new System.EventHandler(this.btn_MouseLeave);
            // btnDataRun
            this.btnDataRun.Location = new System.Drawing.Point(184, 8);
            this.btnDataRun.Size = new System.Drawing.Size(84, 23);
            this.btnDataRun.Text = "Run";
            this.btnDataRun.Click += new System.EventHandler(this.btnDataRun_Click);
            this.btnDataRun.MouseHover += new System.EventHandler(this.btn_MouseHover);
            this.btnDataRun.MouseLeave += new System.EventHandler(this.btn_MouseLeave);
            // btnStop
            this.btnStop.Enabled = false;
            this.btnStop.Location = new System.Drawing.Point(273, 8);
            this.btnStop.Size = new System.Drawing.Size(84, 23);
            this.btnStop.Text = "Stop";
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // cbDataLoop
            this.cbDataLoop.Location = new System.Drawing.Point(6, 40);
            this.cbDataLoop.Size = new System.Drawing.Size(60, 20);
            this.cbDataLoop.Text = "Loop";
            this.cbDataLoop.CheckedChanged += new System.EventHandler(this.cbDataLoop_CheckedChanged);
            // tbDataLoop
            this.tbDataLoop.Location = new System.Drawing.Point(70, 40);
            this.tbDataLoop.Size = new System.Drawing.Size(50, 20);
            this.tbDataLoop.Text = "1";
            this.tbDataLoop.Validating += new System.ComponentModel.CancelEventHandler(this.tbDataLoop_Validating);
            this.tbDataLoop.Validated += new System.EventHandler(this.tbDataLoop_Validated);
            this.tbDataLoop.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Numeric_KeyPress);
            // lblLoopTimes
            this.lblLoopTimes.Location = new System.Drawing.Point(125, 42);
            this.lblLoopTimes.Size = new System.Drawing.Size(50, 20);
            this.lblLoopTimes.Text = "times";
            // cbLog
            this.cbLog.Checked = true;
            this.cbLog.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbLog.Location = new System.Drawing.Point(184, 40);
            this.cbLog.Size = new System.Drawing.Size(84, 20);
            this.cbLog.Text = "Log";
            // cbMeasured
            this.cbMeasured.Location = new System.Drawing.Point(6, 70);
            this.cbMeasured.Size = new System.Drawing.Size(170, 20);
            this.cbMeasured.Text = "Measured data only";
            // btnResult
            this.btnResult.Location = new System.Drawing.Point(184, 68);
            this.btnResult.Size = new System.Drawing.Size(84, 23);
            this.btnResult.Text = "Export";
            this.btnResult.Click += new System.EventHandler(this.btnResult_Click);
            this.btnResult.MouseHover += new System.EventHandler(this.btn_MouseHover);
            this.btnResult.MouseLeave += new System.EventHandler(this.btn_MouseLeave);
            // btnOpenRes
            this.btnOpenRes.Location = new System.Drawing.Point(273, 68);
            this.btnOpenRes.Size = new System.Drawing.Size(84, 23);
            this.btnOpenRes.Text = "Open result";
            this.btnOpenRes.Click += new System.EventHandler(this.btnOpenRes_Click_1);
            this.btnOpenRes.MouseHover += new System.EventHandler(this.btn_MouseHover);
            this.btnOpenRes.MouseLeave += new System.EventHandler(this.btn_MouseLeave);
            // panel7
            this.panel7.Controls.Add(this.label35);
            this.panel7.Controls.Add(this.label2);
            this.panel7.Controls.Add(this.tbSetting);
            this.panel7.Controls.Add(this.btnSaveSetting);
            this.panel7.Controls.Add(this.btnLoadSetting);
            this.panel7.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel7.Location = new System.Drawing.Point(382, 112);
            this.panel7.Size = new System.Drawing.Size(364, 94);
            // label35
            this.label35.Location = new System.Drawing.Point(6, 6);
            this.label35.Size = new System.Drawing.Size(200, 18);
            this.label35.Text = "Setting file";
            // label2
            this.label2.Location = new System.Drawing.Point(6, 32);
            this.label2.Size = new System.Drawing.Size(60, 20);
            this.label2.Text = "Setting";
            // tbSetting
            this.tbSetting.Location = new System.Drawing.Point(70, 30);
            this.tbSetting.Size = new System.Drawing.Size(286, 20);
            // btnSaveSetting
            this.btnSaveSetting.Location = new System.Drawing.Point(70, 60);
            this.btnSaveSetting.Size = new System.Drawing.Size(100, 23);
            this.btnSaveSetting.Text = "Save setting";
            this.btnSaveSetting.Click += new System.EventHandler(this.btnSaveSetting_Click);
            this.btnSaveSetting.MouseHover += new System.EventHandler(this.btn_MouseHover);
            this.btnSaveSetting.MouseLeave += new System.EventHandler(this.btn_MouseLeave);
            // btnLoadSetting
            this.btnLoadSetting.Location = new System.Drawing.Point(180, 60);
            this.btnLoadSetting.Size = new System.Drawing.Size(100, 23);
            this.btnLoadSetting.Text = "Load setting";
            this.btnLoadSetting.Click += new System.EventHandler(this.btnLoadSetting_Click);
            this.btnLoadSetting.MouseHover += new System.EventHandler(this.btn_MouseHover);
            this.btnLoadSetting.MouseLeave += new System.EventHandler(this.btn_MouseLeave);
            // groupBox4
            this.groupBox4.Controls.Add(this.rb400kHz);
            this.groupBox4.Controls.Add(this.rb1MHz);
            this.groupBox4.Location = new System.Drawing.Point(382, 212);
            this.groupBox4.Size = new System.Drawing.Size(364, 48);
            this.groupBox4.Text = "SPI clock";
            // rb400kHz
            this.rb400kHz.Checked = true;
            this.rb400kHz.Location = new System.Drawing.Point(10, 18);
            this.rb400kHz.Size = new System.Drawing.Size(90, 20);
            this.rb400kHz.Text = "400 kHz";
            this.rb400kHz.CheckedChanged += new System.EventHandler(this.rb400kHz_CheckedChanged);
            // rb1MHz
            this.rb1MHz.Location = new System.Drawing.Point(110, 18);
            this.rb1MHz.Size = new System.Drawing.Size(90, 20);
            this.rb1MHz.Text = "1 MHz";
            this.rb1MHz.CheckedChanged += new System.EventHandler(this.rb1MHz_CheckedChanged);
            // lblCLR
            this.lblCLR.Enabled = false;
            this.lblCLR.Visible = false;
            this.lblCLR.Location = new System.Drawing.Point(382, 268);
            this.lblCLR.Size = new System.Drawing.Size(100, 20);
            this.lblCLR.Text = "Command list";
            // cbCS
            this.cbCS.Enabled = false;
            this.cbCS.Visible = false;
            this.cbCS.Location = new System.Drawing.Point(490, 266);
            this.cbCS.Size = new System.Drawing.Size(160, 20);
            this.cbCS.Text = "Build commands";
            // lbCLR
            this.lbCLR.Enabled = false;
            this.lbCLR.Visible = false;
            this.lbCLR.Location = new System.Drawing.Point(382, 292);
            this.lbCLR.Size = new System.Drawing.Size(270, 82);
            // btnCLRun
            this.btnCLRun.Enabled = false;
            this.btnCLRun.Visible = false;
            this.btnCLRun.Location = new System.Drawing.Point(660, 266);
            this.btnCLRun.Size = new System.Drawing.Size(84, 23);
            this.btnCLRun.Text = "Run";
            // btnCLLoad
            this.btnCLLoad.Enabled = false;
            this.btnCLLoad.Visible = false;
            this.btnCLLoad.Location = new System.Drawing.Point(660, 294);
            this.btnCLLoad.Size = new System.Drawing.Size(84, 23);
            this.btnCLLoad.Text = "Load";
            // btnCLUp
            this.btnCLUp.Enabled = false;
            this.btnCLUp.Visible = false;
            this.btnCLUp.Location = new System.Drawing.Point(660, 322);
            this.btnCLUp.Size = new System.Drawing.Size(84, 23);
            this.btnCLUp.Text = "Up";
            // btnCLDown
            this.btnCLDown.Enabled = false;
            this.btnCLDown.Visible = false;
            this.btnCLDown.Location = new System.Drawing.Point(660, 350);
            this.btnCLDown.Size = new System.Drawing.Size(84, 23);
            this.btnCLDown.Text = "Down";
            // label18
            this.label18.Location = new System.Drawing.Point(6, 390);
            this.label18.Size = new System.Drawing.Size(200, 18);
            this.label18.Text = "SPI commands";
            // tbCommand
            this.tbCommand.Multiline = true;
            this.tbCommand.ReadOnly = true;
            this.tbCommand.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbCommand.Location = new System.Drawing.Point(6, 410);
            this.tbCommand.Size = new System.Drawing.Size(740, 208);
            // tabControl1
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Location = new System.Drawing.Point(780, 40);
            this.tabControl1.Size = new System.Drawing.Size(480, 440);
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // tabPage1
            this.tabPage1.Controls.Add(this.btnInitial1);
            this.tabPage1.Controls.Add(this.label4);
            this.tabPage1.Controls.Add(this.tbttlDev);
            this.tabPage1.Controls.Add(this.label6);
            this.tabPage1.Controls.Add(this.tbRsense);
            this.tabPage1.Controls.Add(this.label7);
            this.tabPage1.Controls.Add(this.btnInit00);
            this.tabPage1.Controls.Add(this.btnWDON);
            this.tabPage1.Controls.Add(this.btnWDOFF);
            this.tabPage1.Controls.Add(this.btnReset);
            this.tabPage1.Controls.Add(this.btnStandby);
            this.tabPage1.Controls.Add(this.btnSTB);
            this.tabPage1.Controls.Add(this.btnShutdown);
            this.tabPage1.Controls.Add(this.btnReadResult);
            this.tabPage1.Controls.Add(this.button2);
            this.tabPage1.Controls.Add(this.button1);
            this.tabPage1.Controls.Add(this.btnSim);
            this.tabPage1.Controls.Add(this.panel2);
            this.tabPage1.Controls.Add(this.panel4);
            this.tabPage1.Controls.Add(this.panel11);
            this.tabPage1.Controls.Add(this.panel16);
            this.tabPage1.Controls.Add(this.panel12);
            this.tabPage1.Text = "Basic Functions";
            // btnInitial1
            this.btnInitial1.Location = new System.Drawing.Point(8, 8);
            this.btnInitial1.Size = new System.Drawing.Size(110, 23);
            this.btnInitial1.Text = "Initialize FTDI";
            this.btnInitial1.Click += new System.EventHandler(this.btnInitial1_Click);
            this.btnInitial1.MouseHover += new System.EventHandler(this.btn_MouseHover);
            this.btnInitial1.MouseLeave += new System.EventHandler(this.btn_MouseLeave);
            // label4
            this.label4.Location = new System.Drawing.Point(128, 12);
            this.label4.Size = new System.Drawing.Size(90, 20);
            this.label4.Text = "Total devices";
            // tbttlDev
            this.tbttlDev.MaxLength = 1;
            this.tbttlDev.Location = new System.Drawing.Point(220, 10);
            this.tbttlDev.Size = new System.Drawing.Size(30, 20);
            this.tbttlDev.Text = "1";
            this.tbttlDev.Validating += new System.ComponentModel.CancelEventHandler(this.tbttlDev_Validating);
            this.tbttlDev.TextChanged += new System.EventHandler(this.tbttlDev_TextChanged);
            this.tbttlDev.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Hex_KeyPress1);
            this.tbttlDev.MouseHover += new System.EventHandler(this.btn_MouseHover);
            this.tbttlDev.MouseLeave += new System.EventHandler(this.btn_MouseLeave);
            // label6
            this.label6.Location = new System.Drawing.Point(270, 12);
            this.label6.Size = new System.Drawing.Size(55, 20);
            this.label6.Text = "Rsense";
            // tbRsense
            this.tbRsense.Location = new System.Drawing.Point(330, 10);
            this.tbRsense.Size = new System.Drawing.Size(50, 20);
            this.tbRsense.Text = "0.5";
            this.tbRsense.Validating += new System.ComponentModel.CancelEventHandler(this.tbRsense_Validating);
            this.tbRsense.Validated += new System.EventHandler(this.tbRsense_Validated);
            this.tbRsense.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Decimal_KeyPress);
            // label7
            this.label7.Location = new System.Drawing.Point(385, 12);
            this.label7.Size = new System.Drawing.Size(40, 20);
            this.label7.Text = "ohm";
            // btnInit00
            this.btnInit00.Location = new System.Drawing.Point(8, 40);
            this.btnInit00.Size = new System.Drawing.Size(110, 23);
            this.btnInit00.Text = "Init address";
            this.btnInit00.Click += new System.EventHandler(this.btnInit00_Click);
            this.btnInit00.MouseHover += new System.EventHandler(this.btn_MouseHover);
            this.btnInit00.MouseLeave += new System.EventHandler(this.btn_MouseLeave);
            // btnWDON
            this.btnWDON.Location = new System.Drawing.Point(123, 40);
            this.btnWDON.Size = new System.Drawing.Size(110, 23);
            this.btnWDON.Text = "Watchdog ON";
            this.btnWDON.Click += new System.EventHandler(this.button1_Click_1);
            this.btnWDON.MouseHover += new System.EventHandler(this.btn_MouseHover);
            this.btnWDON.MouseLeave += new System.EventHandler(this.btn_MouseLeave);
            // btnWDOFF
            this.btnWDOFF.Location = new System.Drawing.Point(238, 40);
            this.btnWDOFF.Size = new System.Drawing.Size(110, 23);
            this.btnWDOFF.Text = "Watchdog OFF";
            this.btnWDOFF.Click += new System.EventHandler(this.button3_Click_1);
            this.btnWDOFF.MouseHover += new System.EventHandler(this.btn_MouseHover);
            this.btnWDOFF.MouseLeave += new System.EventHandler(this.btn_MouseLeave);
            // btnReset
            this.btnReset.Location = new System.Drawing.Point(353, 40);
            this.btnReset.Size = new System.Drawing.Size(110, 23);
            this.btnReset.Text = "Reset";
            this.btnReset.Click += new System.EventHandler(this.button8_Click);
            this.btnReset.MouseHover += new System.EventHandler(this.btn_MouseHover);
            this.btnReset.MouseLeave += new System.EventHandler(this.btn_MouseLeave);
            // btnStandby
            this.btnStandby.Location = new System.Drawing.Point(8, 68);
            this.btnStandby.Size = new System.Drawing.Size(110, 23);
            this.btnStandby.Text = "Standby";
            this.btnStandby.Click += new System.EventHandler(this.button9_Click);
            this.btnStandby.MouseHover += new System.EventHandler(this.btn_MouseHover);
            this.btnStandby.MouseLeave += new System.EventHandler(this.btn_MouseLeave);
            // btnSTB
            this.btnSTB.Location = new System.Drawing.Point(123, 68);
            this.btnSTB.Size = new System.Drawing.Size(110, 23);
            this.btnSTB.Text = "STB pin";
            this.btnSTB.Click += new System.EventHandler(this.btnSTB_Click);
            // btnShutdown
            this.btnShutdown.Location = new System.Drawing.Point(238, 68);
            this.btnShutdown.Size = new System.Drawing.Size(110, 23);
            this.btnShutdown.Text = "Shutdown";
            this.btnShutdown.Click += new System.EventHandler(this.btnShutdown_Click);
            this.btnShutdown.MouseHover += new System.EventHandler(this.btn_MouseHover);
            this.btnShutdown.MouseLeave += new System.EventHandler(this.btn_MouseLeave);
            // btnReadResult
            this.btnReadResult.Location = new System.Drawing.Point(353, 68);
            this.btnReadResult.Size = new System.Drawing.Size(110, 23);
            this.btnReadResult.Text = "Read result";
            this.btnReadResult.Click += new System.EventHandler(this.btnReadRes_Click);
            this.btnReadResult.MouseHover += new System.EventHandler(this.btn_MouseHover);
            this.btnReadResult.MouseLeave += new System.EventHandler(this.btn_MouseLeave);
            // button2
            this.button2.Location = new System.Drawing.Point(8, 96);
            this.button2.Size = new System.Drawing.Size(110, 23);
            this.button2.Text = "Read Status";
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // button1
            this.button1.Location = new System.Drawing.Point(123, 96);
            this.button1.Size = new System.Drawing.Size(110, 23);
            this.button1.Text = "Register Map";
            this.button1.Click += new System.EventHandler(this.button1_Click_2);
            // btnSim
            this.btnSim.Location = new System.Drawing.Point(238, 96);
            this.btnSim.Size = new System.Drawing.Size(110, 23);
            this.btnSim.Text = "Simulate";
            this.btnSim.Click += new System.EventHandler(this.btnSim_Click);
            // panel2
            this.panel2.Controls.Add(this.label3);
            this.panel2.Controls.Add(this.cbCB1);
            this.panel2.Controls.Add(this.cbCB2);
            this.panel2.Controls.Add(this.cbCB3);
            this.panel2.Controls.Add(this.cbCB4);
            this.panel2.Controls.Add(this.cbCB5);
            this.panel2.Controls.Add(this.cbCB6);
            this.panel2.Controls.Add(this.cbCB7);
            this.panel2.Controls.Add(this.cbCB8);
            this.panel2.Controls.Add(this.cbCB9);
            this.panel2.Controls.Add(this.cbCB10);
            this.panel2.Controls.Add(this.label5);
            this.panel2.Controls.Add(this.nudDevAddr);
            this.panel2.Controls.Add(this.button4);
            this.panel2.Controls.Add(this.button5);
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Location = new System.Drawing.Point(8, 128);
            this.panel2.Size = new System.Drawing.Size(456, 116);
            // label3
            this.label3.Location = new System.Drawing.Point(6, 4);
            this.label3.Size = new System.Drawing.Size(200, 18);
            this.label3.Text = "Cell balance";
            // cbCB1
            this.cbCB1.Location = new System.Drawing.Point(6, 26);
            this.cbCB1.Size = new System.Drawing.Size(80, 20);
            this.cbCB1.Text = "CB1";
            // cbCB2
            this.cbCB2.Location = new System.Drawing.Point(94, 26);
            this.cbCB2.Size = new System.Drawing.Size(80, 20);
            this.cbCB2.Text = "CB2";
            // cbCB3
            this.cbCB3.Location = new System.Drawing.Point(182, 26);
            this.cbCB3.Size = new System.Drawing.Size(80, 20);
            this.cbCB3.Text = "CB3";
            // cbCB4
            this.cbCB4.Location = new System.Drawing.Point(270, 26);
            this.cbCB4.Size = new System.Drawing.Size(80, 20);
            this.cbCB4.Text = "CB4";
            // cbCB5
            this.cbCB5.Location = new System.Drawing.Point(358, 26);
            this.cbCB5.Size = new System.Drawing.Size(80, 20);
            this.cbCB5.Text = "CB5";
            // cbCB6
            this.cbCB6.Location = new System.Drawing.Point(6, 50);
            this.cbCB6.Size = new System.Drawing.Size(80, 20);
            this.cbCB6.Text = "CB6";
            // cbCB7
            this.cbCB7.Location = new System.Drawing.Point(94, 50);
            this.cbCB7.Size = new System.Drawing.Size(80, 20);
            this.cbCB7.Text = "CB7";
            // cbCB8
            this.cbCB8.Location = new System.Drawing.Point(182, 50);
            this.cbCB8.Size = new System.Drawing.Size(80, 20);
            this.cbCB8.Text = "CB8";
            // cbCB9
            this.cbCB9.Location = new System.Drawing.Point(270, 50);
            this.cbCB9.Size = new System.Drawing.Size(80, 20);
            this.cbCB9.Text = "CB9";
            // cbCB10
            this.cbCB10.Location = new System.Drawing.Point(358, 50);
            this.cbCB10.Size = new System.Drawing.Size(80, 20);
            this.cbCB10.Text = "CB10";
            // label5
            this.label5.Location = new System.Drawing.Point(6, 84);
            this.label5.Size = new System.Drawing.Size(60, 20);
            this.label5.Text = "Device";
            // nudDevAddr
            this.nudDevAddr.Minimum = 1;
            this.nudDevAddr.Maximum = 1;
            this.nudDevAddr.Value = 1;
            this.nudDevAddr.Location = new System.Drawing.Point(70, 82);
            this.nudDevAddr.Size = new System.Drawing.Size(50, 20);
            // button4
            this.button4.Location = new System.Drawing.Point(140, 80);
            this.button4.Size = new System.Drawing.Size(85, 23);
            this.button4.Text = "CB ON";
            this.button4.Click += new System.EventHandler(this.button4_Click);
            this.button4.MouseHover += new System.EventHandler(this.btn_MouseHover);
            this.button4.MouseLeave += new System.EventHandler(this.btn_MouseLeave);
            // button5
            this.button5.Location = new System.Drawing.Point(235, 80);
            this.button5.Size = new System.Drawing.Size(85, 23);
            this.button5.Text = "CB OFF";
            this.button5.Click += new System.EventHandler(this.button5_Click);
            this.button5.MouseHover += new System.EventHandler(this.btn_MouseHover);
            this.button5.MouseLeave += new System.EventHandler(this.btn_MouseLeave);
            // panel4
            this.panel4.Controls.Add(this.label10);
            this.panel4.Controls.Add(this.label9);
            this.panel4.Controls.Add(this.OvThreshold);
            this.panel4.Controls.Add(this.lblOV);
            this.panel4.Controls.Add(this.label13);
            this.panel4.Controls.Add(this.UvThreshold);
            this.panel4.Controls.Add(this.lblUV);
            this.panel4.Controls.Add(this.OVUV_SET);
            this.panel4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel4.Location = new System.Drawing.Point(8, 250);
            this.panel4.Size = new System.Drawing.Size(456, 60);
            // label10
            this.label10.Location = new System.Drawing.Point(6, 4);
            this.label10.Size = new System.Drawing.Size(200, 18);
            this.label10.Text = "OV/UV threshold";
            // label9
            this.label9.Location = new System.Drawing.Point(6, 30);
            this.label9.Size = new System.Drawing.Size(30, 20);
            this.label9.Text = "OV";
            // OvThreshold
            this.OvThreshold.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.OvThreshold.Items.AddRange(new object[] { "4.08", "4.13", "4.18", "4.23", "4.28", "4.33", "4.38", "4.43" });
            this.OvThreshold.SelectedIndex = 0;
            this.OvThreshold.Location = new System.Drawing.Point(40, 28);
            this.OvThreshold.Size = new System.Drawing.Size(60, 21);
            this.OvThreshold.SelectedIndexChanged += new System.EventHandler(this.OVTH_SelectedIndexChanged);
            // lblOV
            this.lblOV.Location = new System.Drawing.Point(104, 30);
            this.lblOV.Size = new System.Drawing.Size(20, 20);
            this.lblOV.Text = "V";
            // label13
            this.label13.Location = new System.Drawing.Point(134, 30);
            this.label13.Size = new System.Drawing.Size(30, 20);
            this.label13.Text = "UV";
            // UvThreshold
            this.UvThreshold.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.UvThreshold.Items.AddRange(new object[] { "1.75", "1.80", "1.85", "1.90", "1.95", "2.00", "2.05", "2.10" });
            this.UvThreshold.SelectedIndex = 0;
            this.UvThreshold.Location = new System.Drawing.Point(168, 28);
            this.UvThreshold.Size = new System.Drawing.Size(60, 21);
            // lblUV
            this.lblUV.Location = new System.Drawing.Point(232, 30);
            this.lblUV.Size = new System.Drawing.Size(20, 20);
            this.lblUV.Text = "V";
            // OVUV_SET
            this.OVUV_SET.Location = new System.Drawing.Point(275, 26);
            this.OVUV_SET.Size = new System.Drawing.Size(85, 23);
            this.OVUV_SET.Text = "Set OV/UV";
            this.OVUV_SET.Click += new System.EventHandler(this.button1_Click_3);
            this.OVUV_SET.MouseHover += new System.EventHandler(this.btn_MouseHover);
            this.OVUV_SET.MouseLeave += new System.EventHandler(this.btn_MouseLeave);
            // panel11
            this.panel11.Controls.Add(this.label27);
            this.panel11.Controls.Add(this.cbVoltageCell3);
            this.panel11.Controls.Add(this.cbVoltageCell4);
            this.panel11.Controls.Add(this.cbVoltageCell5);
            this.panel11.Controls.Add(this.cbVoltageCell6);
            this.panel11.Controls.Add(this.cbVoltageCell7);
            this.panel11.Controls.Add(this.cbVoltageCell8);
            this.panel11.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel11.Location = new System.Drawing.Point(8, 316);
            this.panel11.Size = new System.Drawing.Size(136, 92);
            // label27
            this.label27.Location = new System.Drawing.Point(4, 2);
            this.label27.Size = new System.Drawing.Size(126, 18);
            this.label27.Text = "Cells";
            // cbVoltageCell3
            this.cbVoltageCell3.Location = new System.Drawing.Point(4, 22);
            this.cbVoltageCell3.Size = new System.Drawing.Size(62, 20);
            this.cbVoltageCell3.Text = "Cell 3";
            // cbVoltageCell4
            this.cbVoltageCell4.Location = new System.Drawing.Point(4, 44);
            this.cbVoltageCell4.Size = new System.Drawing.Size(62, 20);
            this.cbVoltageCell4.Text = "Cell 4";
            // cbVoltageCell5
            this.cbVoltageCell5.Location = new System.Drawing.Point(4, 66);
            this.cbVoltageCell5.Size = new System.Drawing.Size(62, 20);
            this.cbVoltageCell5.Text = "Cell 5";
            // cbVoltageCell6
            this.cbVoltageCell6.Location = new System.Drawing.Point(68, 22);
            this.cbVoltageCell6.Size = new System.Drawing.Size(62, 20);
            this.cbVoltageCell6.Text = "Cell 6";
            // cbVoltageCell7
            this.cbVoltageCell7.Location = new System.Drawing.Point(68, 44);
            this.cbVoltageCell7.Size = new System.Drawing.Size(62, 20);
            this.cbVoltageCell7.Text = "Cell 7";
            // cbVoltageCell8
            this.cbVoltageCell8.Location = new System.Drawing.Point(68, 66);
            this.cbVoltageCell8.Size = new System.Drawing.Size(62, 20);
            this.cbVoltageCell8.Text = "Cell 8";
            // panel16
            this.panel16.Controls.Add(this.label28);
            this.panel16.Controls.Add(this.cbAN49511);
            this.panel16.Controls.Add(this.cbSTBACT);
            this.panel16.Controls.Add(this.checkBox1);
            this.panel16.Controls.Add(this.checkBox2);
            this.panel16.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel16.Location = new System.Drawing.Point(150, 316);
            this.panel16.Size = new System.Drawing.Size(180, 92);
            // label28
            this.label28.Location = new System.Drawing.Point(4, 2);
            this.label28.Size = new System.Drawing.Size(140, 18);
            this.label28.Text = "Options";
            // cbAN49511
            this.cbAN49511.Location = new System.Drawing.Point(4, 22);
            this.cbAN49511.Size = new System.Drawing.Size(84, 20);
            this.cbAN49511.Text = "AN49511";
            // cbSTBACT
            this.cbSTBACT.Location = new System.Drawing.Point(4, 44);
            this.cbSTBACT.Size = new System.Drawing.Size(84, 20);
            this.cbSTBACT.Text = "STB active";
            // checkBox1
            this.checkBox1.Location = new System.Drawing.Point(90, 22);
            this.checkBox1.Size = new System.Drawing.Size(84, 20);
            this.checkBox1.Text = "Option 1";
            // checkBox2
            this.checkBox2.Location = new System.Drawing.Point(90, 44);
            this.checkBox2.Size = new System.Drawing.Size(84, 20);
            this.checkBox2.Text = "Option 2";
            // panel12
            this.panel12.Controls.Add(this.label31);
            this.panel12.Controls.Add(this.lblVC1);
            this.panel12.Controls.Add(this.lblVC2);
            this.panel12.Controls.Add(this.lblVC15);
            this.panel12.Controls.Add(this.lblVC16);
            this.panel12.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel12.Location = new System.Drawing.Point(336, 316);
            this.panel12.Size = new System.Drawing.Size(128, 92);
            // label31
            this.label31.Location = new System.Drawing.Point(4, 2);
            this.label31.Size = new System.Drawing.Size(118, 18);
            this.label31.Text = "Cell inputs";
            // lblVC1
            this.lblVC1.Location = new System.Drawing.Point(4, 22);
            this.lblVC1.Size = new System.Drawing.Size(56, 20);
            this.lblVC1.Text = "VC1";
            // lblVC2
            this.lblVC2.Location = new System.Drawing.Point(4, 44);
            this.lblVC2.Size = new System.Drawing.Size(56, 20);
            this.lblVC2.Text = "VC2";
            // lblVC15
            this.lblVC15.Location = new System.Drawing.Point(64, 22);
            this.lblVC15.Size = new System.Drawing.Size(56, 20);
            this.lblVC15.Text = "VC15";
            // lblVC16
            this.lblVC16.Location = new System.Drawing.Point(64, 44);
            this.lblVC16.Size = new System.Drawing.Size(56, 20);
            this.lblVC16.Text = "VC16";
            // tabPage2
            this.tabPage2.Controls.Add(this.label1);
            this.tabPage2.Controls.Add(this.listBox1);
            this.tabPage2.Controls.Add(this.btnLoad);
            this.tabPage2.Controls.Add(this.btnRefresh);
            this.tabPage2.Controls.Add(this.btnRunComm);
            this.tabPage2.Controls.Add(this.panel3);
            this.tabPage2.Text = "Saved Commands";
            // label1
            this.label1.Location = new System.Drawing.Point(8, 8);
            this.label1.Size = new System.Drawing.Size(300, 18);
            this.label1.Text = "Setting files (*.scw)";
            // listBox1
            this.listBox1.Location = new System.Drawing.Point(8, 28);
            this.listBox1.Size = new System.Drawing.Size(350, 370);
            this.listBox1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listBox1_KeyDown);
            this.listBox1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listBox1_MouseDoubleClick);
            this.listBox1.MouseHover += new System.EventHandler(this.btn_MouseHover);
            this.listBox1.MouseLeave += new System.EventHandler(this.btn_MouseLeave);
            // btnLoad
            this.btnLoad.Location = new System.Drawing.Point(370, 28);
            this.btnLoad.Size = new System.Drawing.Size(90, 23);
            this.btnLoad.Text = "Load";
            this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
            // btnRefresh
            this.btnRefresh.Location = new System.Drawing.Point(370, 56);
            this.btnRefresh.Size = new System.Drawing.Size(90, 23);
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // btnRunComm
            this.btnRunComm.Location = new System.Drawing.Point(370, 84);
            this.btnRunComm.Size = new System.Drawing.Size(90, 23);
            this.btnRunComm.Text = "Run";
            this.btnRunComm.Click += new System.EventHandler(this.btnRunCom_Click);
            // panel3
            this.panel3.Controls.Add(this.label38);
            this.panel3.Controls.Add(this.label39);
            this.panel3.Controls.Add(this.label40);
            this.panel3.Controls.Add(this.label41);
            this.panel3.Controls.Add(this.label42);
            this.panel3.Controls.Add(this.label43);
            this.panel3.Controls.Add(this.label44);
            this.panel3.Location = new System.Drawing.Point(366, 120);
            this.panel3.Size = new System.Drawing.Size(100, 170);
            // label38
            this.label38.Location = new System.Drawing.Point(2, 4);
            this.label38.Size = new System.Drawing.Size(96, 20);
            this.label38.Text = "Load: restore";
            // label39
            this.label39.Location = new System.Drawing.Point(2, 26);
            this.label39.Size = new System.Drawing.Size(96, 20);
            this.label39.Text = "Run: load, run";
            // label40
            this.label40.Location = new System.Drawing.Point(2, 48);
            this.label40.Size = new System.Drawing.Size(96, 20);
            this.label40.Text = "Enter: run";
            // label41
            this.label41.Location = new System.Drawing.Point(2, 70);
            this.label41.Size = new System.Drawing.Size(96, 20);
            this.label41.Text = "Double-click:";
            // label42
            this.label42.Location = new System.Drawing.Point(2, 92);
            this.label42.Size = new System.Drawing.Size(96, 20);
            this.label42.Text = "  run";
            // label43
            this.label43.Location = new System.Drawing.Point(2, 114);
            this.label43.Size = new System.Drawing.Size(96, 20);
            this.label43.Text = "Refresh:";
            // label44
            this.label44.Location = new System.Drawing.Point(2, 136);
            this.label44.Size = new System.Drawing.Size(96, 20);
            this.label44.Text = "  list again";
            // lblDataLog
            this.lblDataLog.Location = new System.Drawing.Point(780, 490);
            this.lblDataLog.Size = new System.Drawing.Size(60, 20);
            this.lblDataLog.Text = "Log";
            // btnClrLog
            this.btnClrLog.Location = new System.Drawing.Point(1175, 486);
            this.btnClrLog.Size = new System.Drawing.Size(85, 23);
            this.btnClrLog.Text = "Clear Log";
            this.btnClrLog.Click += new System.EventHandler(this.btnClrLog_Click);
            this.btnClrLog.MouseHover += new System.EventHandler(this.btn_MouseHover);
            this.btnClrLog.MouseLeave += new System.EventHandler(this.btn_MouseLeave);
            // tbLog
            this.tbLog.Multiline = true;
            this.tbLog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbLog.Location = new System.Drawing.Point(780, 512);
            this.tbLog.Size = new System.Drawing.Size(480, 178);
            // label32
            this.label32.Location = new System.Drawing.Point(10, 698);
            this.label32.Size = new System.Drawing.Size(40, 20);
            this.label32.Text = "Help";
            // lblHover
            this.lblHover.Location = new System.Drawing.Point(55, 698);
            this.lblHover.Size = new System.Drawing.Size(1000, 56);
            // label33
            this.label33.Location = new System.Drawing.Point(1070, 698);
            this.label33.Size = new System.Drawing.Size(190, 20);
            this.label33.Text = "Hover for help";
            // Form1
            this.ClientSize = new System.Drawing.Size(1270, 760);
            this.Controls.Add(this.label33);
            this.Controls.Add(this.lblHover);
            this.Controls.Add(this.label32);
            this.Controls.Add(this.tbLog);
            this.Controls.Add(this.btnClrLog);
            this.Controls.Add(this.lblDataLog);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.tc1);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.panel9);
            this.Controls.Add(this.panel8);
            this.Controls.Add(this.lblLorvolin);
            this.Controls.Add(this.lblSoftTitle);
            this.Controls.Add(this.label34);
            this.Name = "Form1";
            this.Text = "AN49502A Evaluation Software";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.ResumeLayout(false);
        }
    }
}
