using ArchitectureLayer.Architecture;
using Atv32FactorySettings;
using CommunicationUtilities;
using DD.SysDev.Architecture;
using Utilities = Atv32FactorySettings.CommunicationUtilities;

namespace DD.ATV32DR.Communications.Devices.DeviceServices.FactorySettings
{
    /// <summary>
    /// Runs the steps of a factory-settings switch on the connected drive. Each step is one
    /// IFactorySettingsRequest executed on the system device; its output array is returned as is,
    /// element 0 being the success of the step.
    /// </summary>
    class FactorySettingsOnline
    {
        public enum FactorySettingsOnlineMode
        {
            SetCGTYParameterCUS,
            SetCGTYParameterOEM,
            ReadCGTYParameter,
            SetFRYParameter,
            SetSCSParameter,
            ExecuteZallanexFactorySettings,
            BackupRAMConfiguration,
            CopyCurrentConfigurationToEEPROMCurrentConfiguration
        }

        private readonly IKernel kernel;
        private readonly IDeviceBrick systemDevice;

        public FactorySettingsOnline(IKernel kernel, IDeviceBrick systemDevice)
        {
            this.kernel = kernel;
            this.systemDevice = systemDevice;
        }

        /// <summary>
        /// True only while a drive is connected to the system device.
        /// </summary>
        public bool IsOnline()
        {
            return systemDevice.ProtocolsManager != null && systemDevice.ProtocolsManager.IsConnected;
        }

        public object[] ExecuteFactorySettingsService(FactorySettingsOnlineMode mode)
        {
            return CreateRequest(mode).ExecuteRequest(systemDevice);
        }

        private IFactorySettingsRequest CreateRequest(FactorySettingsOnlineMode mode)
        {
            switch (mode)
            {
                case FactorySettingsOnlineMode.SetCGTYParameterCUS:
                    return new WriteCGTYParameter(Utilities._ZallanexModeValue);

                case FactorySettingsOnlineMode.SetCGTYParameterOEM:
                    return new WriteCGTYParameter(Utilities._OEMModeValue);

                case FactorySettingsOnlineMode.ReadCGTYParameter:
                    return new ReadCGTYParameter();

                case FactorySettingsOnlineMode.SetFRYParameter:
                    return new WriteFRYParameter(kernel, systemDevice);

                case FactorySettingsOnlineMode.SetSCSParameter:
                    return new WriteSCSParameter(kernel, systemDevice);

                case FactorySettingsOnlineMode.ExecuteZallanexFactorySettings:
                    return new WriteFCSParameter(FactorySettingsMode.ZallanexMode, kernel, systemDevice);

                case FactorySettingsOnlineMode.BackupRAMConfiguration:
                    return new CopyConfiguration(Utilities._RAMConfiguration, Utilities._BackupEEPROMConfiguration);

                default:
                    return new CopyConfiguration(Utilities._RAMConfiguration, Utilities._EEPROMCurrentConfiguration);
            }
        }

        /// <summary>
        /// The words as the drive takes them, each high byte first.
        /// </summary>
        private static byte[] HighByteFirst(params ushort[] words)
        {
            byte[] data = new byte[2 * words.Length];
            for (int i = 0; i < words.Length; i++)
            {
                data[2 * i] = Utilities.GetMostSignificantByte(words[i]);
                data[2 * i + 1] = Utilities.GetLeastSignificantByte(words[i]);
            }
            return data;
        }

        /// <summary>
        /// Writes CGTY on the drive through its object service, the value high byte first.
        /// </summary>
        private class WriteCGTYParameter : IFactorySettingsRequest
        {
            private const string _WriteObjectCommunicationServiceId = "IocWriteObject";
            private const byte _NbObjects = 1;
            private const string _WriteCGTYActionId = "WriteCGTY";

            private readonly byte[] dataToWrite;

            public WriteCGTYParameter(ushort value)
            {
                dataToWrite = HighByteFirst(value);
            }

            public object[] ExecuteRequest(IDeviceBrick systemDevice)
            {
                return systemDevice.ProtocolsManager.ExecuteCommunicationService(_WriteObjectCommunicationServiceId,
                                                              new object[] { Utilities._CGTYParameterAddress, _NbObjects,
                                                              dataToWrite, (byte)1,
                                                                  (byte)0, _WriteCGTYActionId });
            }
        }

        /// <summary>
        /// Reads CGTY from the drive while holding the protocol lock; element 1 of the answer holds
        /// the two bytes as the drive sends them, high byte first. Null when the lock is not had.
        /// </summary>
        private class ReadCGTYParameter : IFactorySettingsRequest
        {
            private const string _ReadObjectCommunicationServiceId = "IocReadObject";
            private const string _ActionId = "ReadCGTY";
            private const byte _NbObject = 1;
            private const byte _TotalObjectsSize = 2;

            public object[] ExecuteRequest(IDeviceBrick systemDevice)
            {
                object[] result = null;

                if (systemDevice.ProtocolsManager.LockProtocol())
                {
                    try
                    {
                        result = systemDevice.ProtocolsManager.ExecuteCommunicationService(_ReadObjectCommunicationServiceId,
                            new object[] { Utilities._CGTYParameterAddress, _NbObject, _TotalObjectsSize,
                              (byte)1, (byte)0, _ActionId });
                    }
                    finally
                    {
                        systemDevice.ProtocolsManager.ReleaseProtocolLock();
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Starts the drive's factory-settings device service, which copies all parameters of one
        /// configuration into another. The data are source, destination and mask, each high byte
        /// first.
        /// </summary>
        private class CopyConfiguration : IFactorySettingsRequest
        {
            private const string _DeviceServiceCommunicationServiceId = "IocDeviceService";
            private const string _ActionId = "CopyConfiguration";

            private readonly byte[] dataToWrite;

            public CopyConfiguration(ushort source, ushort destination)
            {
                dataToWrite = HighByteFirst(source, destination, Utilities._AllParametersMask);
            }

            public object[] ExecuteRequest(IDeviceBrick systemDevice)
            {
                return systemDevice.ProtocolsManager.ExecuteCommunicationService(_DeviceServiceCommunicationServiceId,
                    new object[] { Utilities._FactorySettingsDeviceServiceId, Utilities._StartFactorySettingsDeviceServiceCode,
                        dataToWrite, (byte)1, (byte)0, _ActionId });
            }
        }
    }
}
