/*
 * Sends a factory-default command of the chosen type through the given RobotAPI and returns that
 * call's result as is.
 */
using Infra;
using Prism.Events;
using Server.Scheduler;
using static Infra.Events.EventManager;

namespace Server.Activities.Robot
{
    public static class FactoryDefaultActivity
    {
        /// <summary>
        /// Unlike the type and telemetry activities, this makes a single attempt with no retry
        /// loop.
        /// </summary>
        public static bool Execute(RobotAPI robotAPI, FactoryDefaultType factoryDefaultType,int maxWaitingTime = 3000)
        {            

            // This waits up to maxWaitingTime milliseconds, 3000 by default.
            return robotAPI.RobotSendFactoryDefault(factoryDefaultType, true, maxWaitingTime);

        }
    }
}
