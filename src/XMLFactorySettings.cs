/*
 * Builds an XML layout that names one factory-settings action and hands it to the system device.
 * _GetFactorySettingXML writes nested elements: a System device node, a drive device node, a
 * factory-settings title group, then one group picked by the copy mode. Each element comes from
 * one of two helpers that open an element without closing it. WriteEndDocument then closes them
 * all. ApplyFactorySettings builds that string and gives it to the system device through its
 * ISystemDevice interface. The remaining constants hold message formats, the CGTY parameter path
 * and names and values for the two factory modes.
 */
using System;
using System.Text;
using System.Xml;
using DD.SysDev.Architecture;
using ArchitectureLayer.Architecture;
using CommunicationUtilities;
using Tools;


namespace Atv32FactorySettings
{
	/// <summary>
	/// Class to make the XML for Build Layout used to display the factory settings
	/// </summary>
	public class XMLFactorySettings
	{
		/// <summary>
		/// Every member has its own case in _GetFactorySettingXML, which maps it to one id string
		/// used as both label and groupId.
		/// </summary>
		public enum FactorySettingsCopyMode
		{
			ExecuteFactorySettings,
			SaveConfiguration,
			SaveConfiguration1,
			ZallanexFactorySettingsActive,
			RestoreConfiguration,
			RestoreConfiguration1,
			OEMFactorySettingsActive,
			SaveAsOEMFactorySettings,
			SaveRamToRamTmp,
			RestoreRamFromRamTmp,
			/// <summary>
			/// Visibility and MyMenu members map to the base id plus a "[personalisation
			/// visibility]" or "[personalisation mymenu]" suffix.
			/// </summary>
			ExecuteFactorySettingsVisibility,
			ExecuteFactorySettingsMyMenu,
			SaveConfigurationVisibility,
			SaveConfigurationMyMenu,
			ZallanexFactorySettingsActiveVisibility,
			ZallanexFactorySettingsActiveMyMenu,
			RestoreConfigurationVisibility,
			RestoreConfigurationMyMenu,
			OEMFactorySettingsActiveVisibility,
			OEMFactorySettingsActiveMyMenu,
			SaveAsOEMFactorySettingsVisibility,
			SaveAsOEMFactorySettingsMyMenu,
			SaveRamToRamTmpVisibility,
			SaveRamToRamTmpMyMenu,
			RestoreRamFromRamTmpVisibility,
			RestoreRamFromRamTmpMyMenu,
			/// <summary>
			/// These four map to "factory settings_" ids; MotorConf maps to the "_MotorControl"
			/// suffix, not "_MotorConf".
			/// </summary>
			ExecuteFactorySettingsDriveConf,
			ExecuteFactorySettingsMotorConf,
			ExecuteFactorySettingsCommunicationConf,
			ExecuteFactorySettingsDisplayConf
		}

		/// <summary>
		/// Element and attribute names written by the two helper methods.
		/// </summary>
		private const string _DeviceXmlNodeName                      = "DeviceGroupHierarchy";
		private const string _LabelXmlAttributeName                  = "label";
		private const string _DeviceIdXmlAttributeName               = "deviceId";
		private const string _FactorySettingsXmlNodeName             = "Group";
		private const string _FactorySettingsIdXmlAttributeName      = "groupId";
		private const string _VersionXmlAttributeName                = "version";
        /// <summary>
        /// Public, and written as the selected attribute on both device and group elements.
        /// </summary>
        public  const string _SelectedXmlAttributeName               = "selected";

