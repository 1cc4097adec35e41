// Stand-in for the host program's device tree (DD.SysDev): the system device with the drive
// under it, their synchronous device services and the drive's device model. The real host
// cannot be had; this holds only what the plug-in and the start call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Services;
using DD.SysDev.Architecture;
using DD.SysDev.Device;
using ParametersManager.Architecture;
using Protocol.ProtocolComServices;

namespace DD.SysDev.Architecture
{
    public interface IDeviceBrick : IArchitectureElement, IServiceOwner
    {
        IDeviceBrick ParentDevice { get; }
        IDictionary<string, IDeviceBrick> SubDevices { get; }
        ProtocolsManager ProtocolsManager { get; }
    }

    public interface ISystemDevice
    {
        void ApplyFactorySettings(string layoutXml);
    }
}

namespace DD.SysDev.Device
{
    public class DeviceBrick : IDeviceBrick
    {
        private readonly Dictionary<string, IDeviceBrick> subDevices = new Dictionary<string, IDeviceBrick>();
        private readonly Dictionary<string, Func<object[], object>> services = new Dictionary<string, Func<object[], object>>();

        public DeviceBrick(string name, IKernel kernel)
        {
            Name = name;
            Kernel = kernel;
            DeviceModel = new DeviceModel();
        }

        public string Name { get; private set; }
        public IKernel Kernel { get; private set; }
        public IDeviceBrick ParentDevice { get; private set; }
        public IDictionary<string, IDeviceBrick> SubDevices { get { return subDevices; } }
        public ProtocolsManager ProtocolsManager { get; set; }
        public DeviceModel DeviceModel { get; private set; }

        /// <summary>The top of the device tree this device is in.</summary>
        public IDeviceBrick RootDevice
        {
            get
            {
                IDeviceBrick root = this;
                while (root.ParentDevice != null)
                {
                    root = root.ParentDevice;
                }
                return root;
            }
        }

        public void AddSubDevice(DeviceBrick device)
        {
            device.ParentDevice = this;
            subDevices.Add(device.Name, device);
        }

        public void AddSynchronousService(string serviceId, Func<object[], object> service)
        {
            services[serviceId] = service;
        }

        public bool SynchronousServiceExists(string serviceId)
        {
            return services.ContainsKey(serviceId);
        }

        public object ExecuteSynchronousDeviceService(string serviceId, object[] arguments)
        {
            return services[serviceId](arguments);
        }
    }

    /// <summary>
    /// The device's description as the host keeps it; here only its files, by name, for one version.
    /// </summary>
    public class DeviceModel
    {
        private readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();

        public DeviceModel()
        {
            Version = "V1";
        }

        public string Version { get; set; }
        public IDictionary<string, byte[]> Files { get { return files; } }

        public bool FileExists(string fileName, string version)
        {
            return version == Version && files.ContainsKey(fileName);
        }

        public byte[] GetFileContent(string fileName, string version)
        {
            if (!FileExists(fileName, version))
            {
                throw new KeyNotFoundException(fileName + " " + version);
            }
            return files[fileName];
        }
    }
}

namespace SystemDevice.Architecture
{
    /// <summary>
    /// The root of the device tree. It records the group ids of each factory-settings layout it is
    /// handed, outermost first, joined by " > ".
    /// </summary>
    public class SystemDeviceBrick : DeviceBrick, ISystemDevice
    {
        private readonly List<string> appliedLayouts = new List<string>();

        public SystemDeviceBrick(IKernel kernel) : base("System", kernel)
        {
            ExtraDataParametersManager = new ParametersManagerBrick();
        }

        public ParametersManagerBrick ExtraDataParametersManager { get; private set; }
        public IList<string> AppliedLayouts { get { return appliedLayouts; } }

        public void ApplyFactorySettings(string layoutXml)
        {
            string groups = string.Join(" > ", XDocument.Parse(layoutXml).Descendants("Group").Select(g => (string)g.Attribute("groupId")));
            appliedLayouts.Add(groups);
            Console.WriteLine("[system device] layout applied: " + groups);
        }
    }
}
