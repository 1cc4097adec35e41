/*
 * Writes a new SCS value to the drive. ExecuteRequest stores the constructor's value in the SCS
 * parameter of the parameter model, then runs the synchronized write service of the first
 * sub-device that offers it on that parameter. It answers the service's result, or null when no
 * sub-device offers the service.
 */
using System;
using DD.SysDev.Architecture;
using ParametersManager.Valorizations.Parameters;
using ParametersManager.Valorizations.Attributes;
using ArchitectureLayer.Architecture;

namespace Atv32FactorySettings.src.online
{
    class WriteSCSParamInDrive : IFactorySettingsRequest
    {
        private ushort Value = 0;

        private const string MODEL_PATH = "ATV32#DEV#Drive#DeviceModule.CD.ParameterModel";
        public const string SCS_PARAMETER_PATH = "MDL#DeviceParameters|CFG#RAM|PRM#SCS";
        private const string WRITE_PARAM_SYNCHRO_SERVICE_ID = "WriteSynchronizedParameter";

        //variables for services kernel
        private IKernel kernel;
        private IDeviceBrick systemDevice;
        private ParametersManager.Architecture.ParametersManagerBrick pmBrick;

        private IParameter paramSCS;
        private IAttribute valueSCS;

        public WriteSCSParamInDrive(ushort scsValue, IKernel kernel, IDeviceBrick systemDevice)
        {
            this.kernel = kernel;
            this.systemDevice = systemDevice;
            // The parameter model brick is resolved once here, while the SCS parameter itself is
            // looked up again on every ExecuteRequest.
            this.pmBrick = kernel.ElementsProvider.GetElement<ParametersManager.Architecture.ParametersManagerBrick>(MODEL_PATH);
            Value = scsValue;
        }

        /// <summary>
        /// The owner argument is not used; sub-devices come from the systemDevice given to the
        /// constructor.
        /// </summary>
        public Object[] ExecuteRequest(IDeviceBrick owner)
        {            
            IDeviceBrick ServiceProvider = null;
            
            Object[] parametersOut = null;
            paramSCS = pmBrick.parameterManagerPort.GetElement(SCS_PARAMETER_PATH) as IParameter;
            valueSCS = paramSCS.GetAttribute("Value");
            // The service is passed only paramSCS, so the value it writes is whatever was set
            // here, and this step has to come before the call.
            valueSCS.ChangeFrom(this, Value);

            // Sub-devices are tried in the dictionary's enumeration order, and the first match
            // wins.
            foreach (var dev in systemDevice.SubDevices.Values)
            {
                if (dev.SynchronousServiceExists(WRITE_PARAM_SYNCHRO_SERVICE_ID))
                {
                    ServiceProvider = dev;
                    break;
                }
            }

            if (ServiceProvider != null)
            {
                parametersOut = kernel.ServicesManager.ExecuteInternalService(WRITE_PARAM_SYNCHRO_SERVICE_ID, 
                    ServiceProvider, new Object[] { paramSCS });
            }

            return parametersOut;

        }
    }
}
