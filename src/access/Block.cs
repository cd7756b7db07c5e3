using System.Linq;

namespace ElineApp.access
{
    /// <summary>
    /// Used to handle blocks data
    /// </summary>
    internal class Block
    {
        /// <summary>
        /// Block header
        /// </summary>
        public BlockHeader Header { get; set; }

        /// <summary>
        /// Block data
        /// </summary>
        public byte[] Data { get; set; }

        /// <summary>
        /// Full length of the block (header + data)
        /// </summary>
        public short BlockLength { get { return (short)(BlockHeader.HEADER_LENGTH + Data.Length); } }

        /// <summary>
        /// Constructor : Instanciate a block with default value 
        /// </summary>
        public Block()
        {
            // Empty data lets BlockLength return HEADER_LENGTH (4) before anything is assigned.
            // Header stays null until set, so GetBytes needs it assigned first.
            Data = new byte[0];
        }

        /// <summary>
        /// Constructor : Instanciate a block with type information and corresponding data
        /// </summary>
        /// <param name="type">Block type</param>
        /// <param name="data">Block data</param>
        public Block(short type, byte[] data)
        {
            // The header keeps only the data length, and GetBytes adds HEADER_LENGTH back. The
            // short cast wraps data longer than 32767 bytes.
            Header = new BlockHeader(type, (short)data.Length);
            Data = data;
        }

        /// <summary>
        /// Instanciate a block with full block raw data
        /// </summary>
        /// <param name="allData">Block full data</param>
        /// <param name="offset">Start position from the given data</param>
        /// <returns></returns>
        public static Block InstanceFromBytes(byte[] allData, int offset)
        {
            var b = new Block { Header = BlockHeader.InstanceFromBytes(allData, offset) };
            // Take stops at the end of the array. A truncated reply gives fewer bytes than
            // DataLength: if the header claims 12 but only 6 remain, Data has 6 bytes.
            b.Data = allData.Skip(offset + BlockHeader.HEADER_LENGTH).Take(b.Header.DataLength).ToArray();
            return b;
        }

        /// <summary>
        /// Get Bytes from block
        /// </summary>
        public byte[] GetBytes()
        {
            return Header.GetBytes().Concat(Data).ToArray();
        }
    }
}