		/// <summary>
		/// Each id below is written twice by _GetFactorySettingXML, as the label and as the groupId
		/// of the mode group.
		/// </summary>
		private const string _SaveOEMFactorySettingsId                  = "save as OEM factory settings";
		private const string _OEMFactorySettingsActiveId                = "OEM factory settings active";
		private const string _RestoreConfigurationId                    = "restore configuration";
		private const string _RestoreConfiguration1Id                   = "restore configuration1";
		private const string _ZallanexFactorySettingsActiveId          = "=S= factory settings active";
		private const string _SavedConfigurationId                      = "saved configuration";
		private const string _SavedConfiguration1Id                     = "saved configuration1";
		private const string _ExecuteFactorySettingsId                  = "factory settings";
		/// <summary>
		/// Personalisation variants: the base id text followed by a bracketed suffix.
		/// </summary>
		private const string _RestoreConfigurationVisibilityId          = "restore configuration [personalisation visibility]";
		private const string _SaveConfigurationVisibilityId             = "saved configuration [personalisation visibility]";
		private const string _RestoreConfigurationMyMenuId              = "restore configuration [personalisation mymenu]";
		private const string _SaveConfigurationMyMenuId                 = "saved configuration [personalisation mymenu]";
		private const string _OEMFactorySettingsActiveVisibilityId      = "OEM factory settings active [personalisation visibility]";
		private const string _OEMFactorySettingsActiveMyMenuId          = "OEM factory settings active [personalisation mymenu]";
		private const string _SaveOEMFactorySettingsVisibilityId        = "save as OEM factory settings [personalisation visibility]";
		private const string _SaveOEMFactorySettingsMyMenuId            = "save as OEM factory settings [personalisation mymenu]";
		private const string _ExecuteFactorySettingsVisibilityId        = "factory settings [personalisation visibility]";
		private const string _ExecuteFactorySettingsMyMenuId            = "factory settings [personalisation mymenu]";
		private const string _ZallanexFactorySettingsActiveVisibilityId= "=S= factory settings active [personalisation visibility]";
		private const string _ZallanexFactorySettingsActiveMyMenuId    = "=S= factory settings active [personalisation mymenu]";
		private const string _SaveRamToRamTmpVisibilityId               = "Save RAM to RAM_TMP [personalisation visibility]";
		private const string _SaveRamToRamTmpMyMenuId                   = "Save RAM to RAM_TMP [personalisation mymenu]";
		private const string _RestoreRamFromRamTmpVisibilityId          = "Restore RAM from RAM_TMP [personalisation visibility]";
		private const string _RestoreRamFromRamTmpMyMenuId              = "Restore RAM from RAM_TMP [personalisation mymenu]";
		/// <summary>
		/// Ids for the four sub-area factory-settings modes.
		/// </summary>
		private const string _ExecuteFactorySettingsDriveConf           = "factory settings_DriveConf";
		private const string _ExecuteFactorySettingsMotorConf           = "factory settings_MotorControl";
		private const string _ExecuteFactorySettingsCommunicationConf   = "factory settings_Communication";
		private const string _ExecuteFactorySettingsDisplayConf         = "factory settings_DisplayConf";
		private const string _SaveRamToRamTmpId                         = "Save RAM to RAM_TMP";
		private const string _RestoreRamFromRamTmpId                    = "Restore RAM from RAM_TMP";


        /// <summary>
        /// Written as the version attribute of both device nodes.
        /// </summary>
        private const string _FactoryXMLVersion                      = "1.0.0.0";

		/// <summary>
		/// Used twice, as the drive node's label and as the label of the title group.
		/// </summary>
		private const string _DriveLabel                             = "Drive V1 factory settings";

		/// <summary>
		/// groupId of the title group, which always precedes the mode group.
		/// </summary>
		private const string _Atv32FactorySettingsId      = "FactorySettings";

		/// <summary>
		/// deviceId of the second device node, nested under the System node.
		/// </summary>
		private const string _DriveId             = "ATV32#DEV#Drive#DeviceModule.DD.Device";
		/// <summary>
		/// The System node uses "System" for both its deviceId and its label.
		/// </summary>
		private const string _SystemId            = "System";
		private const string _SystemLabel         = "System";

		private const string _SettingsModeErrorMessage  = "Settings copy mode Invalid";

		/// <summary>
		/// Format strings with one {0} placeholder, meant for string.Format.
		/// </summary>
		public const string _ErrorMsgNoSystemDevice               = "{0} : no system device to get the factory settings hierarchy.";
		protected const string _ErrorMsgNotCGTYExpectedValue      = "{0} : no expected value for the parameter CGTY.";
		public const string _ErrorMsgNoAttribute                  = "{0} : No attribute associated to the parameter CGTY.";
		public const string _FactorySettingsErrorMessage          = "Factory Settings mode error";

		public const string _SystemDeviceBrickPropertyId = "SYSTEM_DEVICE";

		public const string _FunctionNameBuildLayout = "BuildLayout";
		public const string _DriveDeviceId           = "Drive";

		/// <summary>
		/// Unlike the parameter paths in the write requests, this one ends with an ATB#Value
		/// attribute part.
		/// </summary>
		public const string _CGTYPath                = "MDL#DeviceParameters|CFG#RAM|PRM#CGTY|ATB#Value";

		/// <summary>
		/// Key strings and numeric values for the two factory modes: CUS with 0 and OEM with 10.
		/// </summary>
		public const string _ZallanexKeyEnum = "CUS";
		public const string _OEMKeyEnum       = "OEM";

