/*
 * Holds one log4net logger, created once in the static constructor and shared by WabWriter and its
 * factory.
 */
using TORTEZA.SysMessagingItems;
using log4net;
using WABLib;

namespace TORTEZA.WabWriter
{
    internal class MessageClass
    {
        internal static ILog ObjLogger;

        static MessageClass()
        {
            ObjLogger = LogManager.GetLogger("");
        }
    }
}
