using System;
using System.Linq;
using System.Threading;

namespace BmsTester
{
    /// <summary>
    /// Drives an SPI target through the MPSSE engine via the FTD2XX_NET wrapper. Low-byte pins: bit
    /// 0 is the clock, bit 1 is data out, bit 3 is CS, and bits 5 and 6 are read as status. Helpers
    /// only append commands to OutputBuffer at dwNumBytesToSend. Nothing reaches the device until
    /// Write, after which the counter must return to 0. All state is static, so transfers must
    /// never interleave.
    /// </summary>
    class FtdiSpiBus
    {
        /// <summary>
        /// Write index into OutputBuffer and the count for the next Write. Every sending method
        /// resets it to 0.
        /// </summary>
        public static uint dwNumBytesToSend = 0;
        public static uint dwNumBytesSent = 0;
        public static uint dwNumBytesRead = 0;
        public static uint dwNumInputBuffer = 0;
        /// <summary>
        /// Every 0x80 command takes 3 bytes. One bit-banged bit in S_SPI_Read queues 144 bytes and
        /// one byte queues 1152. After the 30-byte CS prefix, at most 8 bytes fit (9246 bytes); a
        /// 9th throws IndexOutOfRangeException.
        /// </summary>
        public static byte[] OutputBuffer = new byte[10000];
        /// <summary>
        /// The longest read, dataReadLength = 255, returns 2*255 + 2 = 512 bytes, exactly this
        /// size.
        /// </summary>
        public static byte[] InputBuffer = new byte[512];
        // Create new instance of the FTDI device class
        public static FTD2XX_NET.FTDI myFtdiDevice = new FTD2XX_NET.FTDI();
        // Device count and status variable
        public static uint ftdiDeviceCount = 0;
        /// <summary>
        /// Holds only the status of the most recent call.
        /// </summary>
        public static FTD2XX_NET.FTDI.FT_STATUS ftStatus = FTD2XX_NET.FTDI.FT_STATUS.FT_OK;
        // High byte pins driven as outputs, one more for each pin setGPIOHighByte sets
        public static byte highDirection = 0x00;

        /// <summary>
        /// MPSSE opcode that clocks bytes out on the rising edge, MSB first, and reads nothing
        /// back. The length follows as count minus one, low byte first.
        /// </summary>
        public const byte SPI_BYTE_OUT = 0x10;
        /// <summary>
        /// MPSSE opcode that clocks bytes in on the falling edge, MSB first.
        /// </summary>
        public const byte SPI_BYTE_IN = 0x24;
        /// <summary>
        /// Divisor d in 60 MHz / ((1 + d) * 2): 29 gives 60 / 60 = 1 MHz, and 74 gives 60 / 150 =
        /// 0.4 MHz. This holds only with divide-by-5 off; with it on, the base is 12 MHz and these
        /// give 200 kHz and 80 kHz.
        /// </summary>
        public const byte CLK1000K = 29;
        public const byte CLK400K = 74;
        /// <summary>
        /// 0x10 | 0x20 | 0x04: bytes go out on the rising edge and come in on the falling edge
        /// together, MSB first.
        /// </summary>
        public const byte SPI_TEST = 0x34;
        /// <summary>
        /// Sent as the direction byte of every 0x80 command: bits 0, 1, 3 and 4 are outputs, and
        /// bits 2, 5, 6 and 7 are inputs. Changing it changes which pins every write drives.
        /// </summary>
        public const byte GPIO_SET = 0x1b;
        public const byte GPIO_STB = 0x10;
        public const byte GPIO_FETOFF = 0x20;
        public const byte GPIO_SHDN = 0x40;

        /// <summary>
        /// Polls the low byte up to nCheck times for bit 0x40 high. Returns 0 once it is seen, 1 if
        /// it never is, and 2 if a read fails. At least one read is made even when nCheck is 0 or
        /// less, and preGPIO ends as the last value read. readGPIOLowByte clears queued commands,
        /// so flush before calling.
        /// </summary>
        public static int Check_Busy(FTD2XX_NET.FTDI ftDevice, ref byte preGPIO, int nCheck)
        {
            
            int i = 0;
            do        
            {
                if (!readGPIOLowByte(ftDevice,ref preGPIO))
                {
                    return 2;
                }
                if ((preGPIO & 0x40) == 0x40)
                {
                    return 0;
                }
                i++;
            }
            while (i < nCheck);

            return 1;
        }
        // Write high data to SPI_DATA, (Using bit-bang limit SPI communication speed at 50kHz)
        public static void set_SPI_DataH(FTD2XX_NET.FTDI ftDevice, ref byte preGPIO)
        {
            // Queues one bit with data high: 12 pairs of clock high then data high, then 12 pairs
            // of clock low with data held. Data changes only while the clock is high and stays put
            // across the falling edge and the low phase. The repeats only stretch the timing. This
            // queues 144 bytes, sends nothing and does not use ftDevice.
            int i = 0;
            // Add samples: raising edge (SPI_CLK)  (set GPIO_CLK 1)
            for (i = 0; i < 12; i++)
            {
                preGPIO = (byte)(preGPIO | 0x01);
                OutputBuffer[dwNumBytesToSend++] = 0x80;  //Command to set directly data bus
                OutputBuffer[dwNumBytesToSend++] = preGPIO;
                OutputBuffer[dwNumBytesToSend++] = GPIO_SET;

                // Set GPIO_DATA 1
                preGPIO = (byte)(preGPIO | 0x02);
                OutputBuffer[dwNumBytesToSend++] = 0x80;  //Command to set directly data bus
                OutputBuffer[dwNumBytesToSend++] = preGPIO;
                OutputBuffer[dwNumBytesToSend++] = GPIO_SET;
            }
            for (i = 0; i < 12; i++)
            {
                // Add samples: falling edge (SPI_CLK)  (set GPIO_CLK 0)
                preGPIO = (byte)(preGPIO & 0xFE);
                OutputBuffer[dwNumBytesToSend++] = 0x80;  //Command to set directly data bus
                OutputBuffer[dwNumBytesToSend++] = preGPIO;
                OutputBuffer[dwNumBytesToSend++] = GPIO_SET;

                // Set GPIO_DATA 1
                preGPIO = (byte)(preGPIO | 0x02);
                OutputBuffer[dwNumBytesToSend++] = 0x80;  //Command to set directly data bus
                OutputBuffer[dwNumBytesToSend++] = preGPIO;
                OutputBuffer[dwNumBytesToSend++] = GPIO_SET;
            }
        }

