/*
 * Writes the fixed value CommunicationUtilities._FRY into the FRY parameter of the drive's RAM
 * parameter model, then pushes it with the synchronized parameter-write service on the first
 * sub-device that offers it. Unlike the FCS request, there is no mode argument, so every instance
 * writes the same value. Construction resolves the model brick, and ExecuteRequest does the local
 * change and then the service call.
 */
using CommunicationUtilities;
using ArchitectureLayer.Architecture;
using DD.SysDev.Architecture;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Parameters;

namespace Atv32FactorySettings
{
    internal class WriteFRYParameter : IFactorySettingsRequest
    {
        /// <summary>
        /// Model path of the FRY parameter; public, so other code can address the same parameter
        /// through this constant.
        /// </summary>
        public const string FRY_PARAMETER_PATH   = "MDL#DeviceParameters|CFG#RAM|PRM#FRY";

        private const string MODEL_PATH = "ATV32#DEV#Drive#DeviceModule.CD.ParameterModel";
        private const string WRITE_PARAM_SYNCHRO_SERVICE_ID = "WriteSynchronizedParameter";

        ushort Value;

        IKernel kernel;
        IDeviceBrick systemDevice;
        ParametersManagerBrick pmBrick;
        IParameter paramFRY = null;
        IAttribute valueFRY = null;

        /// <summary>
        /// Only resolves the model brick and fixes the value; nothing is written until
        /// ExecuteRequest runs.
        /// </summary>
        public WriteFRYParameter(IKernel kernel, IDeviceBrick systemDevice)
        {
            this.kernel = kernel;
            this.systemDevice = systemDevice;
            pmBrick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(MODEL_PATH);            
            Value = CommunicationUtilities._FRY;
        }

        /// <summary>
        /// Yields the service result, or null if no sub-device offers WriteSynchronizedParameter;
        /// the local model change happens either way.
        /// </summary>
        public object[] ExecuteRequest(IDeviceBrick owner)
        {
            IDeviceBrick subDevice = null;
            object[] result = null;

            paramFRY = pmBrick.parameterManagerPort.GetElement(WriteFRYParameter.FRY_PARAMETER_PATH) as IParameter;
            valueFRY = paramFRY.GetAttribute("Value");
            // The local attribute change happens before the service call, so the object sent below
            // already holds Value.
            valueFRY.ChangeFrom(this, Value);

            // Search stops at the first sub-device offering the service.
            foreach (IDeviceBrick device in systemDevice.SubDevices.Values)
            {
                if (device.SynchronousServiceExists(WRITE_PARAM_SYNCHRO_SERVICE_ID))
                {
                    subDevice = device;
                    break;
                }
            }

            if (subDevice != null)
            {
                // The FRY parameter object is wrapped as the only element of the argument array.
                result = kernel.ServicesManager.ExecuteInternalService(WRITE_PARAM_SYNCHRO_SERVICE_ID, subDevice, new object[] { paramFRY });
            }

            return result;
        }
    } // class WriteFRYParameter
}
