// Stand-in for the host's drive download library. The real library cannot be had: a download
// service registers itself on its device under its id, opens the drive for download through the
// system device's protocols manager, sends each file's bytes and closes the drive again.
using System;
using System.Collections.Generic;
using System.Resources;
using ArchitectureLayer.Architecture;
using ATV32DriveV1DeviceServices.Common;
using DD.SysDev.Architecture;
using DD.SysDev.Device;
using Protocol.ProtocolComServices;
using SystemDevice.Architecture;

namespace ATV32DriveV1DeviceServices.Common
{
    /// <summary>The drive's configuration files; the name is the file's name in the device model.</summary>
    public enum FileId { DriveConfiguration, MotorConfiguration, CommunicationConfiguration, DisplayConfiguration }

    public class DeviceId
    {
        public DeviceId(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>The download session open on the drive, if any.</summary>
    public class IocConnection
    {
        private readonly Drive drive;

        public IocConnection(Drive drive)
        {
            this.drive = drive;
        }

        public string OpenActionId { get; set; }

        /// <summary>Closes a session that was left open.</summary>
        public void Reset()
        {
            if (OpenActionId != null)
            {
                drive.CloseDownload();
                OpenActionId = null;
            }
        }
    }
}

namespace ATV32DriveV1DeviceServices.Upload
{
    public abstract class DownloadConfService
    {
        protected readonly IKernel kernel;
        protected readonly SystemDeviceBrick systemDeviceBrick;
        protected readonly DeviceModel deviceModel;
        protected readonly IocConnection iocConnection;
        protected readonly ResourceManager resources = new ResourceManager("Stubs.DownloadResources", typeof(DownloadConfService).Assembly);
        private readonly DeviceBrick owner;
        private readonly Drive drive;

        protected DownloadConfService(string serviceId, string actionId, IDeviceBrick serviceOwner)
        {
            owner = (DeviceBrick)serviceOwner;
            kernel = owner.Kernel;
            deviceModel = owner.DeviceModel;
            systemDeviceBrick = owner.RootDevice as SystemDeviceBrick;
            drive = owner.RootDevice.ProtocolsManager.Drive;
            iocConnection = new IocConnection(drive);
            owner.AddSynchronousService(serviceId, LaunchDownload);
        }

        protected abstract object[] LaunchDownload(object[] arguments);

        protected IList<DeviceId> ComputeDeviceId()
        {
            return new List<DeviceId> { new DeviceId(owner.Name) };
        }

        protected bool OpenSystemForDownload(IList<DeviceId> deviceIds, byte deviceAddress, string actionId)
        {
            Console.WriteLine("[download] " + actionId + " for " + string.Join(", ", deviceIds));
            if (!drive.OpenDownload(deviceAddress))
            {
                return false;
            }
            iocConnection.OpenActionId = actionId;
            return true;
        }

        protected bool DownloadFile(byte deviceAddress, string actionId, FileId fileId, byte[] content)
        {
            return iocConnection.OpenActionId == actionId && drive.ReceiveFile(deviceAddress, fileId.ToString(), content);
        }

        protected void CloseSystem(string actionId)
        {
            if (iocConnection.OpenActionId == actionId)
            {
                iocConnection.Reset();
            }
        }
    }
}
