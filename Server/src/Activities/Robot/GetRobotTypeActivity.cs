/*
 * Asks the robot for its type up to retries times, stopping at the first answer other than
 * RobotType.None.
 */
using Infra;
using Infra.RobotObjects;
using System.ServiceModel.Channels;
using Infra.GlobalVariables;
using System.ServiceModel.Configuration;
using Infra.Events;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SolnoTo;
using Server.Workflows;
using Prism.Events;
using static Infra.Events.EventManager;
using DalneRel;
using System.Drawing.Imaging;
using Server.Scheduler;
using static Infra.GlobalFunctions;
using Server.Workflows.RobotWorkflows;

namespace Server.Activities.Robot
{
	public static class GetRobotTypeActivity
    {       
        public static RobotType Execute(int retries = 1)
        {
            RobotType robotType = RobotType.None;
            
            for(int i = 0; i < retries; i++)
            {
                robotType = Manager.Robot_get_type(false, 500);

                if (robotType != RobotType.None)
                    break;
            }
            
            // None comes back when every attempt fails, and also when retries is zero or negative,
            // because the loop then never calls the robot.
            return robotType;
        }
    }
}
