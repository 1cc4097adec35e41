using DD.SysDev.Architecture;
using ParametersManager.Architecture;
using SystemDevice.Architecture;
using ParametersManager.Valorizations.Parameters;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Models;
using ArchitectureLayer.Architecture;

namespace Atv32FactorySettings.src.online
{
	/// <summary>
	/// Service d'écriture du paramètre FCS en drive
	/// </summary>
	class WriteFCSParamInDrive: IFactorySettingsRequest
	{
		/// <summary>
		/// Valeur du paramètre
		/// </summary>
		private ushort Value;
		
		/// <summary> kernel d'accès aux bricks</summary>
		private IKernel kernel;
		
		/// <summary> brick DD.SysDev </summary>
		private IDeviceBrick systemDevice;
		
		/// <summary> Brick parameterManager</summary>
		private ParametersManagerBrick pmBrick;
		
		/// <summary> Paramètre FCS </summary>
		private IParameter paramFCS;
		
		/// <summary>
		/// Value attribute of the FCS parameter, written on each request.
		/// </summary>
		private IAttribute valueFCS;
		
		/// <summary> Path FCS</summary>
		public const string FCS_PARAMETER_PATH = "MDL#DeviceParameters|CFG#RAM|PRM#FCS";
		
		/// <summary> Path ParameterModel</summary>
		private const string MODEL_PATH = "ATV32#DEV#Drive#DeviceModule.CD.ParameterModel";
		
		/// <summary> Identifiant du service d'écriture synchro dans la lib ATV32ParametersManager</summary>
		private const string WRITE_PARAM_SYNCHRO_SERVICE_ID = "WriteSynchronizedParameter";
		
		/// <summary>
		/// Constructeur
		/// Configure l'écriture en drive
		/// </summary> 
		/// <param name="fcsValue">Valeur du paramètre FCS</param>
		/// <param name="kernel">Kernel</param>
		/// <param name="systemDevice"> brick DD.SysDev </param>
		public WriteFCSParamInDrive(ushort fcsValue, IKernel kernel, IDeviceBrick systemDevice)
		{
			this.kernel = kernel;
			this.systemDevice = systemDevice;
			// The parameter model brick is looked up once here; each request afterwards reads the
			// FCS parameter from it again.
			pmBrick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(MODEL_PATH);
			this.Value = fcsValue;
		}
		
		#region Implementing IFactorySettingsRequest methods
		/// <summary>
		/// Lance l'écriture de FCS via le service WriteSynchronizedParameter
		/// </summary>
		/// <returns>Résultat de l'écriture du paramètre en drive</returns>
		public object[] ExecuteRequest(IDeviceBrick owner)
		{
			// Stays null if no sub-device offers the synchronous write service, so the caller then
			// receives null instead of the drive's reply.
			IDeviceBrick device = null;
			object[] resultsToReturn = null;
			
			paramFCS   = pmBrick.parameterManagerPort.GetElement(FCS_PARAMETER_PATH) as IParameter;
			valueFCS   = paramFCS.GetAttribute("Value");
			// The model value is changed before the write is sent, so the model keeps the
			// requested value even when no drive is found.
			valueFCS.ChangeFrom(this, this.Value);
			
			// Only the first sub-device that exposes the synchronous write service is used;
			// sub-devices after it are never tried.
			foreach(IDeviceBrick deviceBrick in this.systemDevice.SubDevices.Values)
			{
				if(deviceBrick.SynchronousServiceExists(WRITE_PARAM_SYNCHRO_SERVICE_ID))
					{
						device = deviceBrick;
						break;
					}
			}
			if(device != null)
			{
				// The parameter object itself is passed, so the drive receives the value set just
				// above.
				resultsToReturn = kernel.ServicesManager.ExecuteInternalService(WRITE_PARAM_SYNCHRO_SERVICE_ID,
				                                                                device, new object[]{paramFCS});
			}

			return resultsToReturn;
		}
		#endregion
	}
}
