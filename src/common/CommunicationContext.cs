/*
 * Bundles the device connector and the Device model that the port commands use.
 */
using ElineApp.access;
using ElineApp.model;

namespace ElineApp.common
{
    class CommunicationContext : IContext
    {
        public IConnector Connector { get; set; }

        public Device Device { get; set; }
    }
}