		public const short _ZallanexValueEnum = 0;
		public const short _OEMValueEnum       = 10;

		/// <summary>
		/// Name stored as a constant; ApplyFactorySettings in this class calls
		/// ISystemDevice.ApplyFactorySettings directly, not through this string.
		/// </summary>
		public const string _ApplyFactorySettingsFunctionName = "ExecuteFactorySettingsService";
		/// <summary>
		/// Written as the selected attribute on every element this class produces.
		/// </summary>
		private const string _trueConstant = "true";
      
		/// <summary>
		/// Method to call 
		/// </summary>
		/// <param name="settingsCopyMode">copy mode to be done</param>
		/// <returns>XML string the with parameters</returns>
		public static string _GetFactorySettingXML(FactorySettingsCopyMode settingsCopyMode)
		{
			// Creation of the StringBuilder where the XML data are stored before being wrote in the XML file
			StringBuilder sbXmlDocument = new StringBuilder(4096);
            // Creation of the XML file
			XmlWriter xmlWriter = Tools.Xml.Writing.CreateXmlWriter(true, true, sbXmlDocument);
			// Creation of the headers
			xmlWriter.WriteStartDocument(); 

			// Neither helper writes an end tag, so this node stays open and everything after it
			// nests inside: System, then Drive, then the title group, then the mode group.
			_AddDeviceFactorySettingsNode(xmlWriter, _SystemId, _SystemLabel, _FactoryXMLVersion, _trueConstant);
			// Same version and selected values as the System node; only id and label differ.
			_AddDeviceFactorySettingsNode(xmlWriter, _DriveId, _DriveLabel, _FactoryXMLVersion, _trueConstant);
           
			// Add Factory Settings title
			_AddFactorySettingsNode(xmlWriter, _DriveLabel, _trueConstant, _Atv32FactorySettingsId);

			// Add mode Copy factory settings
			switch(settingsCopyMode)
			{
				// Each case writes one Group with selected="true" and the same id as label and
				// groupId. For SaveConfiguration1, the innermost element is Group label="saved
				// configuration1" selected="true" groupId="saved configuration1". There is no
				// default branch: a value outside the enum leaves only the title group.
				case FactorySettingsCopyMode.ExecuteFactorySettings:
					_AddFactorySettingsNode(xmlWriter, _ExecuteFactorySettingsId, _trueConstant, _ExecuteFactorySettingsId);
					break;
				
				case FactorySettingsCopyMode.ExecuteFactorySettingsVisibility:
					_AddFactorySettingsNode(xmlWriter, _ExecuteFactorySettingsVisibilityId, _trueConstant, _ExecuteFactorySettingsVisibilityId);
					break;
				
				case FactorySettingsCopyMode.ExecuteFactorySettingsMyMenu:
					_AddFactorySettingsNode(xmlWriter, _ExecuteFactorySettingsMyMenuId, _trueConstant, _ExecuteFactorySettingsMyMenuId);
					break;
				
				case FactorySettingsCopyMode.SaveConfiguration:
					_AddFactorySettingsNode(xmlWriter, _SavedConfigurationId, _trueConstant, _SavedConfigurationId);
					break;

				case FactorySettingsCopyMode.SaveConfiguration1:
					_AddFactorySettingsNode(xmlWriter, _SavedConfiguration1Id, _trueConstant, _SavedConfiguration1Id);
					break;					

				case FactorySettingsCopyMode.SaveConfigurationVisibility:
					_AddFactorySettingsNode(xmlWriter, _SaveConfigurationVisibilityId, _trueConstant, _SaveConfigurationVisibilityId);
					break;
				
				case FactorySettingsCopyMode.SaveConfigurationMyMenu:
					_AddFactorySettingsNode(xmlWriter, _SaveConfigurationMyMenuId, _trueConstant, _SaveConfigurationMyMenuId);
					break;

				case FactorySettingsCopyMode.ZallanexFactorySettingsActive:
					_AddFactorySettingsNode(xmlWriter, _ZallanexFactorySettingsActiveId, _trueConstant, _ZallanexFactorySettingsActiveId);
					break;
				
				case FactorySettingsCopyMode.ZallanexFactorySettingsActiveVisibility:
					_AddFactorySettingsNode(xmlWriter, _ZallanexFactorySettingsActiveVisibilityId, _trueConstant, _ZallanexFactorySettingsActiveVisibilityId);
					break;				
				
				case FactorySettingsCopyMode.ZallanexFactorySettingsActiveMyMenu:
					_AddFactorySettingsNode(xmlWriter, _ZallanexFactorySettingsActiveMyMenuId, _trueConstant, _ZallanexFactorySettingsActiveMyMenuId);
					break;

				case FactorySettingsCopyMode.RestoreConfiguration:
					_AddFactorySettingsNode(xmlWriter, _RestoreConfigurationId, _trueConstant, _RestoreConfigurationId);
					break;
				
				case FactorySettingsCopyMode.RestoreConfiguration1:
					_AddFactorySettingsNode(xmlWriter, _RestoreConfiguration1Id, _trueConstant, _RestoreConfiguration1Id);
					break;
				
				case FactorySettingsCopyMode.RestoreConfigurationVisibility:
					_AddFactorySettingsNode(xmlWriter, _RestoreConfigurationVisibilityId, _trueConstant, _RestoreConfigurationVisibilityId);
					break;
				
				case FactorySettingsCopyMode.RestoreConfigurationMyMenu:
					_AddFactorySettingsNode(xmlWriter, _RestoreConfigurationMyMenuId, _trueConstant, _RestoreConfigurationMyMenuId);
					break;

				case FactorySettingsCopyMode.OEMFactorySettingsActive:
					_AddFactorySettingsNode(xmlWriter, _OEMFactorySettingsActiveId, _trueConstant, _OEMFactorySettingsActiveId);
					break;
				
				case FactorySettingsCopyMode.OEMFactorySettingsActiveVisibility:
					_AddFactorySettingsNode(xmlWriter, _OEMFactorySettingsActiveVisibilityId, _trueConstant, _OEMFactorySettingsActiveVisibilityId);
					break;
				
				case FactorySettingsCopyMode.OEMFactorySettingsActiveMyMenu:
					_AddFactorySettingsNode(xmlWriter, _OEMFactorySettingsActiveMyMenuId, _trueConstant, _OEMFactorySettingsActiveMyMenuId);
					break;

				case FactorySettingsCopyMode.SaveAsOEMFactorySettings:
					_AddFactorySettingsNode(xmlWriter, _SaveOEMFactorySettingsId, _trueConstant, _SaveOEMFactorySettingsId);
					break;
				
				case FactorySettingsCopyMode.SaveAsOEMFactorySettingsVisibility:
					_AddFactorySettingsNode(xmlWriter, _SaveOEMFactorySettingsVisibilityId, _trueConstant, _SaveOEMFactorySettingsVisibilityId);
					break;

				case FactorySettingsCopyMode.SaveAsOEMFactorySettingsMyMenu:
					_AddFactorySettingsNode(xmlWriter, _SaveOEMFactorySettingsMyMenuId, _trueConstant, _SaveOEMFactorySettingsMyMenuId);
					break;

				case FactorySettingsCopyMode.SaveRamToRamTmp:
					_AddFactorySettingsNode(xmlWriter, _SaveRamToRamTmpId, _trueConstant, _SaveRamToRamTmpId);
					break;
				
				case FactorySettingsCopyMode.SaveRamToRamTmpVisibility:
					_AddFactorySettingsNode(xmlWriter, _SaveRamToRamTmpVisibilityId, _trueConstant, _SaveRamToRamTmpVisibilityId);
					break;

				case FactorySettingsCopyMode.SaveRamToRamTmpMyMenu:
					_AddFactorySettingsNode(xmlWriter, _SaveRamToRamTmpMyMenuId, _trueConstant, _SaveRamToRamTmpMyMenuId);
					break;

				case FactorySettingsCopyMode.RestoreRamFromRamTmp:
					_AddFactorySettingsNode(xmlWriter, _RestoreRamFromRamTmpId, _trueConstant, _RestoreRamFromRamTmpId);
					break;
				
				case FactorySettingsCopyMode.RestoreRamFromRamTmpVisibility:
					_AddFactorySettingsNode(xmlWriter, _RestoreRamFromRamTmpVisibilityId, _trueConstant, _RestoreRamFromRamTmpVisibilityId);
					break;

				case FactorySettingsCopyMode.RestoreRamFromRamTmpMyMenu:
					_AddFactorySettingsNode(xmlWriter, _RestoreRamFromRamTmpMyMenuId, _trueConstant, _RestoreRamFromRamTmpMyMenuId);
					break;

				// These four cases are in a different order from the enum; case order has no
				// effect on which one matches.
				case FactorySettingsCopyMode.ExecuteFactorySettingsCommunicationConf:
					_AddFactorySettingsNode(xmlWriter, _ExecuteFactorySettingsCommunicationConf, _trueConstant, _ExecuteFactorySettingsCommunicationConf);
					break;	
				
				case FactorySettingsCopyMode.ExecuteFactorySettingsDisplayConf:
					_AddFactorySettingsNode(xmlWriter, _ExecuteFactorySettingsDisplayConf, _trueConstant, _ExecuteFactorySettingsDisplayConf);
					break;	
				
				case FactorySettingsCopyMode.ExecuteFactorySettingsDriveConf:
					_AddFactorySettingsNode(xmlWriter, _ExecuteFactorySettingsDriveConf, _trueConstant, _ExecuteFactorySettingsDriveConf);
					break;	
			
				case FactorySettingsCopyMode.ExecuteFactorySettingsMotorConf:
					_AddFactorySettingsNode(xmlWriter, _ExecuteFactorySettingsMotorConf, _trueConstant, _ExecuteFactorySettingsMotorConf);
					break;	

			}

			// Closing the XML file
			xmlWriter.WriteEndDocument();
            // WriteEndDocument has already closed the four open elements, so the string ends with
            // their end tags. Flush moves any buffered output into sbXmlDocument before it is
            // read.
            xmlWriter.Flush();
            // The writer is closed before ToString reads the builder, so the returned text is
            // complete.
            xmlWriter.Close();
			// Returning the generated xml as a string
    		return sbXmlDocument.ToString();

		}

