using System;
using Infra;
using log4net;

namespace Server.ConnectionSM
{
    /// <summary>
    /// What the connection states share: the device being connected, what the search found and
    /// the state left last.
    /// </summary>
    public class ConnectionData
    {
        public ILog Logger { get; set; }

        public DeviceTypeAPI Device { get; set; }

        public RobotType FoundRobotType { get; set; }

        public string ConnectionPortName { get; set; }

        public States.IState PrevState { get; set; }

        /// <summary>
        /// How long one search round looks for the device (10 s = 20 ticks of 500 ms).
        /// </summary>
        public TimeSpan ReconnectionTimeout { get; set; } = TimeSpan.FromSeconds(10);
    }
}
