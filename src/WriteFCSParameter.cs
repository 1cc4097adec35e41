/*
 * Sets the FCS parameter in the drive's RAM parameter model to a value chosen by factory-settings
 * mode, then runs the synchronized parameter-write service on a sub-device of the system device.
 * The constructor resolves the parameter model brick and fixes the value. ExecuteRequest changes
 * the value locally first. It then calls the service with that same parameter object, so the local
 * change comes before the call.
 */
using System;
using CommunicationUtilities;
using ArchitectureLayer.Architecture;
using DD.SysDev.Architecture;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Parameters;

namespace Atv32FactorySettings
{
    internal class WriteFCSParameter : IFactorySettingsRequest
    {
        /// <summary>
        /// Path of the FCS parameter in the model, resolved through the model's
        /// parameterManagerPort. It is public, so it can be reached as
        /// WriteFCSParameter.FCS_PARAMETER_PATH.
        /// </summary>
        public const string FCS_PARAMETER_PATH = "MDL#DeviceParameters|CFG#RAM|PRM#FCS";
        
        private const string MODEL_PATH = "ATV32#DEV#Drive#DeviceModule.CD.ParameterModel";
        /// <summary>
        /// The same id is used twice: to test each sub-device with SynchronousServiceExists and to
        /// name the service run on the chosen one.
        /// </summary>
        private const string WRITE_PARAM_SYNCHRO_SERVICE_ID = "WriteSynchronizedParameter";
                      
        /// <summary>
        /// Set once by the constructor and written on every ExecuteRequest.
        /// </summary>
        ushort Value;

        IKernel kernel;
        IDeviceBrick systemDevice;
        ParametersManagerBrick pmBrick;
        /// <summary>
        /// Looked up again on each ExecuteRequest rather than at construction; null before the
        /// first call.
        /// </summary>
        IParameter paramFCS = null;
        IAttribute valueFCS = null;
                        
		public WriteFCSParameter(FactorySettingsMode factoryMode, IKernel kernel, IDeviceBrick systemDevice)
        {                      
			this.kernel = kernel;
            this.systemDevice = systemDevice;
			// The model brick is resolved once here, and every later ExecuteRequest reuses it.
			pmBrick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(MODEL_PATH);

            // Only ZallanexMode and OEMMode have a value here. Any other mode throws, so an
            // instance never exists with Value left at zero.
            switch (factoryMode)
            {
                case FactorySettingsMode.ZallanexMode:
                    Value = CommunicationUtilities._FCS_SCH;
                    break;

                case FactorySettingsMode.OEMMode:
                    Value = CommunicationUtilities._FCS_OEM;
                    break;

                default:
                    throw new ArgumentOutOfRangeException("factoryMode");
            }
        }

        /// <summary>
        /// Returns the service result, or null when no sub-device offers the write service. In that
        /// case the model value has still been changed.
        /// </summary>
        public object[] ExecuteRequest(IDeviceBrick owner)
        {
            IDeviceBrick subDevice = null;
            object[] result = null;

            paramFCS = pmBrick.parameterManagerPort.GetElement(WriteFCSParameter.FCS_PARAMETER_PATH) as IParameter;
            valueFCS = paramFCS.GetAttribute("Value");
            // ChangeFrom passes this instance as the source of the change together with the
            // mode-dependent ushort.
            valueFCS.ChangeFrom(this, Value);

            // The first sub-device offering the service wins, in the enumeration order of
            // SubDevices.Values; any later ones are not used.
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
                // The whole parameter object, not just its value, is the single service argument.
                result = kernel.ServicesManager.ExecuteInternalService(WRITE_PARAM_SYNCHRO_SERVICE_ID, subDevice, new object[] { paramFCS });
            }

            return result;
        }
    } // class WriteFCSParameter
}
