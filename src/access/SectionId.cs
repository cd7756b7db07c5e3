/*
 * Numeric codes for sections passed to IConnector.GetSection, currently only production data.
 */
namespace ElineApp.access
{
    enum SectionId
    {
        ProdData = 0x01
    }
}
