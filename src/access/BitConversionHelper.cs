/*
 * Converts between big-endian byte sequences and .NET integers, and turns byte arrays into text.
 * The integer methods reverse the bytes because BitConverter reads and writes in host order, which
 * on a little-endian machine puts the least significant byte first.
 */
using System;
using System.Linq;
using System.Text;
using System.IO.Ports;


namespace ElineApp.access
{
    static class BitConversionHelper
    {
        public static short ToInt16(byte[] value, int startIndex)
        {
            // Takes two bytes starting at startIndex. If fewer remain, BitConverter throws.
            // Example: {0x01, 0x02} is reversed to {0x02, 0x01}, which gives 0x0102 = 258 on a
            // little-endian host.
            var bytes = value.Skip(startIndex).Take(2);

            // reverse bytes
            bytes = bytes.Reverse();
            
            return BitConverter.ToInt16(bytes.ToArray(), 0);
        }

        public static int ToInt(byte[] value, int startIndex)
        {
            var bytes = value.Skip(startIndex).Take(4);

            // reverse bytes
            bytes = bytes.Reverse();

            return BitConverter.ToInt32(bytes.ToArray(), 0);
        }

        public static string ToAsciiString(byte[] value)
        {
            // Decodes with Encoding.Default and removes every NUL character, so zero padding never
            // shows up in the string.
            return Encoding.Default.GetString(value).Replace("\0", String.Empty);
        }

        public static string ToHexString(byte[] value, string separator = "")
        {
            // Two digits a byte, so 0x01 0x0A becomes "010A".
            return string.Join(separator,
                               value.Select(v => string.Format("{0:X2}", v))
                );
        }

        public static byte[] ToByteArray(short value)
        {
            // Gives big-endian output, so 258 becomes {0x01, 0x02}. This is the reverse of
            // ToInt16.
            return BitConverter.GetBytes(value).Reverse().ToArray();
        }

        public static byte[] ToByteArray(int value)
        {
            return BitConverter.GetBytes(value).Reverse().ToArray();
        }
    }
}
