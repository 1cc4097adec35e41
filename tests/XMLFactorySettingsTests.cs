/*
 * Checks that the factory-settings XML for one copy mode nests a selected, empty mode group under
 * a title group under the drive device beneath a System root, and that applying another mode to a
 * host's system device records exactly one layout entry.
 */
using System.Linq;
using System.Xml.Linq;
using Atv32FactorySettingsExample;
using Xunit;

namespace Atv32FactorySettings.Tests
{
    public class XMLFactorySettingsTests
    {
        [Fact]
        public void LayoutNestsTheModeGroupUnderTheDriveAndIsHandedToTheSystemDevice()
        {
            XDocument layout = XDocument.Parse(XMLFactorySettings._GetFactorySettingXML(XMLFactorySettings.FactorySettingsCopyMode.ExecuteFactorySettingsMotorConf));

            XElement system = layout.Root;
            // Single() throws unless exactly one match exists, so each step also asserts there is
            // no duplicate or missing level.
            XElement drive = system.Elements("DeviceGroupHierarchy").Single();
            XElement title = drive.Elements("Group").Single();
            XElement mode = title.Elements("Group").Single();
            Assert.Equal("System", (string)system.Attribute("deviceId"));
            Assert.Equal("ATV32#DEV#Drive#DeviceModule.DD.Device", (string)drive.Attribute("deviceId"));
            Assert.Equal("FactorySettings", (string)title.Attribute("groupId"));
            Assert.Equal("factory settings_MotorControl", (string)mode.Attribute("groupId"));
            Assert.Equal("true", (string)mode.Attribute("selected"));
            // The mode group must be a leaf with no child elements.
            Assert.Empty(mode.Elements());

            Host host = new Host();
            XMLFactorySettings.ApplyFactorySettings(host.SystemDevice, XMLFactorySettings.FactorySettingsCopyMode.SaveConfigurationVisibility);
            // Comparing with a one-element array means no entry or any extra entry fails the test.
            Assert.Equal(new[] { "FactorySettings > saved configuration [personalisation visibility]" }, host.SystemDevice.AppliedLayouts);
        }
    }
}
