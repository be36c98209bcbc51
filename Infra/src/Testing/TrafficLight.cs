/*
 * Relay setup for a traffic light: an ID, an enable flag and one relay index per colour.
 */
using System;

namespace Infra.Testing
{
    [Serializable]
    public class TrafficLight
    {
        public int TrafficLightID;

        public bool Enable;

        public int redRelayIndex;

        public int yellowRelayIndex;

        public int greenRelayIndex;

        /// <summary>
        /// By default the light is enabled, with red, yellow and green on relays 1, 2 and 3.
        /// </summary>
        public TrafficLight()
        {
            TrafficLightID = 0;
            Enable = true;
            redRelayIndex = 1;
            yellowRelayIndex = 2;
            greenRelayIndex = 3;
        }
    }
}
