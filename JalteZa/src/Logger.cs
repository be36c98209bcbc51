/*
 * Exposes one log4net logger through a static field. It stays null until assigned.
 */
using log4net;

namespace JalteZa
{
    public static class Logger
    {
        public static ILog Log;
    }
}
