// Stand-in for the maker's S-Bus driver wrapper and the eline platform behind it (a device): the
// platform's blocks, system info and registers are kept in memory. Only the members ElineApp calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ElveRo.SCommWrapper
{
    public class SCommErrorException : Exception
    {
        public SCommErrorException(string message) : base(message) { }
    }

    public struct tagREQSTATION
    {
        public int FdlStation;
        public int SbusStation;
    }

    public struct tagPCDOPENDATA
    {
        public string Channel;
        public int Cpu;
        public tagREQSTATION ReqStation;
        public int bAutoStn;
        public int Retry;
        public bool bDontClose;
        public bool bPguMode;
        public string PhoneNumber;
        public int CountryCode;
        public int AreaCode;
        public string Location;
        public int bUseDialing;
        public string DeviceName;
        public int Port;
        public int Protocol;
        public int TnDelay;
        public int TsDelay;
        public int Timeout;
        public int dwType;
    }

    public interface ISComm
    {
        void PcdConnectChannel(ref uint channel, ref tagPCDOPENDATA openData, uint flags, IntPtr window);
        void PcdDisconnectChannel(uint channel, uint flags, IntPtr window);
        void PcdComUnloadDrv(bool force);
        void PcdRDBDataStream(uint channel, uint blockType, uint id, ref uint bufferSize, ref byte buffer, uint flags, object callback);
        void PcdWRBDataStream(uint channel, uint blockType, uint id, uint length, byte[] data, uint flags, object callback);
        byte[] PcdRdSystemInfo(uint channel, uint infoType, byte[] data);
        uint[] PcdRdRTC(uint channel, uint type, uint address, uint count);
    }

    /// <summary>
    /// The driver with one platform attached. It starts as a supported platform with two ports,
    /// the second of them enabled.
    /// </summary>
    public class CSComm : ISComm
    {
        private readonly Dictionary<Tuple<uint, uint>, byte[]> streams = new Dictionary<Tuple<uint, uint>, byte[]>();
        private readonly Dictionary<uint, uint> registers = new Dictionary<uint, uint>();
        private uint openChannel;

        public bool Attached { get; set; }
        public string FirmwareVersion { get; set; }
        public byte PlatformId { get; set; }

        public static ISComm CreateObject(string baseDirectory)
        {
            return new CSComm();
        }

        public CSComm()
        {
            Attached = true;
            FirmwareVersion = "1.08.02";
            PlatformId = 13;
            // port id, auto-baud, enabled, protocol, baud rate (4 bytes big-endian)
            SetStream(22, 784, Block(784, 0, 1, 0, 1, 0, 0, 0x25, 0x80, 1, 0, 1, 3, 0, 0, 0x96, 0));
            // port id, 0, Tn (2 bytes), Ts (2 bytes), 0, 0
            SetStream(22, 800, Block(800, 0, 0, 0, 5, 0, 6, 0, 0, 1, 0, 0, 3, 0, 4, 0, 0));
            // port, mode, parity, frame delay, char delay, address, baud rate: 4 bytes each
            SetStream(22, 864, Block(864, 0, 0, 0, 0, 0, 0, 0, 1, 0, 0, 0, 2, 0, 0, 0, 10, 0, 0, 0, 5, 0, 0, 0, 1, 0, 0, 0x96, 0));
            // station number, last writer, 0, 0
            SetStream(22, 816, Block(816, 42, 1, 0, 0));
            SetStream(19, 1, Block(1, (byte)'P', (byte)'C', (byte)'D', (byte)'1')
                .Concat(Block(4, 0x01, 0x0A, 0xB2)).Concat(Block(9, 0, 1, 0, 3)).ToArray());
            SetRegister(627, 99);
        }

        public void SetStream(uint blockType, uint id, byte[] data)
        {
            streams[Tuple.Create(blockType, id)] = data;
        }

        public void SetRegister(uint address, uint value)
        {
            registers[address] = value;
        }

        /// <summary>
        /// A block as the platform stores it: type and full length (header included), both
        /// 16-bit big-endian, then the data.
        /// </summary>
        private static byte[] Block(int type, params byte[] data)
        {
            var length = data.Length + 4;
            return new[] { (byte)(type >> 8), (byte)type, (byte)(length >> 8), (byte)length }.Concat(data).ToArray();
        }

        private void CheckChannel(uint channel)
        {
            if (channel == 0 || channel != openChannel)
            {
                throw new SCommErrorException("Channel not open");
            }
        }

        public void PcdConnectChannel(ref uint channel, ref tagPCDOPENDATA openData, uint flags, IntPtr window)
        {
            if (!Attached)
            {
                throw new SCommErrorException("No platform attached to " + openData.Channel);
            }
            openChannel = channel = 1;
        }

        public void PcdDisconnectChannel(uint channel, uint flags, IntPtr window)
        {
            CheckChannel(channel);
            openChannel = 0;
        }

        public void PcdComUnloadDrv(bool force)
        {
            openChannel = 0;
        }

        public unsafe void PcdRDBDataStream(uint channel, uint blockType, uint id, ref uint bufferSize, ref byte buffer, uint flags, object callback)
        {
            CheckChannel(channel);
            byte[] stream;
            if (!streams.TryGetValue(Tuple.Create(blockType, id), out stream))
            {
                throw new SCommErrorException(string.Format("No data stream {0} of type {1}", id, blockType));
            }
            var reply = new byte[] { 0, 0, 0, PlatformId }.Concat(stream).Take((int)bufferSize).ToArray();
            fixed (byte* target = &buffer)
            {
                for (var i = 0; i < reply.Length; i++)
                {
                    target[i] = reply[i];
                }
            }
            bufferSize = (uint)reply.Length;
        }

        public void PcdWRBDataStream(uint channel, uint blockType, uint id, uint length, byte[] data, uint flags, object callback)
        {
            CheckChannel(channel);
            SetStream(blockType, id, data.Skip(4).Take((int)length - 4).ToArray());
        }

        public byte[] PcdRdSystemInfo(uint channel, uint infoType, byte[] data)
        {
            CheckChannel(channel);
            return Encoding.ASCII.GetBytes("eline\0" + FirmwareVersion + "\0");
        }

        public uint[] PcdRdRTC(uint channel, uint type, uint address, uint count)
        {
            CheckChannel(channel);
            var values = new uint[count];
            for (uint i = 0; i < count; i++)
            {
                registers.TryGetValue(address + i, out values[i]);
            }
            return values;
        }
    }
}
