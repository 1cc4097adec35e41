/*
 * Drives the whole factory-settings function through HostSession, answering its dialogs. It checks
 * the dialogs shown, the values written to drive addresses, the drive's RAM, backup and EEPROM
 * configurations, the Cgty mode, the live exclusion group in the model and the layouts handed to
 * the system device. Each test builds its own HostSession, so host, drive and model start fresh.
 * Run also asserts that every queued answer was used.
 */
using System.Collections.Generic;
using System.Linq;
using ATV32DriveV1DeviceServices.Common;
using Protocol.ProtocolComServices;
using Xunit;
using Utilities = Atv32FactorySettings.CommunicationUtilities;

namespace Atv32FactorySettings.Tests
{
    public class SwitchTests
    {
        private const string Customize = CustomizeFactorySettingsScreen.cCustomizeFactorySettingsId;
        private const string Result = ResultFromFactorySettingsScreen.cResultFromFactorySettingsId;
        private const string ErrorPanel = "ErrorMessageDisplayPanel";
        /// <summary>
        /// The model path of the exclusion-group attribute. LiveGroup reads it as "1" after a
        /// standard switch and "2" after an OEM switch.
        /// </summary>
        private const string LiveExclusionGroup = "MDL#DeviceParameters|GRP#FactorySettings|GRP#factory settings|ATB#FactorySetting_ExclusionGroup";

        /// <summary>
        /// Returns the values written to one address, in write order. A write repeated at that
        /// address appears once per write, as in { 0, 10 } for CGTY.
        /// </summary>
        private static IEnumerable<ushort> Written(Drive drive, uint address)
        {
            return drive.Writes.Where(w => w.Key == address).Select(w => w.Value);
        }

        private static string LiveGroup(HostSession session)
        {
            return session.Host.Model.GetAttribute(LiveExclusionGroup).AsString();
        }

        [Fact]
        public void StandardSwitchResetsTheDriveThenTheModel()
        {
            HostSession session = new HostSession();
            Drive drive = session.Host.Drive;
            // Puts both the drive's RAM and the model in OEM mode before switching to standard.
            drive.Configuration(Drive.RAM)[Utilities._CGTYParameterAddress] = Utilities._OEMModeValue;
            session.Host.Cgty.ChangeFromString(this, "OEM");

            session.Run("S", "OK");

            // Switching to S from this state asks for no confirmation; only the customize and
            // result screens appear.
            Assert.Equal(new[] { Customize, Result }, session.Dialogs);
            Assert.Equal("No error found", session.Texts.Last());
            Assert.Equal(new ushort[] { 0 }, Written(drive, Utilities._CGTYParameterAddress));
            Assert.Equal(new ushort[] { 64 }, Written(drive, Utilities._FCSParameterAddress));
            // After the switch, the backup and EEPROM configurations both equal the RAM
            // configuration.
            Assert.Equal(drive.Configuration(Drive.RAM), drive.Configuration(Drive.Backup));
            Assert.Equal(drive.Configuration(Drive.RAM), drive.Configuration(Drive.EEPROM));
            Assert.Equal(4, drive.ReceivedFiles.Count);
            Assert.Equal("CUS", session.Host.Cgty.AsString());
            Assert.Equal("1", LiveGroup(session));
            // Five layouts: the RAM_TMP save and restore pair, then the =S= layout with its two
            // personalisation variants.
            Assert.Equal(new[] {
                "FactorySettings > Save RAM to RAM_TMP",
                "FactorySettings > Restore RAM from RAM_TMP",
                "FactorySettings > =S= factory settings active",
                "FactorySettings > =S= factory settings active [personalisation mymenu]",
                "FactorySettings > =S= factory settings active [personalisation visibility]" }, session.Host.SystemDevice.AppliedLayouts);
        }

        [Fact]
        public void OEMSwitchSavesTheDriveSettingsAsOEMThenTheModel()
        {
            HostSession session = new HostSession();
            Drive drive = session.Host.Drive;

            // Picks OEM, confirms the OEM question, then confirms the result screen.
            session.Run("OEM", "OK", "OK");

            Assert.Equal(new[] { Customize, ConfirmOEMFactorySettingsScreen.cConfirmFactorySettingsId, Result }, session.Dialogs);
            // CGTY is written twice, first 0 and then 10, while the backup keeps 0 for it.
            Assert.Equal(new ushort[] { 0, 10 }, Written(drive, Utilities._CGTYParameterAddress));
            Assert.Equal(new ushort[] { 1 }, Written(drive, Utilities._FRYParameterAddress));
            Assert.Equal(new ushort[] { 3 }, Written(drive, Utilities._SCSParameterAddress));
            Assert.Equal(0, drive.Configuration(Drive.Backup)[Utilities._CGTYParameterAddress]);
            Assert.Equal("OEM", session.Host.Cgty.AsString());
            Assert.Equal("2", LiveGroup(session));
            Assert.Equal(new[] {
                "FactorySettings > save as OEM factory settings",
                "FactorySettings > save as OEM factory settings [personalisation mymenu]",
                "FactorySettings > save as OEM factory settings [personalisation visibility]",
                "FactorySettings > OEM factory settings active",
                "FactorySettings > OEM factory settings active [personalisation mymenu]",
                "FactorySettings > OEM factory settings active [personalisation visibility]" }, session.Host.SystemDevice.AppliedLayouts);
        }

