/*
 * Checks how WelcomeInfo ranks its top failures for the dashboard.
 */
using System.Collections.Generic;
using EvriLin;
using Xunit;

namespace RoboTests.Tests
{
    public class EvriLinTests
    {
        [Fact]
        public void Dashboard_ranks_failures_by_total_and_leaves_out_message_zero()
        {
            var robot = new WelcomeInfo
            {
                TopFalures = new List<TopFalure>
                {
                    new TopFalure { MessageId = 4, Total = 2, MessageText = "Lift" },
                    new TopFalure { MessageId = 0, Total = 9, MessageText = "No message" },
                    new TopFalure { MessageId = 7, Total = 5, MessageText = "No wire" },
                },
            };

            // Ranked by Total descending with message 0 left out: index 0 is message 7 (total 5)
            // and index 1 is message 4 (total 2); index 2 is past the end, giving -1 and "None".
            Assert.Equal("No wire", robot.GetFalureText(0));
            Assert.Equal(2, robot.GetFalureCount(1));
            Assert.Equal(-1, robot.GetFalureCount(2));
            Assert.Equal("None", robot.GetFalureText(2));
        }
    }
}
