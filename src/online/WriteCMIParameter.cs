/*
 * Writes the two bytes in dataToWrite to the object at CommunicationUtilities._CMIParameterAddress
 * through the IocWriteObject communication service and returns that service's result.
 * ExecuteRequest and CommService make the same call with the same argument order: address, object
 * count, data, (byte)1, (byte)0, then the action id.
 */
using CommunicationUtilities;
using ArchitectureLayer.Architecture;
using DD.SysDev.Architecture;

namespace Atv32FactorySettings.src.online
{
    internal class WriteCMIParameter : IFactorySettingsRequest
    {
        /// <summary>
        /// Signature matches CommService.
        /// </summary>
        delegate object[] CommServiceDel(IDeviceBrick systemDevice);

        private const string _WriteObjectCommunicationServiceId = "IocWriteObject";
        /// <summary>
        /// Created once per instance, and the same array instance is passed on every call.
        /// </summary>
        byte[] dataToWrite = new byte[] { 0, 2 };

        /// <summary>
        /// Object count sent with the write; one object.
        /// </summary>
        private const byte _NbObjects = 1;
        private const string _WriteCMIActionId = "WriteCMI";

        private object[] CommService(IDeviceBrick systemDevice)
        {
            return systemDevice.ProtocolsManager.ExecuteCommunicationService(_WriteObjectCommunicationServiceId,
                                                              new object[] { CommunicationUtilities._CMIParameterAddress, _NbObjects,
                                                              dataToWrite, (byte)1,
                                                                  (byte)0, _WriteCMIActionId });
        }

        /// <summary>
        /// Returns ExecuteCommunicationService's result unchanged; there is no null check or
        /// wrapping here.
        /// </summary>
        public object[] ExecuteRequest(IDeviceBrick systemDevice)
        {
            return systemDevice.ProtocolsManager.ExecuteCommunicationService(_WriteObjectCommunicationServiceId,
                                                              new object[] { CommunicationUtilities._CMIParameterAddress, _NbObjects,
                                                              dataToWrite, (byte)1,
                                                                  (byte)0, _WriteCMIActionId });
        }        
    } // class WriteCMIParameter
}
