/*
 * Puts CommunicationUtilities._SCS into the SCS parameter of the drive's RAM parameter model and
 * has the first sub-device offering the synchronized parameter-write service send it on. The value
 * is fixed at construction with no mode choice. ExecuteRequest performs the local attribute
 * change, the sub-device search and the service call, in that order, and returns the service's
 * result.
 */
using CommunicationUtilities;
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Services;
using DD.SysDev.Architecture;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Parameters;

namespace Atv32FactorySettings
{
    internal class WriteSCSParameter : IFactorySettingsRequest
    {
        /// <summary>
        /// Path of SCS in the model; the same prefix is used here as for the FCS and FRY paths, and
        /// only the PRM part differs.
        /// </summary>
        public const string SCS_PARAMETER_PATH   = "MDL#DeviceParameters|CFG#RAM|PRM#SCS";

        private const string MODEL_PATH = "ATV32#DEV#Drive#DeviceModule.CD.ParameterModel";
        private const string WRITE_PARAM_SYNCHRO_SERVICE_ID = "WriteSynchronizedParameter";

        ushort Value;

        IKernel kernel;
        IDeviceBrick systemDevice;
        ParametersManagerBrick pmBrick;
        IParameter paramSCS = null;
        IAttribute valueSCS = null;

        /// <summary>
        /// Construction only resolves the model brick from the kernel's element provider and stores
        /// the fixed value.
        /// </summary>
        public WriteSCSParameter(IKernel kernel, IDeviceBrick systemDevice)
        {
            this.kernel = kernel;
            this.systemDevice = systemDevice;
            pmBrick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(MODEL_PATH);
            Value = CommunicationUtilities._SCS;
        }

        /// <summary>
        /// Returns the service's object array, or null when no sub-device advertises the service.
        /// </summary>
        public object[] ExecuteRequest(IDeviceBrick owner)
        {
            IDeviceBrick subDevice = null;
            object[] result = null;

            // The parameter and its Value attribute are fetched on each call and kept in fields.
            paramSCS = pmBrick.parameterManagerPort.GetElement(WriteSCSParameter.SCS_PARAMETER_PATH) as IParameter;
            valueSCS = paramSCS.GetAttribute("Value");
            valueSCS.ChangeFrom(this, Value);

            // Enumeration order of SubDevices.Values decides which sub-device is used when several
            // offer the service.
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
                // A single-element array carrying the SCS parameter object is the service input.
                result = kernel.ServicesManager.ExecuteInternalService(WRITE_PARAM_SYNCHRO_SERVICE_ID, subDevice, new object[] { paramSCS });
            }

            return result;
        }        
    } // class WriteSCSParameter
}