		/// <summary>
		/// Method to create the top node with Device information
		/// </summary>
		/// <param name="xmlWriter">XML output stream.</param>
		/// <param name="deviceId">device id</param>
		/// <param name="labelName">device label id</param>
		private static void _AddDeviceFactorySettingsNode(XmlWriter xmlWriter, string deviceId, string labelName, string versionName, string selectedName)
		{
			// Writes the label, deviceId, version and selected attributes, in that order, and
			// leaves the element open for children.
			xmlWriter.WriteStartElement(_DeviceXmlNodeName);
			xmlWriter.WriteAttributeString(_LabelXmlAttributeName, labelName);
			xmlWriter.WriteAttributeString(_DeviceIdXmlAttributeName, deviceId);
			xmlWriter.WriteAttributeString(_VersionXmlAttributeName, versionName);
			xmlWriter.WriteAttributeString(_SelectedXmlAttributeName, selectedName);
		}

		/// <summary>
		/// Method to add all the FactorySettings.
		/// </summary>
		/// <param name="xmlWriter">XML output stream.</param>
		/// <param name="labelName">name of the page</param>
		/// <param name="selectedName">false or true to be selcted</param>
		/// <param name="factoryId">Factory Id</param>
		private static void _AddFactorySettingsNode(XmlWriter xmlWriter, string labelName, string selectedName, string factoryId)
		{
			// The Group stays open, so a second call nests the new Group inside the previous one
			// rather than beside it. Writing siblings would need WriteEndElement in between.
			xmlWriter.WriteStartElement(_FactorySettingsXmlNodeName);
			xmlWriter.WriteAttributeString(_LabelXmlAttributeName, labelName);
			xmlWriter.WriteAttributeString(_SelectedXmlAttributeName, selectedName);
			xmlWriter.WriteAttributeString(_FactorySettingsIdXmlAttributeName, factoryId);
		}

        
		/// <summary>
		/// Replace the whole variable settings copy layout with the data send
		/// </summary>
		/// <param name="systemDevice">SystemDevice contained in the kernel.SystemDevice. Use to find if a device</param>
		/// <param name="factorySettingsCopyMode">Enum to know wich mode of settings copy</param>
		public static void ApplyFactorySettings(IDeviceBrick systemDevice, FactorySettingsCopyMode factorySettingsCopyMode)
		{
			// The layout is rebuilt from the mode on every call; nothing is cached.
			string layoutWithDatas = _GetFactorySettingXML(factorySettingsCopyMode);
			
			// Looks up the sub-device under the key "Drive". The layout then goes to
			// ISystemDevice.ApplyFactorySettings through an explicit cast, which throws
			// InvalidCastException if systemDevice does not implement that interface.
			IDeviceBrick deviceBrick = systemDevice.SubDevices[_DriveDeviceId];
			((ISystemDevice)systemDevice).ApplyFactorySettings(layoutWithDatas);
		}
	}

}//namespace
