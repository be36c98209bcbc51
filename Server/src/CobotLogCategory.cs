/*
 * Adds a log4net level named COBOT, valued 80101, which ranks above Error (70000), and an ILog
 * extension that writes messages at it.
 */
using log4net.Core;
namespace Server
{
    public static class CobotLogCategory
    {
        public static readonly Level CobotLevel = new Level(80101, "COBOT");
        public static void Cobot(this log4net.ILog log, string cobotMessage) => log.Logger.Log(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType, CobotLevel, cobotMessage, null);
    }
}