        // Write low data to SPI_DATA, (Using bit-bang limit SPI communication speed at 50kHz)
        public static void set_SPI_DataL(FTD2XX_NET.FTDI ftDevice, ref byte preGPIO)
        {
            // Same timing as set_SPI_DataH but with data low: 144 bytes queued, ending with the
            // clock low.
            int i = 0;
            // Add samples: raising edge (SPI_CLK)  (set GPIO_CLK 1)
            for (i = 0; i < 12; i++)
            {
                preGPIO = (byte)(preGPIO | 0x01);
                OutputBuffer[dwNumBytesToSend++] = 0x80;  //Command to set directly data bus
                OutputBuffer[dwNumBytesToSend++] = preGPIO;
                OutputBuffer[dwNumBytesToSend++] = GPIO_SET;

                // Add samples: Clear GPIO_DATA (set GPIO_DATA 0)
                preGPIO = (byte)(preGPIO & 0xFD);
                OutputBuffer[dwNumBytesToSend++] = 0x80;  //Command to set directly data bus
                OutputBuffer[dwNumBytesToSend++] = preGPIO;
                OutputBuffer[dwNumBytesToSend++] = GPIO_SET;                
            }
            for (i = 0; i < 12; i++)
            {
                preGPIO = (byte)(preGPIO & 0xFE);
                OutputBuffer[dwNumBytesToSend++] = 0x80;  //Command to set directly data bus
                OutputBuffer[dwNumBytesToSend++] = preGPIO;
                OutputBuffer[dwNumBytesToSend++] = GPIO_SET;

                // Add samples: Clear GPIO_DATA (set GPIO_DATA 0)                
                preGPIO = (byte)(preGPIO & 0xFD);
                OutputBuffer[dwNumBytesToSend++] = 0x80;  //Command to set directly data bus
                OutputBuffer[dwNumBytesToSend++] = preGPIO;
                OutputBuffer[dwNumBytesToSend++] = GPIO_SET;
            }
        }


        // Hold SPI communication
        public static void set_SPI_HOLD10(FTD2XX_NET.FTDI ftDevice, ref byte preGPIO)
        {
            // Holds the current pins for 50 commands, then forces the clock and then data low 12
            // times. Queues 222 bytes and ends with both low.
            int i = 0;
            // Add fifty waiting states
            for (i = 0; i < 50; i++)
            {
                OutputBuffer[dwNumBytesToSend++] = 0x80;  //Command to set directly data bus
                OutputBuffer[dwNumBytesToSend++] = preGPIO;
                OutputBuffer[dwNumBytesToSend++] = GPIO_SET;
            }
            for (i = 0; i < 12; i++)
            {
                // Add samples: Clear GPIO_CLK (set GPIO_CLK 0)
                preGPIO = (byte)(preGPIO & 0xFE);
                OutputBuffer[dwNumBytesToSend++] = 0x80;  //Command to set directly data bus
                OutputBuffer[dwNumBytesToSend++] = preGPIO;
                OutputBuffer[dwNumBytesToSend++] = GPIO_SET;

                // Add samples: Clear GPIO_DATA (set GPIO_DATA 0)
                preGPIO = (byte)(preGPIO & 0xFD);
                OutputBuffer[dwNumBytesToSend++] = 0x80;  //Command to set directly data bus
                OutputBuffer[dwNumBytesToSend++] = preGPIO;
                OutputBuffer[dwNumBytesToSend++] = GPIO_SET;
            }
        }   

