/*
 * Numeric codes naming configuration blocks and block types used with a connector.
 */
namespace ElineApp.access
{
    enum BlockId
    {
        Port = 784,
        Sbus = 800,
        StationNumber = 816,
        Modbus = 864
    }
    enum BlockType
    {
        Block = 22,
        Section = 19
    }
}
