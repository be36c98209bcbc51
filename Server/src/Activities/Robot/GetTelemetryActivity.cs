/*
 * Requests robot telemetry up to retries times, pausing 100 ms after every attempt including a
 * successful one; retries of zero or less returns false.
 */
using Infra;
using Prism.Events;
using Server.Scheduler;
using static Infra.Events.EventManager;

namespace Server.Activities.Robot
{
	public static class GetTelemetryActivity
	{
		public static bool Execute(int retries = 1)
		{
			bool success = false;

			for (int i = 0; i < retries; i++)
			{
				success = Manager.Get_robot_telemetry(true, 500);

				System.Threading.Thread.Sleep(100);
				
                if(success)
					break;
			}

            return success;
        }
    }
}
