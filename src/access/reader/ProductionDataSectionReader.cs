/*
 * Reads the production data section, a run of type-length-value blocks, and fills one
 * ProductionDataSection. Each block's type picks the field: types 1 to 9 are known and any other
 * type is skipped. The result is always Success, and a field stays null when its block is absent.
 */
using System.Linq;
using ElineApp.common;

namespace ElineApp.access.reader
{
    /// <summary>
    /// Used to read Eline platform production data
    /// </summary>
    internal class ProductionDataSectionReader : IReader
    {
        /// <summary>
        /// Read Eline platform production data section
        /// </summary>
        /// <param name="connector">Used Connector</param>
        /// <returns>Production data section</returns>
        public IResult Read(IConnector connector)
        {

            var rawData = connector.GetSection(SectionId.ProdData).ToList();
            var s = new ProductionDataSection();
            // The loop advances by each block's BlockLength, which is four header bytes plus the
            // data actually read, so a header length field of 10 moves i forward by 10.
            for(var i=0; i<rawData.Count; )
            {
                var block = Block.InstanceFromBytes(rawData.ToArray(), i);
                // An empty data block ends parsing. This covers a header length of 4 or less and
                // fewer than four bytes left for a header, since both give zero data; because
                // every block that continues the loop has data, i always grows by at least 5.
                if(block.Data.Length==0)
                {
                    break;
                }
                if (block.Header.Type == 1)
                {
                    s.Asn = BitConversionHelper.ToAsciiString(block.Data);
                }
                else if(block.Header.Type==2)
                {
                    s.HwVersion = BitConversionHelper.ToAsciiString(block.Data);
                }
                else if (block.Header.Type == 3)
                {
                    s.FabricationDate = BitConversionHelper.ToAsciiString(block.Data);
                }
                else if (block.Header.Type == 4)
                {
                    // The serial number is rendered as hex digits with no separator rather than as
                    // text.
                    s.SerialNumber = BitConversionHelper.ToHexString(block.Data, "");
                }
                else if (block.Header.Type == 5)
                {
                    s.Info4636 = BitConversionHelper.ToAsciiString(block.Data);
                }
                else if (block.Header.Type == 6)
                {
                    s.ProductionInformation = BitConversionHelper.ToAsciiString(block.Data);
                }
                else if (block.Header.Type == 7)
                {
                    s.FwVersion = BitConversionHelper.ToAsciiString(block.Data);
                }
                else if (block.Header.Type == 8)
                {
                    s.BooterVerstion = BitConversionHelper.ToAsciiString(block.Data);
                }
                else if (block.Header.Type == 9)
                {
                    // Two 16-bit values are joined with a dot, so 1 and 2 give 1.2.
                    var value1 = BitConversionHelper.ToInt16(block.Data, 0);
                    var value2 = BitConversionHelper.ToInt16(block.Data, 2);
                    s.EepromVersion = string.Format("{0}.{1}", value1, value2);
                }
                i += block.BlockLength;
            }
            return new BasicResult(ResultType.Success) { ResultValue = s };
        }
    }
}