        /// <summary>
        /// Without a drive, S gives 3 layouts rather than the 5 with a drive, because the RAM_TMP
        /// pair is missing. OEM gives 6 either way. No write or file reaches the drive.
        /// </summary>
        [Theory]
        [InlineData("S,OK", "CUS", 3)]
        [InlineData("OEM,OK,OK", "OEM", 6)]
        public void WithNoDriveConnectedOnlyTheModelChanges(string answers, string mode, int layouts)
        {
            HostSession session = new HostSession();
            session.Host.Drive.Connected = false;

            session.Run(answers.Split(','));

            Assert.Equal(mode, session.Host.Cgty.AsString());
            Assert.Equal(Result, session.Dialogs.Last());
            Assert.Empty(session.Host.Drive.Writes);
            Assert.Empty(session.Host.Drive.ReceivedFiles);
            Assert.Equal(layouts, session.Host.SystemDevice.AppliedLayouts.Count);
        }

        [Fact]
        public void ChoicesAfterAnOEMChoiceAskToModifyOrToGoBack()
        {
            HostSession session = new HostSession();
            session.Run("OEM", "OK", "OK");
            // The model is OEM now, so the customize screen opens on OEM: confirming it as shown
            // chooses OEM again, which asks to modify the OEM settings.
            session.Run("OK", "OK", "OK");
            // From OEM, choosing S asks for confirmation through ConfirmSchFactorySettingsScreen.
            // The model is then CUS, so the next S choice goes straight to the result.
            session.Run("S", "OK", "OK");
            session.Run("S", "OK");

            Assert.Equal(new[] {
                Customize, ConfirmOEMFactorySettingsScreen.cConfirmFactorySettingsId, Result,
                Customize, ModifyOEMFactorySettingsScreen.cModifyOEMFactorySettingsId, Result,
                Customize, ConfirmSchFactorySettingsScreen.cschConfirmFactorySettingsId, Result,
                Customize, Result }, session.Dialogs);
            Assert.Equal("CUS", session.Host.Cgty.AsString());
        }

        /// <summary>
        /// The four cases refuse at different points: at the customize screen, at the OEM
        /// confirmation, at the modify screen after an OEM switch, and at the S confirmation after
        /// an OEM switch.
        /// </summary>
        [Theory]
        [InlineData("", "Cancel")]
        [InlineData("", "OEM,Cancel")]
        [InlineData("OEM,OK,OK", "OK,Cancel")]
        [InlineData("OEM,OK,OK", "S,Cancel")]
        public void ARefusalWritesNothing(string before, string refusal)
        {
            HostSession session = new HostSession();
            if (before != "")
            {
                session.Run(before.Split(','));
            }
            // Counts are taken after any setup run, so only the refused run is measured against
            // them.
            int writes = session.Host.Drive.Writes.Count, layouts = session.Host.SystemDevice.AppliedLayouts.Count;
            string mode = session.Host.Cgty.AsString();

            session.Run(refusal.Split(','));

            Assert.Equal(writes, session.Host.Drive.Writes.Count);
            Assert.Equal(layouts, session.Host.SystemDevice.AppliedLayouts.Count);
            Assert.Equal(mode, session.Host.Cgty.AsString());
            // A refused run never reaches the result screen.
            Assert.NotEqual(Result, session.Dialogs.Last());
        }

        [Fact]
        public void ADriveThatRefusesAStepGivesError1027AndLeavesTheModel()
        {
            HostSession session = new HostSession();
            // Removing FRY from RAM makes the drive refuse a step of the OEM switch, since FRY is
            // one of the addresses that switch writes.
            session.Host.Drive.Configuration(Drive.RAM).Remove(Utilities._FRYParameterAddress);

            session.Run("OEM", "OK", "OK");

            // The error panel shows Error1027, the model keeps CUS and no layout is applied.
            Assert.Equal(ErrorPanel, session.Dialogs.Last());
            Assert.Equal("Error1027", session.Texts.Last());
            Assert.Equal("CUS", session.Host.Cgty.AsString());
            Assert.Empty(session.Host.SystemDevice.AppliedLayouts);
        }

        [Fact]
        public void AFailedDownloadGivesError1027AndSkipsTheEEPROMCopy()
        {
            HostSession session = new HostSession();
            session.Host.Cgty.ChangeFromString(this, "OEM");
            // With MotorConfiguration missing, the download fails after FCS has already been set
            // to 64 in RAM. EEPROM therefore keeps 0 and the model stays OEM.
            session.Host.DriveDevice.DeviceModel.Files.Remove(FileId.MotorConfiguration.ToString());

            session.Run("S", "OK");

            Assert.Equal("Error1027", session.Texts.Last());
            Assert.Equal("OEM", session.Host.Cgty.AsString());
            Assert.Equal(64, session.Host.Drive.Configuration(Drive.RAM)[Utilities._FCSParameterAddress]);
            Assert.Equal(0, session.Host.Drive.Configuration(Drive.EEPROM)[Utilities._FCSParameterAddress]);
        }

        [Theory]
        [InlineData("S,OK")]
        [InlineData("OEM,OK,OK")]
        public void AModelThatCannotBeChangedGivesError1026(string answers)
        {
            HostSession session = new HostSession();
            // With no drive, only the model step runs. Switching off the model's consistency check
            // makes that step fail with Error1026 for both choices, and no layout is applied.
            session.Host.Drive.Connected = false;
            session.Host.Model.DisableConsistency();

            session.Run(answers.Split(','));

            Assert.Equal(ErrorPanel, session.Dialogs.Last());
            Assert.Equal("Error1026", session.Texts.Last());
            Assert.Empty(session.Host.SystemDevice.AppliedLayouts);
        }
    }
}