        // Read words (2 bytes each) with the use of Soft SPI
        //return:   0:  Succeed
        //          1:  No response from BeanMCU, Bad physical connection
        //          2:  AN49502 is busy
        //          3:  AN49502 SPI command affected, register data is not generated
        public static int S_SPI_Read(FTD2XX_NET.FTDI ftDevice, byte[] toWrite, int dataReadLength, ref byte[] dataReadOut, ref byte preGPIO)
        {
            int i=0;
            // Check if AN49502 is available
            int busy = Check_Busy(ftDevice, ref preGPIO,3);
            // Check_Busy codes are remapped to this method's codes: 2 (read failed) becomes 1, and
            // 1 (never ready) becomes 2.
            if (busy==2)
            {
                return 1;
            }
            else if (busy==1)
            {
                return 2;
            }


            // CS is forced low for ten commands and sent before it is raised, so the target sees a
            // low-to-high edge even if CS was left high.
            preGPIO= (byte) (preGPIO & 0xF7); //CS Disable

            // Add ten waiting states
            for (i = 0; i < 10; i++)
            {
                OutputBuffer[dwNumBytesToSend++] = 0x80;  //Command to set directly data bus
                OutputBuffer[dwNumBytesToSend++] = preGPIO;
                OutputBuffer[dwNumBytesToSend++] = GPIO_SET;
            }
            // Write to USB device, use Ftdichip C# library
            ftStatus = ftDevice.Write(OutputBuffer, dwNumBytesToSend, ref dwNumBytesSent);
            // Empty out buffer
            dwNumBytesToSend = 0;


            preGPIO= (byte) (preGPIO | 0x08); //CS Enable 

            // Add ten waiting states
            for (i = 0; i < 10; i++)
            {
                OutputBuffer[dwNumBytesToSend++] = 0x80;  //Command to set directly data bus
                OutputBuffer[dwNumBytesToSend++] = preGPIO;
                OutputBuffer[dwNumBytesToSend++] = GPIO_SET;
            }


            for (i=0;i<toWrite.Length;i++)
            {
                // Bits go MSB first, one set_SPI_Data call per bit, and each call leaves the clock
                // low.
                if ((toWrite[i]&0x80)==0x80)
                {
                    set_SPI_DataH(myFtdiDevice,ref preGPIO);
                }
                else 
                        set_SPI_DataL(myFtdiDevice, ref preGPIO);
                if ((toWrite[i] & 0x40) == 0x40)
                {
                    set_SPI_DataH(myFtdiDevice, ref preGPIO);
                }
                else
                    set_SPI_DataL(myFtdiDevice, ref preGPIO);

                if ((toWrite[i] & 0x20) == 0x20)
                {
                    set_SPI_DataH(myFtdiDevice, ref preGPIO);
                }
                else
                    set_SPI_DataL(myFtdiDevice, ref preGPIO);

                if ((toWrite[i] & 0x10) == 0x10)
                {
                    set_SPI_DataH(myFtdiDevice, ref preGPIO);
                }
                else
                    set_SPI_DataL(myFtdiDevice, ref preGPIO);

                if ((toWrite[i] & 0x08) == 0x08)
                {
                    set_SPI_DataH(myFtdiDevice, ref preGPIO);
                }
                else
                    set_SPI_DataL(myFtdiDevice, ref preGPIO);


                if ((toWrite[i] & 0x04) == 0x04)
                {
                    set_SPI_DataH(myFtdiDevice, ref preGPIO);
                }
                else
                    set_SPI_DataL(myFtdiDevice, ref preGPIO);

                if ((toWrite[i] & 0x02) == 0x02)
                {
                    set_SPI_DataH(myFtdiDevice, ref preGPIO);
                }
                else
                    set_SPI_DataL(myFtdiDevice, ref preGPIO);

                if ((toWrite[i] & 0x01) == 0x01)
                {
                    set_SPI_DataH(myFtdiDevice, ref preGPIO);
                }
                else
                    set_SPI_DataL(myFtdiDevice, ref preGPIO);

            }
            // Write to USB device, use Ftdichip C# library
            ftStatus = ftDevice.Write(OutputBuffer, dwNumBytesToSend, ref dwNumBytesSent);
            // Empty out buffer
            dwNumBytesToSend = 0;


            // Read the GPIO state
            readGPIOLowByte(myFtdiDevice, ref preGPIO);

            // Bit 0x20 low after the command means no register data; CS is released before
            // returning 3.
            if ((preGPIO&0x20)!=0x20)
            {
                SPI_CSDisable(myFtdiDevice, ref preGPIO);
                // Write to USB device, use Ftdichip C# library
                ftStatus = ftDevice.Write(OutputBuffer, dwNumBytesToSend, ref dwNumBytesSent);
                // Empty out buffer
                dwNumBytesToSend = 0;
                return 3;
            }
            
            // If the target is not ready yet, allow up to 10 more polls, then recheck bit 0x20 on
            // the last value read.
            if ((preGPIO&0x40)!=0x40)
            {
                busy = Check_Busy(ftDevice, ref preGPIO, 10);
                if (busy == 2)
                {
                    return 1;
                }
                if (busy == 1)
                {
                    return 2;
                }
                if ((preGPIO&0x20)!=0x20)
                {
                    return 3;
                }
            }

            
            

            // Change to read mode mode
            OutputBuffer[dwNumBytesToSend++] = SPI_BYTE_IN;
            // The length is sent low byte first, then high byte, and only a high byte of 0 or 1 is
            // produced. That allows dataReadLength up to 255 (field 510 is sent as 254, 0x01). At
            // 256 or more, Convert.ToByte throws OverflowException.
            if ((dataReadLength*2)<256)
            {
                OutputBuffer[dwNumBytesToSend++] = Convert.ToByte((dataReadLength*2));
                OutputBuffer[dwNumBytesToSend++] = 0x00;
            }
            else
            {
                OutputBuffer[dwNumBytesToSend++] = Convert.ToByte((dataReadLength*2) - 256);
                OutputBuffer[dwNumBytesToSend++] = 0x01;
            }

            // CS release is queued after the read command, so CS stays high until all bytes are
            // clocked in. The 0x81 queued next puts the pin byte last in the reply.
            SPI_CSDisable(myFtdiDevice, ref preGPIO);

            // flush out buffer
            OutputBuffer[dwNumBytesToSend++] = 0x81;
            // Write to USB device, use Ftdichip C# library
            ftStatus = ftDevice.Write(OutputBuffer, dwNumBytesToSend, ref dwNumBytesSent);
            // Empty out buffer
            dwNumBytesToSend = 0;


           
            // Environment.TickCount wraps around, but the subtraction, unchecked by default, still
            // gives the elapsed milliseconds.
            int start = Environment.TickCount;   // wait at most the 3 s read timeout
            do
            {
                ftStatus = ftDevice.GetRxBytesAvailable(ref dwNumInputBuffer);
            }
             while ((dwNumInputBuffer < (dataReadLength * 2 + 2)) && (ftStatus == FTD2XX_NET.FTDI.FT_STATUS.FT_OK) && (Environment.TickCount - start < 3000));
            
            // Read out the data from physical USB buffer to PC software
            ftStatus = ftDevice.Read(InputBuffer, dwNumInputBuffer, ref dwNumBytesRead);
            // Expect dataReadLength*2 + 2 bytes. The 0x24 length field is one less than the count,
            // so it clocks in one extra byte, and the 0x81 adds the pin byte. For dataReadLength =
            // 3 the field is 6, 7 bytes are clocked in and 8 bytes are read.
            if ((ftStatus != FTD2XX_NET.FTDI.FT_STATUS.FT_OK) || (dwNumBytesRead < (dataReadLength * 2 + 2)))
            {
                    return 1;
            }

            // Copies dataReadLength*2 + 1 bytes from the tail of the reply and leaves out the
            // final pin byte. dataReadOut must hold at least that many, and any surplus bytes
            // earlier in the reply are skipped.
            for (i = 0; i <= (dataReadLength * 2); i++)
                dataReadOut[i]=InputBuffer[dwNumBytesRead - (dataReadLength * 2 + 2) + i];

            // The last reply byte is the 0x81 pin state.
            preGPIO = InputBuffer[dwNumBytesRead - 1];
            return 0;
        }
        // Read words (2 bytes each)
        //return:   0:  Succeed
        //          1:  No response from BeanMCU, Bad physical connection
        //          2:  AN49502 is busy
        //          3:  AN49502 SPI command affected, register data is not generated
        public static int SPI_Read(FTD2XX_NET.FTDI ftDevice, byte[] toWrite, int dataReadLength, ref byte[] dataReadOut, ref byte preGPIO)
        {
            // toWrite must hold 1 to 256 bytes. Its length minus one goes into one byte, and
            // Convert.ToByte throws OverflowException for an empty array or more than 256 bytes.
            byte SPI_CR;
            // Check if AN49502 is available
            int i = Check_Busy(ftDevice, ref preGPIO, 3);
            if (i==2)
            {
                return 1;
            }
            else if (i==1)
            {
                return 2;
            }


            // Check how many bytes to write
            SPI_CR = Convert.ToByte(toWrite.Length - 1);


            // Raises CS and the clock before the 0x10 command. SPI_CSDisable brings the clock low
            // again before dropping CS.
            SPI_CSEnable(myFtdiDevice, ref preGPIO);

            // Gain control of SPI bus
            OutputBuffer[dwNumBytesToSend++] = SPI_BYTE_OUT;
            OutputBuffer[dwNumBytesToSend++] = SPI_CR;
            // The high length byte is always 0, which matches the 256-byte limit.
            OutputBuffer[dwNumBytesToSend++] = 0x00;
            // Command bytes to write
            for (i = 0; i < toWrite.Length; i++)
            {
                OutputBuffer[dwNumBytesToSend++] = toWrite[i];
            }
            // flush out buffer
            OutputBuffer[dwNumBytesToSend++] = 0x81;
            // Write to USB device, use Ftdichip C# library
            ftStatus = ftDevice.Write(OutputBuffer, dwNumBytesToSend, ref dwNumBytesSent);
            // Empty out buffer
            dwNumBytesToSend = 0;
            
            // 0x10 returns nothing, so the only reply is the 0x81 pin byte and any byte ends the
            // wait. There is no time limit here.
            do
            {
                ftStatus = ftDevice.GetRxBytesAvailable(ref dwNumInputBuffer);
            }
             while ((dwNumInputBuffer == 0) && (ftStatus == FTD2XX_NET.FTDI.FT_STATUS.FT_OK));
            // Read out the data from physical USB buffer to PC software
            ftStatus = ftDevice.Read(InputBuffer, dwNumInputBuffer, ref dwNumBytesRead);
            if (ftStatus != FTD2XX_NET.FTDI.FT_STATUS.FT_OK)
            {
                return 1;
            }

            // The last byte read is the newest pin state.
            preGPIO = InputBuffer[dwNumBytesRead - 1];

            if ((preGPIO & 0x20) != 0x20)
            {
                return 3;
            }


            if ((preGPIO & 0x40) != 0x40)
            {
                i = Check_Busy(ftDevice, ref preGPIO, 10);
                if (i == 2)
                {
                    return 1;
                }
                if (i == 1)
                {
                    return 2;
                }
                if ((preGPIO & 0x20) != 0x20)
                {
                    return 3;
                }
            }


            // Change to read mode mode
            OutputBuffer[dwNumBytesToSend++] = SPI_BYTE_IN;
            if ((dataReadLength * 2) < 256)
            {
                OutputBuffer[dwNumBytesToSend++] = Convert.ToByte((dataReadLength * 2));
                OutputBuffer[dwNumBytesToSend++] = 0x00;
            }
            else
            {
                OutputBuffer[dwNumBytesToSend++] = Convert.ToByte((dataReadLength * 2) - 256);
                OutputBuffer[dwNumBytesToSend++] = 0x01;
            }

            SPI_CSDisable(myFtdiDevice,ref preGPIO);

            // flush out buffer
            OutputBuffer[dwNumBytesToSend++] = 0x81;
            // Write to USB device, use Ftdichip C# library
            ftStatus = ftDevice.Write(OutputBuffer, dwNumBytesToSend, ref dwNumBytesSent);
            // Empty out buffer
            dwNumBytesToSend = 0;

            int start = Environment.TickCount;   // wait at most the 3 s read timeout
            do
            {
                ftStatus = ftDevice.GetRxBytesAvailable(ref dwNumInputBuffer);
            }
             while ((dwNumInputBuffer < (dataReadLength * 2 + 2)) && (ftStatus == FTD2XX_NET.FTDI.FT_STATUS.FT_OK) && (Environment.TickCount - start < 3000));
            // Read out the data from physical USB buffer to PC software
            ftStatus = ftDevice.Read(InputBuffer, dwNumInputBuffer, ref dwNumBytesRead);
            if ((ftStatus != FTD2XX_NET.FTDI.FT_STATUS.FT_OK) || (dwNumBytesRead < (dataReadLength * 2 + 2)))
            {
                return 1;
            }

            for (i = 0; i <= (dataReadLength * 2); i++)
                dataReadOut[i] = InputBuffer[dwNumBytesRead - (dataReadLength * 2 + 2) + i];

            preGPIO = InputBuffer[dwNumBytesRead - 1];

            return 0;
        }

