/*
 * Runs the drive device's CustomizeFCSDownload service against a fresh Host. It checks what the
 * service returns, which model files reach the drive, the progress values reported and the errors
 * sent to the host.
 */
using System.Collections.Generic;
using System.Linq;
using Atv32FactorySettingsExample;
using ATV32DriveV1DeviceServices.Common;
using Xunit;

namespace Atv32FactorySettings.Tests
{
    public class DownloadTests
    {
        private readonly Host host = new Host();
        private readonly List<short> progress = new List<short>();

        /// <summary>
        /// The drive starts connected so the download can open it. Every change of Progress is
        /// recorded, so a value set twice in a row appears twice in the list.
        /// </summary>
        public DownloadTests()
        {
            host.Drive.Connected = true;
            host.Progress.Changed += delegate { progress.Add(host.Progress.Value); };
        }

        private object[] Download()
        {
            return (object[])host.DriveDevice.ExecuteSynchronousDeviceService("CustomizeFCSDownload", null);
        }

        [Fact]
        public void DownloadDeliversEachFileToTheDriveAndMovesTheProgress()
        {
            Assert.Equal(new object[] { true, null }, Download());

            Assert.Equal(host.DriveDevice.DeviceModel.Files.OrderBy(f => f.Key), host.Drive.ReceivedFiles.OrderBy(f => f.Key));
            // The progress ends back at 0 after reaching 100.
            Assert.Equal(new short[] { 25, 25, 50, 75, 100, 0 }, progress);
        }

        [Fact]
        public void AMissingFileStopsTheDownload()
        {
            // With MotorConfiguration gone, only DriveConfiguration reaches the drive. The
            // progress stops at 25, 25 and then drops to 0.
            host.DriveDevice.DeviceModel.Files.Remove(FileId.MotorConfiguration.ToString());

            Assert.Equal(new object[] { false, null }, Download());

            Assert.Equal(new[] { FileId.DriveConfiguration.ToString() }, host.Drive.ReceivedFiles.Keys);
            Assert.Equal(new short[] { 25, 25, 0 }, progress);
        }

        [Fact]
        public void ADriveThatCannotBeOpenedIsReportedToTheHost()
        {
            // An unconnected drive makes the service return { false, null }, report one error to
            // the host and never touch the progress.
            host.Drive.Connected = false;

            Assert.Equal(new object[] { false, null }, Download());

            Assert.Equal(new[] { "ERROR: The drive could not be opened for download." }, host.Kernel.ServicesManager.Errors);
            Assert.Empty(progress);
        }
    }
}
