/*
 * Defines Prism PubSubEvent types and their payloads, which carry test-run state from the code
 * running BITs and tests to any subscriber. The payloads cover loaded definitions (BITs with
 * suggested actions, tests with devices and hash tags), calibration states, and each stage of a
 * run: start, loop update, command start, delay, end, cancel, timeout and test end. Each payload
 * class only copies its constructor arguments into properties with private setters, so no property
 * can be reassigned after publishing. Lists and dictionaries are stored as the same instances the
 * publisher passed, so changes made through them are seen by every holder.
 */
using Infra.Testing;
using Prism.Events;
using System.Collections.Generic;

namespace Infra.Events
{
    /// <summary>
    /// The BIT definitions and their suggested actions were loaded.
    /// </summary>
    public class BITPropertiesEvent : PubSubEvent<BITPropertiesEventArgs> { }

    /// <summary>
    /// Neither list is checked or copied, so null is accepted and the publisher and all subscribers
    /// share the same list objects.
    /// </summary>
    public class BITPropertiesEventArgs
    {
        public List<BIT> BITList { get; private set; }
        public List<TestSuggestedAction> SuggestedActions { get; private set; }

        public BITPropertiesEventArgs(List<BIT> bitList, List<TestSuggestedAction> suggestedActions)
        {
            BITList = bitList;
            SuggestedActions = suggestedActions;
        }
    }

    /// <summary>
    /// The tests, the devices they use and their hash tags were loaded.
    /// </summary>
    public class TestsPropertiesEvent : PubSubEvent<TestsPropertiesEventArgs> { }

    public class TestsPropertiesEventArgs
    {
        public List<Test> Tests { get; private set; }
        /// <summary>
        /// PrivateTests is a second list of the same Test type, kept apart from Tests; nothing here
        /// keeps the two lists disjoint.
        /// </summary>
        public List<Test> PrivateTests { get; private set; }
        public List<TestDevice> TestDevices { get; private set; }
        /// <summary>
        /// Hash tags travel as plain strings, with no link back to the tests that use them.
        /// </summary>
        public List<string> HashTags { get; private set; }

        public TestsPropertiesEventArgs(List<Test> tests, List<Test> privateTests, List<TestDevice> testDevices, List<string> hashTags)
        {
            Tests = tests;
            PrivateTests = privateTests;
            TestDevices = testDevices;
            HashTags = hashTags;
        }
    }

    /// <summary>
    /// The result of a BIT command that ran.
    /// </summary>
    public class BitTestResultsEvent : PubSubEvent<BitTestResultsEventArgs> { }

    public class BitTestResultsEventArgs
    {
        /// <summary>
        /// The property has the same name as its type, so inside this class BIT means the property
        /// in expressions and the type in declarations, as in the constructor below.
        /// </summary>
        public BIT BIT { get; private set; }
        public TestCommand Command { get; private set; }

        public BitTestResultsEventArgs(BIT bit, TestCommand command)
        {
            BIT = bit;
            Command = command;
        }
    }

    /// <summary>
    /// The calibration states of the robot, by calibration id.
    /// </summary>
    public class CalibrationStateEvent : PubSubEvent<CalibrationStateEventArgs> { }

    public class CalibrationStateEventArgs
    {
        /// <summary>
        /// The key is the calibration id and the value its state; the dictionary is the publisher's
        /// own instance.
        /// </summary>
        public Dictionary<int, bool> CalibrationStates { get; private set; }

        public CalibrationStateEventArgs(Dictionary<int, bool> calibrationStates)
        {
            CalibrationStates = calibrationStates;
        }
    }

    /// <summary>
    /// The payload holds only the Test, and TestEndEventArgs has the same shape, so a subscriber
    /// can tell start from end only by which event it subscribed to.
    /// </summary>
    public class TestStartedEvent : PubSubEvent<TestStartedEventArgs> { }

    public class TestStartedEventArgs
    {
        public Test Test { get; private set; }

        public TestStartedEventArgs(Test test)
        {
            Test = test;
        }
    }

    public class TestEndEvent : PubSubEvent<TestEndEventArgs> { }