        // Write to SPI bus
        public static int SPI_Write(FTD2XX_NET.FTDI ftDevice, byte[] toWrite, ref byte preGPIO)
        {
            // toWrite has the same 1 to 256 byte limit as in SPI_Read.
            byte SPI_CR;
            // Check if AN49502 is available
            int i = Check_Busy(ftDevice,ref preGPIO,3);
            if (i==2)
            {
                return 1;
            }
            else if (i==1)
            {
                return 2;
            }

            // Check how many bytes to write
            SPI_CR = Convert.ToByte(toWrite.Length - 1);
            // Chip Select
            SPI_CSEnable(myFtdiDevice,ref preGPIO);

            // Gain control of SPI bus
            OutputBuffer[dwNumBytesToSend++] = SPI_BYTE_OUT;
            OutputBuffer[dwNumBytesToSend++] = SPI_CR;
            OutputBuffer[dwNumBytesToSend++] = 0x00;
            // Command bytes to write
            for (i = 0; i < toWrite.Length; i++)
            {
                OutputBuffer[dwNumBytesToSend++] = toWrite[i];
            }
            // Write to USB device, use Ftdichip C# library
            ftStatus = ftDevice.Write(OutputBuffer, dwNumBytesToSend, ref dwNumBytesSent);
            // Empty out buffer
            dwNumBytesToSend = 0;


            // Make sure internal CS disable time 
            i = Check_Busy(ftDevice, ref preGPIO, 3);
            // The poll above only delays CS release until bit 0x40 reads high or three reads pass.
            // Its result is not checked and is replaced below.
            SPI_CSDisable(myFtdiDevice, ref preGPIO);

            // flush out buffer
            OutputBuffer[dwNumBytesToSend++] = 0x81;
            // Write to USB device, use Ftdichip C# library
            ftStatus = ftDevice.Write(OutputBuffer, dwNumBytesToSend, ref dwNumBytesSent);
            // Empty out buffer
            dwNumBytesToSend = 0;
            do
            {
                ftStatus = ftDevice.GetRxBytesAvailable(ref dwNumInputBuffer);
            }
             while ((dwNumInputBuffer == 0) && (ftStatus == FTD2XX_NET.FTDI.FT_STATUS.FT_OK));
            // Read out the data from physical USB buffer to PC software
            ftStatus = ftDevice.Read(InputBuffer, dwNumInputBuffer, ref dwNumBytesRead);
            if (ftStatus != FTD2XX_NET.FTDI.FT_STATUS.FT_OK)
            {
                return 1;
            }

            // 0x10 returns nothing, so the last byte is the 0x81 pin state.
            preGPIO = InputBuffer[dwNumBytesRead - 1];

            if ((preGPIO & 0x20) != 0x20)
            {
                return 3;
            }


            // Writes allow only three more polls here; reads allow ten.
            if ((preGPIO & 0x40) != 0x40)
            {
                i = Check_Busy(ftDevice, ref preGPIO, 3);
                if (i == 2)
                {
                    return 1;
                }
                if (i == 1)
                {
                    return 2;
                }
                if ((preGPIO & 0x20) != 0x20)
                {
                    return 3;
                }
            }
            return 0;
        }


