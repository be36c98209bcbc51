/*
 * Concrete subclass of CobotCommandBase that adds no members of its own.
 */
using Infra.DatabaseObjects;
using Newtonsoft.Json;

namespace Infra.Testing
{
    public class CobotCommand : CobotCommandBase
    {
    }
}
