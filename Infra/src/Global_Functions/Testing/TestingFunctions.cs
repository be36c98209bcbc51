/*
 * Converts a test device, or its device-type and robot-type pair, into a numeric device ID. The
 * TestDevice overload reads both properties and passes them to the two-argument overload, so one
 * switch holds the whole mapping. Robot splits into IDs 1 and 2 by robot type, and each other
 * listed type maps to a single ID from 3 to 12.
 */
using Infra.Testing;

namespace Infra.Global_Functions.Testing
{
    public static class TestingFunctions
    {
        /// <summary>
        /// Example: a TestDevice whose type is Robot and whose robot type is RT yields 2.
        /// </summary>
        public static int GetDeviceID(TestDevice testDevice)
        {
            // testDevice must be non-null.
            return GetDeviceID(testDevice.TestDeviceType, testDevice.DeviceRobotType);
        }

        /// <summary>
        /// Maps a device type to a fixed numeric ID and returns 0 for unlisted types.
        /// </summary>
        public static int GetDeviceID(DeviceType deviceType, RobotType robotType)
        {
            int result = 0;
            switch (deviceType)
            {
                case DeviceType.Robot:
                    // A Robot whose robot type is neither RK nor RT keeps 0.
                    if (robotType == RobotType.RK)
                        result = 1;
                    else if (robotType == RobotType.RT)
                        result = 2;
                    break;
                case DeviceType.Ate:
                    result = 3;
                    break;
                case DeviceType.Docking_station:
                    result = 4;
                    break;
                case DeviceType.Mulitimeter:
                    result = 5;
                    break;
                case DeviceType.Gsm:
                    result = 6;
                    break;
                case DeviceType.Mulitimeter2:
                    result = 7;
                    break;
                case DeviceType.GsmJalvemex:
                    result = 8;
                    break;
                case DeviceType.Cobot:
                    result = 9;
                    break;
                case DeviceType.BLE5:
                    result = 10;
                    break;
                // Robot2 gets ID 11 regardless of robotType.
                case DeviceType.Robot2:
                    result = 11;
                    break;
                // Each multimeter type gets its own ID: Mulitimeter gives 5, Mulitimeter2 gives 7
                // and MultimeterU1232A gives 12.
                case DeviceType.MultimeterU1232A:
                    result = 12;
                    break;
            }
            return result;
        }
    }
}