        /// <summary>
        /// Opens device index 0, and only when nothing is open yet. If counting fails or no device
        /// is present, it returns with nothing opened. The outcome shows only in
        /// myFtdiDevice.IsOpen and ftStatus.
        /// </summary>
        public static void SPI_Declare()
        {
            // Declare myFtdiDevice as a FTDI device
            if (!myFtdiDevice.IsOpen)
            {
                // Determine the number of FTDI devices connected to the machine
                ftStatus = myFtdiDevice.GetNumberOfDevices(ref ftdiDeviceCount);
                // Check status
                if (ftStatus == FTD2XX_NET.FTDI.FT_STATUS.FT_OK)
                {
                }
                else
                {
                    return;
                }

                // If no devices available, return
                if (ftdiDeviceCount == 0)
                {
                    return;
                }

                // Allocate storage for device info list
                FTD2XX_NET.FTDI.FT_DEVICE_INFO_NODE[] ftdiDeviceList =
                    new FTD2XX_NET.FTDI.FT_DEVICE_INFO_NODE[ftdiDeviceCount];

                // Populate our device list
                ftStatus = myFtdiDevice.GetDeviceList(ftdiDeviceList);

                // Open the first FTDI device
                ftStatus = myFtdiDevice.OpenByIndex(0);
            }
        }


        // Enable chip select
        public static void SPI_CSEnable(FTD2XX_NET.FTDI ftDevice, ref byte preGPIO)
        {
            // Bit 0x08 is CS. It is raised and held for ten commands before the clock goes high.
            preGPIO = (byte)(preGPIO | 0x08);
            // Add ten waiting states
            for (int i = 0; i < 10; i++)
            {
                OutputBuffer[dwNumBytesToSend++] = 0x80;  //Command to set directly data bus
                OutputBuffer[dwNumBytesToSend++] = preGPIO;
                OutputBuffer[dwNumBytesToSend++] = GPIO_SET;
            }

            // Set SPI clock high
            preGPIO = (byte)(preGPIO | 0x01);
            OutputBuffer[dwNumBytesToSend++] = 0x80;  //Command to set directly data bus
            OutputBuffer[dwNumBytesToSend++] = preGPIO;
            OutputBuffer[dwNumBytesToSend++] = GPIO_SET;
        }


        // SPI CLK Low
        public static void SPI_CLKLO(FTD2XX_NET.FTDI ftDevice, ref byte preGPIO)
        {
            preGPIO = (byte)(preGPIO & 0xFE);
            OutputBuffer[dwNumBytesToSend++] = 0x80;  //Command to set directly data bus
            OutputBuffer[dwNumBytesToSend++] = preGPIO;
            OutputBuffer[dwNumBytesToSend++] = GPIO_SET;
        }
        // SPI CLK High
        public static void SPI_CLKHI(FTD2XX_NET.FTDI ftDevice, ref byte preGPIO)
        {
            preGPIO = (byte)(preGPIO | 0x01);
            OutputBuffer[dwNumBytesToSend++] = 0x80;  //Command to set directly data bus
            OutputBuffer[dwNumBytesToSend++] = preGPIO;
            OutputBuffer[dwNumBytesToSend++] = GPIO_SET;
        }

