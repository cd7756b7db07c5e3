using System;

namespace ElineApp.access
{
    /// <summary>
    /// Define an exception for connection
    /// </summary>
    internal class ConnectorException : ApplicationException
    {
        /// <summary>
        /// Both arguments are optional. Connector uses this type to wrap driver errors, so callers
        /// catch one exception type.
        /// </summary>
        public ConnectorException(string message = null, Exception innerException = null)
            : base(message, innerException)
        {

        }
    }
}
