// Stand-in for FTDI's managed wrapper FTD2XX_NET, its D2XX driver, one FT2232H in MPSSE mode and
// the AN49502A board behind it (up to 15 ICs). It holds only the members BmsTester calls and is not
// FTDI's code: on Windows, FTDI's own FTD2XX_NET.dll and driver take its place.
// Board: SPI frames arrive as bytes of 0x10 or as bits banged through 0x80, each IC holds 32
// registers of 16 bits, reads are answered on the following 0x24 with the data and their CRC-8.
// No timing, busy, alarm or ADC.
using System.Collections.Generic;

namespace FTD2XX_NET
{
    public class FTDI
    {
        public enum FT_STATUS
        {
            FT_OK = 0,
            FT_DEVICE_NOT_OPENED = 3
        }

        public class FT_DEVICE_INFO_NODE
        {
        }

        bool open;
        readonly Queue<byte> answers = new Queue<byte>();   // what Read hands over
        byte lowPins;                                        // outputs as last set by 0x80
        bool refused;                                        // the IC refused the last command: NFAULT low
        readonly List<byte> frame = new List<byte>();        // bytes the IC got since SEN rose
        int bits, bitCount;
        readonly Queue<byte> reply = new Queue<byte>();      // what the IC says on the next 0x24
        readonly ushort[,] registers = new ushort[16, 32];

        public bool IsOpen
        {
            get { return open; }
        }

        public FT_STATUS GetNumberOfDevices(ref uint devcount)
        {
            devcount = 1;
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS GetDeviceList(FT_DEVICE_INFO_NODE[] devicelist)
        {
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS OpenByIndex(uint index)
        {
            if (index != 0)
                return FT_STATUS.FT_DEVICE_NOT_OPENED;
            open = true;
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS Close()
        {
            open = false;
            answers.Clear();
            return FT_STATUS.FT_OK;
        }

        FT_STATUS Status()
        {
            return open ? FT_STATUS.FT_OK : FT_STATUS.FT_DEVICE_NOT_OPENED;
        }

        public FT_STATUS ResetDevice() { return Status(); }
        public FT_STATUS SetCharacters(byte eventChar, bool eventEnable, byte errorChar, bool errorEnable) { return Status(); }
        public FT_STATUS SetTimeouts(uint readTimeout, uint writeTimeout) { return Status(); }
        public FT_STATUS SetLatency(byte latency) { return Status(); }
        public FT_STATUS SetBitMode(byte mask, byte mode) { return Status(); }

        public FT_STATUS Write(byte[] data, int count, ref uint written)
        {
            return Write(data, (uint)count, ref written);
        }

        // Runs the MPSSE commands in the first count bytes and queues their answers
        public FT_STATUS Write(byte[] data, uint count, ref uint written)
        {
            if (!open)
                return FT_STATUS.FT_DEVICE_NOT_OPENED;
            uint i = 0;
            while (i < count)
            {
                byte op = data[i++];
                switch (op)
                {
                    case 0x80: SetLowPins(data[i]); i += 2; break;
                    case 0x82: case 0x86: i += 2; break;
                    case 0x81: answers.Enqueue(ReadLowPins()); break;
                    case 0x8A: case 0x97: case 0x8D: case 0x85: break;
                    case 0x10:
                        {
                            uint length = data[i] + 256u * data[i + 1] + 1;
                            for (uint k = 0; k < length; k++)
                                ToIC(data[i + 2 + k]);
                            i += 2 + length;
                            break;
                        }
                    case 0x24:
                        {
                            uint length = data[i] + 256u * data[i + 1] + 1;
                            for (uint k = 0; k < length; k++)
                                answers.Enqueue(reply.Count > 0 ? reply.Dequeue() : (byte)0x00);
                            i += 2;
                            break;
                        }
                    default: answers.Enqueue(0xFA); answers.Enqueue(op); break;
                }
            }
            written = count;
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS Read(byte[] buffer, uint count, ref uint read)
        {
            if (!open)
                return FT_STATUS.FT_DEVICE_NOT_OPENED;
            read = 0;
            while (read < count && answers.Count > 0)
                buffer[read++] = answers.Dequeue();
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS GetRxBytesAvailable(ref uint count)
        {
            if (!open)
                return FT_STATUS.FT_DEVICE_NOT_OPENED;
            count = (uint)answers.Count;
            return FT_STATUS.FT_OK;
        }

        // bit0 CLK, bit1 SDI, bit2 SDO, bit3 SEN, bit4 STB out; bit5 NFAULT, bit6 NBUSY, bit7 ALARM in
        byte ReadLowPins()
        {
            return (byte)((lowPins & 0x1B) | (refused ? 0x00 : 0x20) | 0xC0);
        }

        void SetLowPins(byte value)
        {
            bool senHigh = (lowPins & 0x08) != 0;
            if (!senHigh && (value & 0x08) != 0)
            {
                frame.Clear();
                reply.Clear();
                bitCount = 0;
                refused = false;
            }
            else if (senHigh && (value & 0x08) != 0 && (lowPins & 0x01) != 0 && (value & 0x01) == 0)
            {
                bits = (bits << 1) | ((value >> 1) & 1);
                if (++bitCount == 8)
                {
                    ToIC((byte)bits);
                    bitCount = 0;
                }
            }
            lowPins = value;
        }

        int CommandLength()
        {
            if (frame.Count < 2)
                return int.MaxValue;
            if ((frame[1] & 0x80) == 0)
                return 5;
            return (frame[1] & 0x01) != 0 ? 4 : 3;
        }

        // One byte reaches the IC; the command is taken when its last byte is in
        void ToIC(byte value)
        {
            if ((lowPins & 0x08) == 0 || frame.Count >= CommandLength())
                return;
            frame.Add(value);
            if (frame.Count < CommandLength())
                return;
            if (Crc(frame, frame.Count - 1) != frame[frame.Count - 1])
            {
                refused = true;
                return;
            }
            int device = frame[0] & 0x0F, reg = (frame[1] >> 1) & 0x1F;
            if ((frame[1] & 0x80) == 0)
            {
                int first = device == 0 ? 1 : device, last = device == 0 ? 15 : device;   // 0 = all devices
                for (int d = first; d <= last; d++)
                    registers[d, reg] = (ushort)(frame[2] << 8 | frame[3]);
                return;
            }
            int count = (frame[1] & 0x01) != 0 ? frame[2] + 1 : 1;
            List<byte> data = new List<byte>();
            for (int r = reg; r < reg + count; r++)
            {
                ushort value16 = r < 32 ? registers[device, r] : (ushort)0;
                data.Add((byte)(value16 >> 8));
                data.Add((byte)value16);
            }
            data.Add(Crc(data, data.Count));
            foreach (byte b in data)
                reply.Enqueue(b);
        }

        // CRC-8, polynomial 0xD5, initial 0x00, MSB first
        static byte Crc(List<byte> data, int count)
        {
            int crc = 0;
            for (int i = 0; i < count; i++)
            {
                crc ^= data[i];
                for (int b = 0; b < 8; b++)
                    crc = ((crc & 0x80) != 0 ? (crc << 1) ^ 0xD5 : crc << 1) & 0xFF;
            }
            return (byte)crc;
        }
    }
}