        // Disable chip select
        public static void SPI_CSDisable(FTD2XX_NET.FTDI ftDevice, ref byte preGPIO)
        {
            // The clock goes low first and is held for 50 commands, then CS drops and is held for
            // 5. CS never falls with the clock high. Queues 165 bytes.
            preGPIO = (byte)(preGPIO & 0xFE);

            // Add fifty waiting states
            for (int i = 0; i < 50; i++)
            {
                OutputBuffer[dwNumBytesToSend++] = 0x80;  //Command to set directly data bus
                OutputBuffer[dwNumBytesToSend++] = preGPIO;
                OutputBuffer[dwNumBytesToSend++] = GPIO_SET;
            }

            // CS disable
            preGPIO = (byte)(preGPIO & 0xF7);
            // Add 5 waiting states
            for (int i = 0; i < 5; i++)
            {
                OutputBuffer[dwNumBytesToSend++] = 0x80;  //Command to set directly data bus
                OutputBuffer[dwNumBytesToSend++] = preGPIO;
                OutputBuffer[dwNumBytesToSend++] = GPIO_SET;
            }
        }
        
        // Enable chip select
        public static void SPI_CSEnable1(FTD2XX_NET.FTDI ftDevice, ref byte preGPIO, int n)
        {
            // Queues 50*n hold commands (150*n bytes). With an empty queue, n can be at most 66
            // (9903 bytes) before OutputBuffer overflows. An n of 0 or less queues no hold.
            preGPIO = (byte)(preGPIO | 0x08);
            // Add 50*n waiting states
            for (int i = 0; i < 50*n; i++)
            {
                OutputBuffer[dwNumBytesToSend++] = 0x80;  //Command to set directly data bus
                OutputBuffer[dwNumBytesToSend++] = preGPIO;
                OutputBuffer[dwNumBytesToSend++] = GPIO_SET;
            }

            // Set SPI clock high
            preGPIO = (byte)(preGPIO | 0x01);
            OutputBuffer[dwNumBytesToSend++] = 0x80;  //Command to set directly data bus
            OutputBuffer[dwNumBytesToSend++] = preGPIO;
            OutputBuffer[dwNumBytesToSend++] = GPIO_SET;
        }

        // Disable chip select
        public static void SPI_CSDisable1(FTD2XX_NET.FTDI ftDevice, ref byte preGPIO)
        {
            // Same sequence and byte count as SPI_CSDisable.
            preGPIO = (byte)(preGPIO & 0xFE);

            // Add fifty waiting states
            for (int i = 0; i < 50; i++)
            {
                OutputBuffer[dwNumBytesToSend++] = 0x80;  //Command to set directly data bus
                OutputBuffer[dwNumBytesToSend++] = preGPIO;
                OutputBuffer[dwNumBytesToSend++] = GPIO_SET;
            }

            // CS disable
            preGPIO = (byte)(preGPIO & 0xF7);
            // Add 5 waiting states
            for (int i = 0; i < 5; i++)
            {
                OutputBuffer[dwNumBytesToSend++] = 0x80;  //Command to set directly data bus
                OutputBuffer[dwNumBytesToSend++] = preGPIO;
                OutputBuffer[dwNumBytesToSend++] = GPIO_SET;
            }
        }

        // SPI_Initial
        public static bool SPI_Initial(FTD2XX_NET.FTDI ftDevice)
        {
            // Reset USB device
            ftStatus = ftDevice.ResetDevice();

            // Disable event and error characters
            ftStatus |= ftDevice.SetCharacters(0, false, 0, false);
            // Set USB read timeout and write timeout in millisecond
            // when communicate with device
            ftStatus |= ftDevice.SetTimeouts(3000, 3000);
            // Set the latency timer
            ftStatus |= ftDevice.SetLatency(1);
            // Reset controller
            ftStatus |= ftDevice.SetBitMode(0x0, 0x00);
            // Enable MPSSE mode
            ftStatus |= ftDevice.SetBitMode(0x0, 0x02);
            // Check status
            if (ftStatus != FTD2XX_NET.FTDI.FT_STATUS.FT_OK)
            {
                // The statuses above are OR-ed together, and FT_OK is 0, so any failing call lands
                // here. The combined value need not be a single status code.
                return false;
            }


            // Wait for the device to settle
            System.Threading.Thread.Sleep(50);
            // Empty the output buffer
            dwNumBytesToSend = 0;
            // 0xAA is not an MPSSE opcode, so the engine answers 0xFA followed by that byte. The
            // scan below looks for this pair to confirm the command stream is in sync.
            OutputBuffer[dwNumBytesToSend++] = 0xAA; //Add BAD command
            // Write to USB device, use Ftdichip C# library
            ftStatus = ftDevice.Write(OutputBuffer, dwNumBytesToSend, ref dwNumBytesSent);
            // Empty out buffer
            dwNumBytesToSend = 0;
            do
            {
                ftStatus = ftDevice.GetRxBytesAvailable(ref dwNumInputBuffer);
            }
             while ((dwNumInputBuffer == 0) && (ftStatus == FTD2XX_NET.FTDI.FT_STATUS.FT_OK));
            uint ii;
            bool BeanGood = false;
            // Read out the data from physical USB buffer to PC software
            ftStatus = ftDevice.Read(InputBuffer, dwNumInputBuffer, ref dwNumBytesRead);
            // Scans consecutive pairs anywhere in the reply, so stray bytes before the echo do not
            // matter.
            for (ii = 0; ii < (dwNumBytesRead - 1); ii++)
            {
                if (InputBuffer[ii] == 0xFA && InputBuffer[ii + 1] == 0xAA)
                {
                    BeanGood = true;
                    break;
                }
            }
            if (BeanGood == false)
            {
                return false;
            }
            else
            {
                // Disable clock divide by 5, adaptive clocking and three-phase clocking
                OutputBuffer[dwNumBytesToSend++] = 0x8A;

                OutputBuffer[dwNumBytesToSend++] = 0x97;
                OutputBuffer[dwNumBytesToSend++] = 0x8D;
                ftStatus = ftDevice.Write(OutputBuffer, dwNumBytesToSend, ref dwNumBytesSent);
                dwNumBytesToSend = 0;

                // Set clock divisor
                OutputBuffer[dwNumBytesToSend++] = 0x86;
                // Form1.is400kHz is read only here, so a change takes effect at the next
                // SPI_Initial.
                if (Form1.is400kHz)
                    OutputBuffer[dwNumBytesToSend++] = CLK400K;  //29 for 1MHz, 74 for 400K (60 MHz / ((1 + divisor) * 2))
                else OutputBuffer[dwNumBytesToSend++] = CLK1000K;
                // The divisor high byte is 0, so the divisor stays at 29 or 74.
                OutputBuffer[dwNumBytesToSend++] = 0x00;
                ftStatus = ftDevice.Write(OutputBuffer, dwNumBytesToSend, ref dwNumBytesSent);
                dwNumBytesToSend = 0;
                // Delay some time
                System.Threading.Thread.Sleep(20);

                // Disable internal loopback
                OutputBuffer[dwNumBytesToSend++] = 0x85;

                ftStatus = ftDevice.Write(OutputBuffer, dwNumBytesToSend, ref dwNumBytesSent);
                dwNumBytesToSend = 0;
                // Delay some time
                System.Threading.Thread.Sleep(30);

                // Set low byte pins low, direction 0x1B
                OutputBuffer[dwNumBytesToSend++] = 0x80;  //Command to set directly data bus
                // All low-byte outputs start low: clock, data, CS and bit 4.
                OutputBuffer[dwNumBytesToSend++] = 0x00;
                OutputBuffer[dwNumBytesToSend++] = GPIO_SET;
                // Set high byte pins low, all inputs
                OutputBuffer[dwNumBytesToSend++] = 0x82;  //Command to set directly cbus
                OutputBuffer[dwNumBytesToSend++] = 0x00;
                OutputBuffer[dwNumBytesToSend++] = 0x00;
                // Must match the direction 0x00 just sent, because setGPIOHighByte builds on it.
                highDirection = 0x00;
                ftStatus = ftDevice.Write(OutputBuffer, dwNumBytesToSend, ref dwNumBytesSent);
                dwNumBytesToSend = 0;

                // Clears only the first 512 bytes of OutputBuffer. Only bytes below
                // dwNumBytesToSend are ever sent.
                for (ii = 0; ii < 512; ii++)
                {
                    InputBuffer[ii] = 0x00;
                    OutputBuffer[ii] = 0x00;
                }

                    return true;
            }
        }

