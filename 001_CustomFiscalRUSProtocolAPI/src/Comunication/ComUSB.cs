/*
 * Declares ComUSB, a class with no fields or behaviour beyond a parameterless constructor.
 */
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Custom.Fiscal.RUSProtocolAPI.Comunication
{
    [Obfuscation(Feature = "preserve-name-binding")]
    internal class ComUSB
    {
        public ComUSB()
        {

        }
    }
}
