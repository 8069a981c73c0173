/*
 * Serializable exception type whose only constructor takes no message or inner exception.
 */
using System;

namespace Custom.Fiscal.RUSProtocolAPI
{
    [Serializable]
    public class RUSProtocolException : Exception
    {
        public RUSProtocolException()
        { }
    }
}