    public class TestEndEventArgs
    {
        public Test Test { get; private set; }

        public TestEndEventArgs(Test test)
        {
            Test = test;
        }
    }

    /// <summary>
    /// A loop of the test started over.
    /// </summary>
    public class TestLoopUpdateEvent : PubSubEvent<TestLoopUpdateEventArgs> { }

    public class TestLoopUpdateEventArgs
    {
        public Test Test { get; private set; }
        /// <summary>
        /// Both counters are unchecked ints passed in loop-then-cycle order, and swapping the two
        /// arguments still compiles.
        /// </summary>
        public int Test_loop { get; private set; }
        public int Test_cycle { get; private set; }

        public TestLoopUpdateEventArgs(Test test, int test_loop, int test_cycle)
        {
            Test = test;
            Test_loop = test_loop;
            Test_cycle = test_cycle;
        }
    }

    public class TestCommandStartedEvent : PubSubEvent<TestCommandStartedEventArgs> { }

    public class TestCommandStartedEventArgs
    {
        public Test Test { get; private set; }
        /// <summary>
        /// IsSubTest is also carried by the delay and cancel payloads, so subscribers can handle
        /// those stages of a sub-test apart from the top-level test.
        /// </summary>
        public bool IsSubTest { get; private set; }

        public TestCommandStartedEventArgs(Test test, bool isSubTest)
        {
            Test = test;
            IsSubTest = isSubTest;
        }
    }

    /// <summary>
    /// The delay after a command is running.
    /// </summary>
    public class TestCommandDelayEvent : PubSubEvent<TestCommandDelayEventArgs> { }

    public class TestCommandDelayEventArgs
    {
        public Test Test { get; private set; }
        public bool IsSubTest { get; private set; }

        public TestCommandDelayEventArgs(Test test, bool isSubTest)
        {
            Test = test;
            IsSubTest = isSubTest;
        }
    }

    public class TestCommandEndEvent : PubSubEvent<TestCommandEndEventArgs> { }

    public class TestCommandEndEventArgs
    {
        /// <summary>
        /// Unlike the start and delay payloads, this one carries only the command and not the Test
        /// or the IsSubTest flag.
        /// </summary>
        public TestCommand Command { get; private set; }

        public TestCommandEndEventArgs(TestCommand command)
        {
            Command = command;
        }
    }

    /// <summary>
    /// The test was cancelled at Command and Param.
    /// </summary>
    public class TestCanceledEvent : PubSubEvent<TestCanceledEventArgs> { }

    public class TestCanceledEventArgs
    {
        public Test Test { get; private set; }
        public TestCommand Command { get; private set; }
        /// <summary>
        /// The constructor takes Param without a check, so it is null whenever the publisher passes
        /// null.
        /// </summary>
        public TestCommandParam Param { get; private set; }
        public bool IsSubTest { get; private set; }

        public TestCanceledEventArgs(Test test, TestCommand command, TestCommandParam param, bool isSubTest)
        {
            Test = test;
            Command = command;
            Param = param;
            IsSubTest = isSubTest;
        }
    }

    /// <summary>
    /// Countdown of the sampling timeout: Start when sampling begins, End when it is over, and
    /// neither while it runs. Elapsed is in milliseconds.
    /// </summary>
    public class TestTimeoutEvent : PubSubEvent<TestTimeoutEventArgs> { }

    public class TestTimeoutEventArgs
    {
        /// <summary>
        /// Start and End are independent flags, and the rule from the summary is not enforced here,
        /// so both can be true; for example, a mid-countdown update after 1.5 s has both false and
        /// Elapsed 1500.
        /// </summary>
        public bool Start { get; private set; }
        public bool End { get; private set; }
        /// <summary>
        /// Timeout is a double while Elapsed is an int, so comparing them mixes the two types.
        /// </summary>
        public double Timeout { get; private set; }
        public int Elapsed { get; private set; }

        public TestTimeoutEventArgs(bool start, bool end, double timeout, int elapsed)
        {
            Start = start;
            End = end;
            Timeout = timeout;
            Elapsed = elapsed;
        }
    }
}