        // Set bit value in lower byte, false->0, true->1   "previous" is the previous GPIO state
        public static void setGPIOLowByte(FTD2XX_NET.FTDI ftDevice, byte gpioLow, bool setH, ref byte previous)
        {
            // Does not reset dwNumBytesToSend, so commands already queued go out ahead of this
            // change in the same write.
            OutputBuffer[dwNumBytesToSend++] = 0x80;  //Command to set directly data bus
            if (setH)
                OutputBuffer[dwNumBytesToSend++] = (byte)(previous | gpioLow);
            else
                OutputBuffer[dwNumBytesToSend++] = (byte)(previous & (~gpioLow));
            OutputBuffer[dwNumBytesToSend++] = GPIO_SET;

            // Reads the pins back, so previous ends as the state actually read rather than the
            // value written.
            OutputBuffer[dwNumBytesToSend++] = 0x81;
            // Write to USB device, use Ftdichip C# library
            ftStatus = myFtdiDevice.Write(OutputBuffer, dwNumBytesToSend, ref dwNumBytesSent);
            // Empty out buffer
            dwNumBytesToSend = 0;

            do
            {
                ftStatus = ftDevice.GetRxBytesAvailable(ref dwNumInputBuffer);
            }
            while ((dwNumInputBuffer == 0) && (ftStatus == FTD2XX_NET.FTDI.FT_STATUS.FT_OK));
            // Read out the data from physical USB buffer to PC software
            ftStatus = ftDevice.Read(InputBuffer, dwNumInputBuffer, ref dwNumBytesRead);

            if (ftStatus != FTD2XX_NET.FTDI.FT_STATUS.FT_OK)
            {
                // On failure, previous keeps the value passed in, not the one just written.
                return;
            }

            previous = InputBuffer[0];
        }


        // Set bit value in higher byte, false->0, true->1
        public static void setGPIOHighByte(FTD2XX_NET.FTDI ftDevice, byte gpioHigh, bool setH)
        {
            // Drops any queued commands before reading the high byte with 0x83.
            dwNumBytesToSend = 0;
            OutputBuffer[dwNumBytesToSend++] = 0x83;
            // Write to USB device, use Ftdichip C# library
            ftStatus = myFtdiDevice.Write(OutputBuffer, dwNumBytesToSend, ref dwNumBytesSent);
            // Empty out buffer
            dwNumBytesToSend = 0;

            do
            {
                ftStatus = ftDevice.GetRxBytesAvailable(ref dwNumInputBuffer);
            }
            while ((dwNumInputBuffer == 0) && (ftStatus == FTD2XX_NET.FTDI.FT_STATUS.FT_OK));
            // Read out the data from physical USB buffer to PC software
            ftStatus = ftDevice.Read(InputBuffer, dwNumInputBuffer, ref dwNumBytesRead);

            byte previous = InputBuffer[0];

            OutputBuffer[dwNumBytesToSend++] = 0x82;  //Command to set directly cbus
            if (setH)
                OutputBuffer[dwNumBytesToSend++] = (byte)(previous | gpioHigh);
            else
                OutputBuffer[dwNumBytesToSend++] = (byte)(previous & (~gpioHigh));
            // Direction bits only accumulate: a pin passed here stays an output, even when set
            // low, until SPI_Initial clears highDirection.
            highDirection |= gpioHigh;
            OutputBuffer[dwNumBytesToSend++] = highDirection;
            // Write to USB device, use Ftdichip C# library
            ftStatus = ftDevice.Write(OutputBuffer, dwNumBytesToSend, ref dwNumBytesSent);
            // Empty out buffer
            dwNumBytesToSend = 0;
        }


