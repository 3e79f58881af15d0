/*
 * Checks that a list interlock built on the test host keeps the last mode it was given and logs
 * one console line per call, each naming its device.
 */
using System.Collections.Generic;
using SOLNOTEC.BaseClass;
using SOLNOTEC.SDK.Device;
using Xunit;

namespace HolidayWorkday.Tests
{
    public class DeviceTests
    {
        [Fact]
        public void InterlockKeepsTheLastModeAndLogsEachCall()
        {
            using (var host = new Host())
            {
                var log = new List<string>();
                // Routing onConsole into a list collects every line the interlock writes, so they
                // can be counted.
                var list = new CPLLCSDKDeviceListInterlock(host.Driver, new SOLNOTECListButtonsDevice { Name = "Heater" }, "Mode") { onConsole = log.Add };
                list.setMode("Auto");
                list.setMode("Eco");
                Assert.Equal("Eco", list.Current);
                Assert.Equal(2, log.Count);
                Assert.All(log, line => Assert.Contains("Heater", line));
            }
        }
    }
}
