/*
 * Links a BIT message ID to a cobot command ID and its command object.
 */
using Infra.DatabaseObjects;
using Newtonsoft.Json;

namespace Infra.Testing
{
    public class BITCobotCommand
    {
        public int BITMessageID;
        public int CobotCommandID;
        public CobotCommandBase CobotCommand;
    }
}