        // Read the value at the GPIO (lower byte)
        public static bool readGPIOLowByte(FTD2XX_NET.FTDI ftDevice, ref byte outputByte)
        {
            // Drops anything still queued in OutputBuffer, so call this only after pending
            // commands have been written.
            dwNumBytesToSend = 0;
            OutputBuffer[dwNumBytesToSend++] = 0x81;
            // Write to USB device, use Ftdichip C# library
            ftStatus = myFtdiDevice.Write(OutputBuffer, dwNumBytesToSend, ref dwNumBytesSent);
            // Empty out buffer
            dwNumBytesToSend = 0;

            // There is no time limit: it waits as long as the status stays OK and no byte has
            // arrived.
            do
            {
                ftStatus = ftDevice.GetRxBytesAvailable(ref dwNumInputBuffer);
            }
            while ((dwNumInputBuffer == 0) && (ftStatus == FTD2XX_NET.FTDI.FT_STATUS.FT_OK));
            // Read out the data from physical USB buffer to PC software
            ftStatus = ftDevice.Read(InputBuffer, dwNumInputBuffer, ref dwNumBytesRead);

            if (ftStatus != FTD2XX_NET.FTDI.FT_STATUS.FT_OK)
            {
                return false;
            }
            outputByte = InputBuffer[0];
            return true;
        }




        // Read words (2 bytes each)
        public static void SPI_Read1(FTD2XX_NET.FTDI ftDevice, byte[] toWrite, int dataReadLength, ref byte[] dataReadOut, ref byte preGPIO)
        {
            // Same steps as SPI_Read but with no busy or status checks and no return code. On a
            // short reply it returns with dataReadOut unchanged.
            byte SPI_CR;
            // Check how many bytes to write
            SPI_CR = Convert.ToByte(toWrite.Length - 1);


            SPI_CSEnable(myFtdiDevice, ref preGPIO);

            // Gain control of SPI bus
            OutputBuffer[dwNumBytesToSend++] = SPI_BYTE_OUT;
            OutputBuffer[dwNumBytesToSend++] = SPI_CR;
            OutputBuffer[dwNumBytesToSend++] = 0x00;
            // Command bytes to write
            for (int i = 0; i < toWrite.Length; i++)
            {
                OutputBuffer[dwNumBytesToSend++] = toWrite[i];
            }
            // flush out buffer
            OutputBuffer[dwNumBytesToSend++] = 0x81;
            // Write to USB device, use Ftdichip C# library
            ftStatus = ftDevice.Write(OutputBuffer, dwNumBytesToSend, ref dwNumBytesSent);
            // Empty out buffer
            dwNumBytesToSend = 0;

            do
            {
                ftStatus = ftDevice.GetRxBytesAvailable(ref dwNumInputBuffer);
            }
            while ((dwNumInputBuffer == 0) && (ftStatus == FTD2XX_NET.FTDI.FT_STATUS.FT_OK));
            // Read out the data from physical USB buffer to PC software
            ftStatus = ftDevice.Read(InputBuffer, dwNumInputBuffer, ref dwNumBytesRead);

            // Takes the first 0x81 reply. A second 0x81 follows, and preGPIO is replaced by its
            // reply.
            preGPIO = InputBuffer[0];

            // flush out buffer
            OutputBuffer[dwNumBytesToSend++] = 0x81;
            // Write to USB device, use Ftdichip C# library
            ftStatus = ftDevice.Write(OutputBuffer, dwNumBytesToSend, ref dwNumBytesSent);
            // Empty out buffer
            dwNumBytesToSend = 0;

            do
            {
                ftStatus = ftDevice.GetRxBytesAvailable(ref dwNumInputBuffer);
            }
            while ((dwNumInputBuffer == 0) && (ftStatus == FTD2XX_NET.FTDI.FT_STATUS.FT_OK));
            // Read out the data from physical USB buffer to PC software
            ftStatus = ftDevice.Read(InputBuffer, dwNumInputBuffer, ref dwNumBytesRead);

            preGPIO = InputBuffer[0];



            // Change to read mode mode
            dwNumBytesToSend = 0;
            OutputBuffer[dwNumBytesToSend++] = SPI_BYTE_IN;
            if ((dataReadLength * 2) < 256)
            {
                OutputBuffer[dwNumBytesToSend++] = Convert.ToByte((dataReadLength * 2));
                OutputBuffer[dwNumBytesToSend++] = 0x00;
            }
            else
            {
                OutputBuffer[dwNumBytesToSend++] = Convert.ToByte((dataReadLength * 2) - 256);
                OutputBuffer[dwNumBytesToSend++] = 0x01;
            }

            SPI_CSDisable(myFtdiDevice, ref preGPIO);

            // flush out buffer
            OutputBuffer[dwNumBytesToSend++] = 0x81;
            // Write to USB device, use Ftdichip C# library
            ftStatus = ftDevice.Write(OutputBuffer, dwNumBytesToSend, ref dwNumBytesSent);
            // Empty out buffer
            dwNumBytesToSend = 0;

            int start = Environment.TickCount;   // wait at most the 3 s read timeout
            do
            {
                ftStatus = ftDevice.GetRxBytesAvailable(ref dwNumInputBuffer);
            }
             while ((dwNumInputBuffer < (dataReadLength * 2 + 2)) && (ftStatus == FTD2XX_NET.FTDI.FT_STATUS.FT_OK) && (Environment.TickCount - start < 3000));
            // Read out the data from physical USB buffer to PC software
            ftStatus = ftDevice.Read(InputBuffer, dwNumInputBuffer, ref dwNumBytesRead);
            if ((ftStatus != FTD2XX_NET.FTDI.FT_STATUS.FT_OK) || (dwNumBytesRead < (dataReadLength * 2 + 2)))
            {
                return;
            }

            // Copies dataReadLength*2 + 1 bytes from the tail of the reply, without the final pin
            // byte, as in S_SPI_Read.
            for (int i = 0; i <= (dataReadLength * 2); i++)
                dataReadOut[i] = InputBuffer[dwNumBytesRead - (dataReadLength * 2 + 2) + i];

            preGPIO = InputBuffer[dwNumBytesRead - 1];
        }
    }
}
