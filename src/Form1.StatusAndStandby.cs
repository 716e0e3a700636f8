/*
 * Reads and decodes status for a chain of devices, toggles a standby GPIO line, and keeps the
 * device address limits in step with a total typed as hex. The status click loops over devices up
 * to nudDevAddress1.Maximum. For each device it fills a shared buffer through manual_Write1 and
 * turns bits into log lines. It then reads the FTDI GPIO low byte once for the NBUSY and NFAULT
 * lines. tbttlDev_TextChanged sets that Maximum, so it decides how many devices the status loop
 * covers.
 */
using System;
using System.Windows.Forms;

namespace BmsTester
{
    public partial class Form1 : Form
    {
        #region Buttons_of_Read/Write

        private void button2_Click(object sender, EventArgs e)
        {
            tbLog.AppendText("-----------------------------------------------------------------------" + "\n");

            byte regStatus = 0;
            // Reused for every device and filled by reference in manual_Write1; only indices 0 to
            // 3 are read below.
            byte[] statusData = new byte[5];
 
            int ic = 0;

            tbSetting.Text = "Read status register 0x10, 0x11";                                      //Read status register         

            // The device count is the Maximum converted to Int16. For example, a total of 0x0A
            // gives ic = 0..9, logged as Device 1..10.
            for (ic = 0; ic < Convert.ToInt16(nudDevAddress1.Maximum); ic++)
            {
                tbLog.AppendText("**********************************************************" + "\n");
                tbLog.AppendText("" + "\n");
                tbLog.AppendText("Device " + (ic + 1) + " :" + "\n");
                tbLog.AppendText("" + "\n");

                // Asks for register 0x10 with a count of 2, matching the two registers 0x10 and
                // 0x11 printed below.
                manual_Write1((ic + 1), 0x0A, ic, false, 0x10, 2, 0, 0, "Read Status :", ref statusData);

                // i takes only 0 and 2, so "Register 10" shows bytes 0 and 1 and "Register 11"
                // shows bytes 2 and 3.
                for (int i = 0; i < 3; i += 2)
                {
                    tbLog.AppendText("Register " + "1" + "" + (i / 2) + " = 0x" + statusData[i].ToString("X2") + statusData[i + 1].ToString("X2") + "\n");
                }


                // Shows the upper nibble of byte 0 in decimal; for example, 0xA3 shows 10.
                tbLog.AppendText("MUX_FAIL = " + Convert.ToString(statusData[0] >> 4) +" " + "\n");

                // Bits 0x40, 0x20, 0x10, 0x08 and 0x02 of byte 1 are each reported on their own,
                // where a set bit means error.
                if ((statusData[1] & (0x40)) == (0x40))
                    tbLog.AppendText("Preamble = 1 (Error)" + " " + "\n");
                else tbLog.AppendText("Preamble = 0 (Normal)" + " " + "\n");


                if ((statusData[1] & (0x20)) == (0x20))
                    tbLog.AppendText("Period = 1 (Error)" + " " + "\n");
                else tbLog.AppendText("Period = 0 (Normal)" + " " + "\n");



                if ((statusData[1] & (0x10)) == (0x10))
                    tbLog.AppendText("Daisy Chain CRC Error = 1 (Error)" + " " + "\n");
                else tbLog.AppendText("Daisy Chain CRC Error = 0 (Normal)" + " " + "\n");



                if ((statusData[1] & (0x08)) == (0x08))
                    tbLog.AppendText("TEST Pin = 1 (Error)" + " " + "\n");
                else tbLog.AppendText("TEST Pin = LO (Normal)" + " " + "\n");




                if ((statusData[1] & (0x02)) == (0x02))
                    tbLog.AppendText("SPI Error = 1 (Error)" + " " + "\n");
                else tbLog.AppendText("SPI Error = 0 (Normal)" + " " + "\n");

                // Byte 3 bits 0x80 and 0x40 carry the overvoltage and undervoltage flags.
                if ((statusData[3] & (0x80)) == (0x80))
                    tbLog.AppendText("OV Detection = 1 (Error)" + " " + "\n");
                else tbLog.AppendText("OV Detection = 0 (Normal)" + " " + "\n");

                if ((statusData[3] & (0x40)) == (0x40))
                    tbLog.AppendText("UV Detection = 1 (Error)" + " " + "\n");
                else tbLog.AppendText("UV Detection = 0 (Normal)" + " " + "\n");

                tbLog.AppendText("**********************************************************" + "\n");

            }

            // Read once after all devices: bit 0x40 is NBUSY and bit 0x20 is NFAULT.
            FtdiSpiBus.readGPIOLowByte(FtdiSpiBus.myFtdiDevice, ref regStatus);

            if ((regStatus & (0x40)) == (0x40))
                tbLog.AppendText("NBUSY LINE = HI" + "\n");
            else tbLog.AppendText("NBUSY LINE = LO" + "\n");

            if ((regStatus & (0x20)) == (0x20))
                tbLog.AppendText("NFAULT LINE = HI" + "\n");
            else tbLog.AppendText("NFAULT LINE = LO" + "\n");



            tbLog.AppendText("-----------------------------------------------------------------------" + "\n");

        }


        private void btnSTB_Click(object sender, EventArgs e)
        {
            byte regStatus = 0;

            tbLog.AppendText("----------------------------------------------" + "\n");
            FtdiSpiBus.readGPIOLowByte(FtdiSpiBus.myFtdiDevice, ref regStatus);

            // A clear STB bit is driven high; otherwise the else branch may drive it low.
            if ((regStatus & FtdiSpiBus.GPIO_STB) == 0) //STB = LO
            {

                FtdiSpiBus.setGPIOLowByte(FtdiSpiBus.myFtdiDevice, FtdiSpiBus.GPIO_STB, true, ref regStatus);
                tbLog.AppendText("Stanby OFF -> ON" + "\n");
                tbLog.AppendText("" + "\n");

            }
            else if ((regStatus | (0xEF)) == 0xFF)
            {

                // Reached when STB was set and bit 0x10 of regStatus is set, since OR with 0xEF
                // leaves only that bit to decide.
                FtdiSpiBus.setGPIOLowByte(FtdiSpiBus.myFtdiDevice, FtdiSpiBus.GPIO_STB, false, ref regStatus);
                tbLog.AppendText("Stanby ON -> OFF" + "\n");
                tbLog.AppendText("" + "\n");


            }

           

        }

       #endregion //Buttons_of_Read/Write

        #region Items_Changed_On_Dev/Form

        private void tbttlDev_TextChanged(object sender, EventArgs e)
        {
            short totalDevices;
            // Parsed as hex, so "10" means 16 devices; empty or non-hex text leaves both maxima
            // unchanged.
            if (!short.TryParse(tbttlDev.Text, System.Globalization.NumberStyles.HexNumber, null, out totalDevices))
                return;

            nudDevAddr.Maximum = totalDevices;
           nudDevAddress1.Maximum= totalDevices;
        }
       
         //Override for Dispose(bool disposing)
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit Dispose, not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion //Items_Changed_On_Dev/Form

    }
}
