using System.Globalization;
using System.IO;
using System.Reflection;
using Xunit;

public class ResourcesTests
{
    [Theory]
    [InlineData("en-US", "Shoulder Surfing Reminder", "Onlooker Detection")]
    [InlineData("zh-CN", "防窥提醒", "旁观者检测")]
    public void TheFeatureNamesFollowTheUICulture(string culture, string tgl, string adl)
    {
        // tests/bin/<Configuration>/net10.0: the plug-in is built beside it for net48
        var configuration = new DirectoryInfo(System.AppContext.BaseDirectory).Parent;
        string plugin = Path.Combine(configuration.Parent.Parent.FullName, "..", "src", "RensaBex", "BackgroundEntryPoint", "SmartCameraPlugin", "bin", configuration.Name, "net48", "SmartCameraPlugin.dll");
        var resources = Assembly.LoadFrom(plugin).GetType("MIRIVO.Sys.SmartCamera.Properties.Resources");
        CultureInfo.CurrentUICulture = new CultureInfo(culture);

        Assert.Equal(tgl, resources.GetProperty("ShoulderSurfing", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null));
        Assert.Equal(adl, resources.GetProperty("ShoulderSurfingForADL", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null));
    }
}
