using System;
using System.Linq;

namespace ElineApp.access
{
    /// <summary>
    /// Used to handle block header data
    /// </summary>
    internal class BlockHeader
    {
        /// <summary>
        /// Header length
        /// </summary>
        public const short HEADER_LENGTH = 4;

        /// <summary>
        /// Offset from bytes to get length value
        /// </summary>
        private const short LENGTH_OFFSET = 2;

        /// <summary>
        /// Offset from bytes to get type value
        /// </summary>
        private const short TYPE_OFFSET = 0;


        /// <summary>
        /// Block type
        /// </summary>
        public short Type { get; set; }

        /// <summary>
        /// Data length in blocks
        /// </summary>
        public short DataLength { get; set; }

        /// <summary>
        /// Constructor : Instanciate a block header with type information and corresponding data length
        /// </summary>
        /// <param name="type">Block type</param>
        /// <param name="dataLength">Data length</param>
        public BlockHeader(short type, short dataLength)
        {
            Type = type;
            DataLength = dataLength;
        }

        /// <summary>
        /// Constructor : Instanciate a block header with default value
        /// </summary>
        public BlockHeader() : this(0, 0) { }

        /// <summary>
        /// Instanciate a block header with full block header raw data
        /// </summary>
        /// <param name="allData">Block full data</param>
        /// <param name="offset">Start position from the given data</param>
        /// <returns></returns>
        public static BlockHeader InstanceFromBytes(byte[] allData, int offset)
        {
            var b = new BlockHeader();

            // When fewer than 4 bytes remain, the result is type 0 with length 0, which the
            // readers treat as an empty block.
            if (allData.Length < offset + HEADER_LENGTH)
            {
                return b;
            }

            // Type is in bytes 0-1 and length in bytes 2-3, both counted from offset.
            b.Type = BitConversionHelper.ToInt16(allData, offset + TYPE_OFFSET);
            // The length field on the wire includes the 4-byte header. For example, 10 gives
            // DataLength 6, and values below 4 give 0.
            var length = BitConversionHelper.ToInt16(allData, offset + LENGTH_OFFSET);

            //datalength must no be negative
            b.DataLength = (short)Math.Max(0, length - HEADER_LENGTH);

            return b;
        }

        /// <summary>
        /// Get Bytes from block header
        /// </summary>
        public byte[] GetBytes()
        {
            // This mirrors InstanceFromBytes by writing header plus data as the length. DataLength
            // 6 goes out as 10.
            return BitConversionHelper.ToByteArray(Type).Concat(BitConversionHelper.ToByteArray((short)(HEADER_LENGTH + DataLength))).ToArray();
        }
    }
}
