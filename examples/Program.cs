/*
 * Example host: does the host's part for the workday driver and no more. It creates the driver on
 * the stand-in host, applies the settings given as name=value pairs, toggles the enable switch
 * when "toggle" is given, and prints what the driver defined and published. Last, it sets two
 * modes on an interlocking button list that the driver owns.
 *
 *   dotnet run --project examples -- Calendar="Canada - s169746" ResetHour="6 AM" toggle
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Crestron.DeviceDrivers.EntityModel.Data;
using Crestron.DeviceDrivers.SDK;
using Crestron.DeviceDrivers.SDK.EntityModel;
using SOLNOTEC.BaseClass;
using SOLNOTEC.SDK.Device;
using SOLNOTEC.SDK.Extension;
using SOLNOTEC.SDK.HolidayWorkday;

var resources = new DriverImplementationResources();
var driver = new Extension(new DriverControllerCreationArgs(), resources);
var controller = resources.ConfigurationController;

Console.WriteLine("Settings definition:");
foreach (ConfigurationItem item in controller.Items)
{
    string choices = item.Choices == null ? string.Empty : " [" + string.Join(" | ", item.Choices) + "]";
    Console.WriteLine($"  {item.Key} ({item.Group}) \"{item.Label}\" default: {item.Default}{choices}");
}

var values = new Dictionary<string, DriverEntityValue?>();
foreach (string pair in args.Where(arg => arg.Contains('=')))
{
    string name = pair.Substring(0, pair.IndexOf('='));
    string text = pair.Substring(pair.IndexOf('=') + 1);
    bool isBoolean = controller.Items.Any(item => item.Key == name && item.Default is bool);
    values[name] = new DriverEntityValue(isBoolean && bool.TryParse(text, out bool flag) ? flag : (object)text);
}

ConfigurationItemErrors errors = controller.Apply(CPLLCSDKExtension.CONFIGURATION_SETTINGS, values);
Console.WriteLine("Errors:");
foreach (KeyValuePair<string, string> error in errors?.Errors ?? new Dictionary<string, string>())
    Console.WriteLine($"  {error.Key}: {error.Value}");

// The switch's action exists once a configuration pass has ended cleanly.
if (args.Contains("toggle") && resources.Actions.ContainsKey(CPLLCSDKExtensionUIEnableDisable.ACTION_TOGGLE))
    resources.InvokeAction(CPLLCSDKExtensionUIEnableDisable.ACTION_TOGGLE);
// Lets the driver's deferred work after the apply run.
Thread.Sleep(200);

Console.WriteLine($"Licensed: {driver.isLicensed}, enabled: {driver.isEnabled}");
Console.WriteLine("Properties:");
foreach (KeyValuePair<string, object> property in resources.Properties.OrderBy(p => p.Key).Where(p => p.Key != CPLLCSDKExtensionUITextList.PROP_LINES))
    Console.WriteLine($"  {property.Key} = {property.Value}");
Console.WriteLine("Schedule list:");
foreach (string line in ((string)resources.Properties[CPLLCSDKExtensionUITextList.PROP_LINES]).Split('\n'))
    Console.WriteLine("  " + line);
Console.WriteLine("Events: " + string.Join(", ", resources.Events.Keys.OrderBy(id => id)));
Console.WriteLine("Triggered: " + string.Join(", ", resources.TriggeredEvents));

// A device's interlocking button list, owned by the driver: one mode is active at a time.
var modes = new CPLLCSDKDeviceListInterlock(driver, new SOLNOTECListButtonsDevice { Name = "Workday Modes" }, "Mode") { onConsole = Console.WriteLine };
modes.setMode("Auto");
modes.setMode("Eco");
Console.WriteLine("Interlock current: " + modes.Current);
driver.Dispose();
