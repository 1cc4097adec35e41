/*
 * Lets the user switch the drive's factory-settings set between the standard set and the OEM set,
 * then applies the switch to the connected device and to the offline parameter model.
 * ExecuteFunction drives one run: Init reads the current mode from CGTY in the RAM configuration,
 * ShowCustomizeScreen asks for the choice and confirms it, and Customize runs the online step and
 * then the offline step for the chosen mode. Each step records failure in the shared
 * m_ErrorMessage and messageType fields, which ExecuteFunction reads afterwards to pick the
 * closing dialog. bModifyOEM lasts across runs on the same instance and decides which confirmation
 * screen appears.
 */
using System;
using DD.SysDev.Device;
using DD.SysDev.Architecture;
using System.Windows.Forms;
using DD.FM.Architecture;
using ParametersManager.Valorizations.Attributes.Enum;
using CommunicationUtilities;
using ATV32FunctionsTools;
using DD.ATV32DR.Communications.Devices.DeviceServices.FactorySettings;
using GUILibraryInterfaces.DialogBox;

namespace Atv32FactorySettings
{
    class CustomizeAtv32FactorySettingsService : FunctionService
    {
        /// <summary>
        /// Holds the same text as ConfirmOEMFactorySettingsScreen.cConfirmFactorySettingsId.
        /// </summary>
        private const string cConfirmOEMFactorySettingsId = "ConfirmOEMFactorySettingsId";
        /// <summary>
        /// Service id and functional model id are the same string; both go to the base constructor,
        /// and the model id is also assigned to functionModelId.
        /// </summary>
        private const string _ServiceId = "CustomizeAtv32FactorySettingsService";
        private const string _functionalModelId = "CustomizeAtv32FactorySettingsService";

        /// <summary>
        /// Element paths into the parameter model, each naming the ExclusionGroup attribute of one
        /// group under FactorySettings. The offline steps copy the value of the OEM or =S= group's
        /// attribute into the plain factory-settings group's attribute.
        /// </summary>
        private const string FACTORYSETTINGSEXCLUSIONGROUPFS = "MDL#DeviceParameters|GRP#FactorySettings|GRP#factory settings|ATB#FactorySetting_ExclusionGroup";
        private const string FACTORYSETTINGSEXCLUSIONGROUPOEM = "MDL#DeviceParameters|GRP#FactorySettings|GRP#OEM factory settings active|ATB#FactorySetting_ExclusionGroup";
        private const string FACTORYSETTINGSEXCLUSIONGROUPCUS = "MDL#DeviceParameters|GRP#FactorySettings|GRP#=S= factory settings active|ATB#FactorySetting_ExclusionGroup";

        /// <summary>
        /// Text for the closing dialog: the ErrorNoError resource on success, or an error code
        /// string that Customize sets after the steps have run.
        /// </summary>
        private string m_ErrorMessage;
        /// <summary>
        /// Holds the mode Init read from the device, then is overwritten in ExecuteFunction with
        /// the user's choice before Customize switches on it.
        /// </summary>
        private FactorySettingsMode factorySettingsMode;
        private ParametersManager.Architecture.ParametersManagerBrick pmBrick;
        /// <summary>
        /// Value attribute of CGTY in the RAM configuration; Init reads it as text, and the offline
        /// steps write "CUS" or "OEM" into it.
        /// </summary>
        private ParametersManager.Valorizations.Attributes.Enum.EnumAttribute<short> factorySettingsModeAttribute;
        private readonly IDeviceBrick systemDevice;
        private FactorySettingsOnline factorySettingsOnline;
        private readonly FunctionsManagerBrick functionManager;
        /// <summary>
        /// Init does not reset it, so it carries over between runs of the same instance; a
        /// confirmed OEM choice sets it, and a confirmed return to the standard set clears it.
        /// </summary>
        private bool bModifyOEM;
        /// <summary>
        /// Error makes ExecuteFunction show the function manager's error panel; Information makes
        /// it show the result screen.
        /// </summary>
        private DialogMessageType messageType;

        public CustomizeAtv32FactorySettingsService(ArchitectureLayer.Architecture.IArchitectureElement serviceOwner)
            : base(_ServiceId, _functionalModelId, serviceOwner)
        {
            // Starts from the top of the device tree, so later calls such as LaunchDownload start
            // at the root and reach every subdevice.
            systemDevice = GetRootDevice((DeviceBrick)serviceOwner);
            functionModelId = _functionalModelId;
            // ExecuteFunction checks this for null before it shows the error panel.
            functionManager = systemDevice.Kernel.ElementsProvider.GetElement<FunctionsManagerBrick>("ATV32#FunctionModule#FunctionModule.DD.UserFunctions");
            m_ErrorMessage = Atv32FactorySettings.Properties.Resources.ErrorNoError;
            messageType = DialogMessageType.Information;
        }

        /// <summary>
        /// Follows ParentDevice links until a device has no parent or names itself as its own
        /// parent, and returns that device; a device with no parent is returned as it is.
        /// </summary>
        protected IDeviceBrick GetRootDevice(DeviceBrick _deviceBrick)
        {
            IDeviceBrick parentDeviceBrick = _deviceBrick;
            while (parentDeviceBrick.ParentDevice != null && parentDeviceBrick.ParentDevice != parentDeviceBrick)
            {
                parentDeviceBrick = parentDeviceBrick.ParentDevice;
            }
            return parentDeviceBrick;
        }

        /// <summary>
        /// Whatever arguments arrive are replaced by one empty string before the base class sees
        /// them.
        /// </summary>
        public override bool BeforeRun(params object[] arguments)
        {
            return base.BeforeRun(new object[] { string.Empty });
        }

        /// <summary>
        /// Returns true on every path; success or failure reaches the user only through the closing
        /// dialog, not through the return value.
        /// </summary>
        protected override bool ExecuteFunction()
        {
            bool result = true;


            Init();

            // Preselects an option on the choice screen from the mode Init read: OEMMode
            // preselects mrOkOem, and any other mode preselects mrOkS.
            CustomizeFactorySettingsScreen.ModalResult modalResult = CustomizeFactorySettingsScreen.ModalResult.mrOkS;
            if (factorySettingsMode == FactorySettingsMode.OEMMode)
            {
                modalResult = CustomizeFactorySettingsScreen.ModalResult.mrOkOem;
                
            }
            // The wait dialog opens only after the user has confirmed, and it closes once
            // Customize returns.
            if (ShowCustomizeScreen(ref modalResult))
            {
                PleaseDialogBoxManager dialogBox = new PleaseDialogBoxManager((DeviceBrick)systemDevice);
                dialogBox.LaunchWaitDialogBox();

                // The chosen option, not the device's earlier mode, decides what Customize
                // applies; e.g. a device in OEM mode with mrOkS chosen takes the standard branch.
                factorySettingsMode = FactorySettingsMode.ZallanexMode;
                if (modalResult == CustomizeFactorySettingsScreen.ModalResult.mrOkOem)
                {
                    factorySettingsMode = FactorySettingsMode.OEMMode;
                }
                Customize();
                dialogBox.CloseWaitDialogBox();
                // Customize leaves messageType as Error or Information, so one of the two closing
                // dialogs is shown; the error panel is skipped when the function manager was not
                // found.
                if (messageType.Equals(DialogMessageType.Error))
                {
                    if (functionManager != null)
                    {
                        functionManager.DisplayComplexDialogBoxNoBorder("ErrorMessageDisplayPanel", new object[] { m_ErrorMessage });
                    }
                }
                else if (messageType.Equals(DialogMessageType.Information))
                {
                    // On success m_ErrorMessage holds the ErrorNoError resource, and the result
                    // screen receives it along with the message type.
                    ResultFromFactorySettingsScreen.ShowModal(kernel, new object[] { m_ErrorMessage, messageType });                    
                }
            }  

            return result;
        }

        /// <summary>
        /// Builds a new online helper on every run and reads the current mode; it must run before
        /// ShowCustomizeScreen and Customize, because the preselection and the offline steps both
        /// rely on factorySettingsModeAttribute and pmBrick.
        /// </summary>
        private void Init()
        {
            factorySettingsOnline = new FactorySettingsOnline(kernel, systemDevice);

            pmBrick = kernel.ElementsProvider.GetElement<ParametersManager.Architecture.ParametersManagerBrick>("ATV32#DEV#Drive#DeviceModule.CD.ParameterModel");
            // CGTY is read from the RAM configuration of the DeviceParameters model; the offline
            // steps later write the new mode into this same attribute.
            ParametersManager.Valorizations.Parameters.IParameter prm = pmBrick.GetModel("DeviceParameters").GetConfiguration("RAM").GetParameter("CGTY");
            factorySettingsModeAttribute = (ParametersManager.Valorizations.Attributes.Enum.EnumAttribute<short>)prm.GetAttribute("Value");


            // Only "CUS" and "OEM" change the mode; any other text leaves factorySettingsMode as
            // it was, which on the first run is the enum's default value.
            switch (factorySettingsModeAttribute.AsString())
            {
                case "CUS":                 
                    factorySettingsMode = FactorySettingsMode.ZallanexMode;
                    break;

                case "OEM":
                    factorySettingsMode = FactorySettingsMode.OEMMode;
                    break;
            }
        }

        /// <summary>
        /// Returns true only when the user confirms. Choosing the standard mode after OEM was
        /// active needs an extra confirmation, which clears bModifyOEM. Choosing OEM shows a
        /// first-time confirmation, or the modify screen when OEM was already chosen. Any other
        /// screen result returns false.
        /// </summary>
        private bool ShowCustomizeScreen(ref CustomizeFactorySettingsScreen.ModalResult modalResult)
        {
            // Trace on one instance: on a first run, OEM chosen and confirmed sets bModifyOEM; on
            // the next run, choosing OEM again shows the modify screen instead; a later run that
            // chooses the standard set asks ConfirmSchFactorySettingsScreen and clears bModifyOEM
            // on mrOk.
            bool bOk = false;

            // Affichage IHM de confirmation
            modalResult = CustomizeFactorySettingsScreen.ShowModal(kernel, new object[] { modalResult });

            if (modalResult == CustomizeFactorySettingsScreen.ModalResult.mrOkS)
            {
                if (bModifyOEM)
                {                   
                    bOk = (ConfirmSchFactorySettingsScreen.ShowModal(kernel, new object[0]) == ConfirmSchFactorySettingsScreen.ModalResult.mrOk);
                    // A cancelled confirmation keeps bModifyOEM true, so the next standard choice
                    // asks again.
                    bModifyOEM = !bOk;
                }
                else
                {
                    bOk = true;
                }
            }
            else if(modalResult == CustomizeFactorySettingsScreen.ModalResult.mrOkOem)
            {
                if(bModifyOEM == false)
                {
                    bOk = (ConfirmOEMFactorySettingsScreen.ShowModal(kernel, new object[0]) == ConfirmOEMFactorySettingsScreen.ModalResult.mrOk);
                    // Only a confirmed first OEM choice sends later OEM choices to the modify
                    // screen.
                    bModifyOEM = bOk;
                }
                else
                {
                    bModifyOEM = true;
                    bOk = (ModifyOEMFactorySettingsScreen.ShowModal(kernel, new object[0]) == ModifyOEMFactorySettingsScreen.ModalResult.mrOk);
                }
            }
           
            return bOk;
        }

        private void Customize()
        {            
            // Both branches run the online step first and the offline step only if it succeeded.
            // The message set here replaces any set inside those steps: Error1027 for an online
            // failure, Error1026 for an offline one.
            switch (factorySettingsMode)
            {
                case FactorySettingsMode.ZallanexMode:                    
                    //online
                    if (ActiveZallanexModeOnline())
                    {
                        //offline
                        if (ActiveZallanexModeOffline())
                        {                            
                            m_ErrorMessage = Atv32FactorySettings.Properties.Resources.ErrorNoError;
                            messageType = DialogMessageType.Information;
                            break;
                        }
                        m_ErrorMessage = "Error1026";
                        messageType = DialogMessageType.Error;
                        break;
                    }
                    m_ErrorMessage = "Error1027";
                    messageType = DialogMessageType.Error;
                    break;

                case FactorySettingsMode.OEMMode:                    
                    //online
                    if (ActiveOEMModeOnline())
                    {
                        //offline
                        if (ActiveOEMModeOffline())
                        {                            
                            m_ErrorMessage = Atv32FactorySettings.Properties.Resources.ErrorNoError;
                            messageType = DialogMessageType.Information;
                            break;
                        }
                        m_ErrorMessage = "Error1026";
                        messageType = DialogMessageType.Error;
                        break;
                    }
                    m_ErrorMessage = "Error1027";
                    messageType = DialogMessageType.Error;
                    break;

                // Reached only when factorySettingsMode holds neither mode.
                default:
                    m_ErrorMessage = "Error1025";
                    messageType = DialogMessageType.Error;
                    break;
            }
        }

        /// <summary>
        /// When the device is not online, nothing is sent and the result stays true, so Customize
        /// goes on to the offline step alone.
        /// </summary>
        private bool ActiveOEMModeOnline()
        {
            bool result = true;
            if (factorySettingsOnline.IsOnline())
            {                
                // Five services run in order, each only if the one before answered true in its
                // first element: set CGTY to CUS, back up the RAM configuration, set FRY, set SCS,
                // and read CGTY back.
                object[] exeServiceResult = factorySettingsOnline.ExecuteFactorySettingsService(FactorySettingsOnline.FactorySettingsOnlineMode.SetCGTYParameterCUS);
                if (exeServiceResult != null && exeServiceResult.Length > 0 && (bool)exeServiceResult[0])
                {                                                                
                    exeServiceResult = factorySettingsOnline.ExecuteFactorySettingsService(FactorySettingsOnline.FactorySettingsOnlineMode.BackupRAMConfiguration);
                    if (exeServiceResult != null && exeServiceResult.Length > 0 && (bool)exeServiceResult[0])
                    {                        
                        exeServiceResult = factorySettingsOnline.ExecuteFactorySettingsService(FactorySettingsOnline.FactorySettingsOnlineMode.SetFRYParameter);
                        if (exeServiceResult != null && exeServiceResult.Length > 0 && (bool)exeServiceResult[0])
                        {                        
                            exeServiceResult = factorySettingsOnline.ExecuteFactorySettingsService(FactorySettingsOnline.FactorySettingsOnlineMode.SetSCSParameter);
                            if (exeServiceResult != null && exeServiceResult.Length > 0 && (bool)exeServiceResult[0])
                            {                                
                                exeServiceResult = factorySettingsOnline.ExecuteFactorySettingsService(FactorySettingsOnline.FactorySettingsOnlineMode.ReadCGTYParameter);
                                if (exeServiceResult != null && exeServiceResult.Length > 0 && (bool)exeServiceResult[0])
                                {
                                    // The bytes are reversed in place before BitConverter reads
                                    // them in machine order; e.g. {0x00, 0x01} becomes {0x01,
                                    // 0x00}, which a little-endian machine reads as 1.
                                    Array.Reverse((byte[])exeServiceResult[1]);
                                    // CGTY is set to OEM only when the value read back equals
                                    // CommunicationUtilities._ZallanexModeValue.
                                    if (BitConverter.ToUInt16((byte[])exeServiceResult[1], 0) == CommunicationUtilities._ZallanexModeValue)
                                    {                                                        

                                        exeServiceResult = factorySettingsOnline.ExecuteFactorySettingsService(FactorySettingsOnline.FactorySettingsOnlineMode.SetCGTYParameterOEM);                                    
                                    }
                                }
                            }
                        }
                    }
                }
                // The outcome is the answer of whichever call ran last: a chain that stopped early
                // gives false, and a read-back that did not match ends with the read's own
                // success.
                result = exeServiceResult != null && exeServiceResult.Length > 0 && (bool)exeServiceResult[0];
                if(!result)
                {
                    m_ErrorMessage = "Error1027";
                    messageType = DialogMessageType.Error;
                }
            }
            return result;
        }

        private bool ActiveZallanexModeOnline()
        {
            // As in the OEM online step, a device that is not online leaves result true; when it
            // is online, result stays false until LaunchDownload succeeds.
            bool result = true;
            try
            {
                if (factorySettingsOnline.IsOnline())
                {
                    result = false;

                    object[] exeServiceResult = factorySettingsOnline.ExecuteFactorySettingsService(FactorySettingsOnline.FactorySettingsOnlineMode.SetCGTYParameterCUS);
                    // After CGTY is set to CUS, the order is: save RAM to a temporary copy,
                    // execute the factory settings, back up the RAM configuration, restore RAM
                    // from the temporary copy, download to every device in the tree, and copy the
                    // current configuration to EEPROM. Each later service runs only if the one
                    // before answered true.
                    if (exeServiceResult != null && exeServiceResult.Length > 0 && (bool)exeServiceResult[0])
                    {
                        ((ISystemDevice)systemDevice).ApplyFactorySettings(XMLFactorySettings._GetFactorySettingXML(XMLFactorySettings.FactorySettingsCopyMode.SaveRamToRamTmp));
                        //  Retablissement des parametres de la ram (change en eeprom)
                        exeServiceResult = factorySettingsOnline.ExecuteFactorySettingsService(FactorySettingsOnline.FactorySettingsOnlineMode.ExecuteZallanexFactorySettings);
                        if (exeServiceResult != null && exeServiceResult.Length > 0 && (bool)exeServiceResult[0])
                        {
                            exeServiceResult = factorySettingsOnline.ExecuteFactorySettingsService(FactorySettingsOnline.FactorySettingsOnlineMode.BackupRAMConfiguration);
                            if (exeServiceResult != null && exeServiceResult.Length > 0 && (bool)exeServiceResult[0])
                            {
                                ((ISystemDevice)systemDevice).ApplyFactorySettings(XMLFactorySettings._GetFactorySettingXML(XMLFactorySettings.FactorySettingsCopyMode.RestoreRamFromRamTmp));
                                // If the download fails, the EEPROM copy is skipped and the switch
                                // fails.
                                result = LaunchDownload(systemDevice);
                                if (result)
                                {
                                    exeServiceResult = factorySettingsOnline.ExecuteFactorySettingsService(FactorySettingsOnline.FactorySettingsOnlineMode.CopyCurrentConfigurationToEEPROMCurrentConfiguration);
                                }
                            }
                        }
                    }
                    // Needs both a successful download and a true first element from the last
                    // service called; if the chain stopped early, the answer of the call that
                    // failed makes this false.
                    result = result && exeServiceResult != null && exeServiceResult.Length > 0 && (bool)exeServiceResult[0];
                }                
                if (!result)
                {
                    m_ErrorMessage = "Error1027";
                    messageType = DialogMessageType.Error;
                }
            }
            catch (Exception)
            {
                // An exception skips the message assignment above; Customize still sets Error1027
                // once this returns false.
                result = false;                   
            }
            return result;
        }

        /// <summary>
        /// Recursive: runs the device's CustomizeFCSDownload service when it exists, then does the
        /// same for every subdevice. result starts true, so a device without the service, or one
        /// that answers null, counts as success; an empty answer or a false first element counts as
        /// failure. The &amp;= still visits every subdevice after a failure; e.g. root true, one
        /// child false and another true gives false.
        /// </summary>
        private bool LaunchDownload(IDeviceBrick device)
        {
            bool result = true;
            try
            {
                if (device.SynchronousServiceExists("CustomizeFCSDownload"))
                {
                    Object exeServiceResult = device.ExecuteSynchronousDeviceService("CustomizeFCSDownload", null);
                    if (exeServiceResult != null)
                    {
                        object[] results = (object[])exeServiceResult;
                        if (results != null && results.Length > 0)
                            result = (bool)results[0];
                        else
                            result = false;
                    }
                }
                foreach (IDeviceBrick subdevice in device.SubDevices.Values)
                {
                    result &= (LaunchDownload(subdevice));
                }
            }
            catch (Exception)
            {
                // Any exception here, including a failed cast of the answer, makes this device's
                // result false, and the remaining subdevices are not visited.
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Writes OEM into the model's CGTY value and copies the OEM exclusion group into the
        /// factory-settings group while consistency is still on. It then applies the OEM XML sets
        /// with consistency turned off.
        /// </summary>
        private bool ActiveOEMModeOffline()
        {
            bool bOk = false;
            try
            {
                factorySettingsModeAttribute.ChangeFromString(this, "OEM");
                
                if (pmBrick != null)
                {
                    ParametersManager.Valorizations.Attributes.IAttribute atrFs = pmBrick.GetElement(FACTORYSETTINGSEXCLUSIONGROUPFS) as ParametersManager.Valorizations.Attributes.IAttribute;
                    ParametersManager.Valorizations.Attributes.IAttribute atrOem = pmBrick.GetElement(FACTORYSETTINGSEXCLUSIONGROUPOEM) as ParametersManager.Valorizations.Attributes.IAttribute;
                    // When the OEM group attribute is missing, the copy is skipped and the method
                    // goes on.
                    if (atrOem != null)
                    {
                        string atrOemValue = atrOem.AsString();
                        atrFs.ChangeFromString(this, atrOemValue);
                    }
                }

                // Only the device-specific parameters-manager brick can turn consistency off; with
                // any other brick type, or when DisableConsistency returns false, the method ends
                // with Error1026 and no XML set applied.
                if (pmBrick is ATV32ParametersManager.ATV32ParametersManagerBrick)
                {
                    ATV32ParametersManager.ATV32ParametersManagerBrick pmb = pmBrick as ATV32ParametersManager.ATV32ParametersManagerBrick;
                    if(pmb.DisableConsistency())
                    {                        
                        try
                        {
                            ((ISystemDevice)systemDevice).ApplyFactorySettings(XMLFactorySettings._GetFactorySettingXML(XMLFactorySettings.FactorySettingsCopyMode.SaveAsOEMFactorySettings));
                            // The mode attribute is read again after the first XML apply; if it
                            // now reads CUS, OEM is written back and the save is repeated.
                            if (factorySettingsModeAttribute.AsString().Equals("CUS"))
                            {
                                factorySettingsModeAttribute.ChangeFromString(this, "OEM");
                                ((ISystemDevice)systemDevice).ApplyFactorySettings(XMLFactorySettings._GetFactorySettingXML(XMLFactorySettings.FactorySettingsCopyMode.SaveAsOEMFactorySettings));
                            }
                            // The three OEM sets (main, MyMenu, Visibility) are saved before the
                            // three OEM-active sets are applied.
                            XMLFactorySettings.ApplyFactorySettings(systemDevice, XMLFactorySettings.FactorySettingsCopyMode.SaveAsOEMFactorySettingsMyMenu);
                            XMLFactorySettings.ApplyFactorySettings(systemDevice, XMLFactorySettings.FactorySettingsCopyMode.SaveAsOEMFactorySettingsVisibility);
                            ((ISystemDevice)systemDevice).ApplyFactorySettings(XMLFactorySettings._GetFactorySettingXML(XMLFactorySettings.FactorySettingsCopyMode.OEMFactorySettingsActive));
                            XMLFactorySettings.ApplyFactorySettings(systemDevice, XMLFactorySettings.FactorySettingsCopyMode.OEMFactorySettingsActiveMyMenu);
                            XMLFactorySettings.ApplyFactorySettings(systemDevice, XMLFactorySettings.FactorySettingsCopyMode.OEMFactorySettingsActiveVisibility);
                            bOk = true;
                        }
                        finally
                        {
                            // Consistency is re-enabled even when a step above throws.
                            pmb.EnableConsistency();
                        }
                    }
                    else
                    {
                        m_ErrorMessage = "Error1026";
                        messageType = DialogMessageType.Error;
                    }
                }
                else
                {
                    m_ErrorMessage = "Error1026";
                    messageType = DialogMessageType.Error;
                }
            }
            catch (Exception)
            {
                // The message is left unchanged here; Customize reports Error1026 when this
                // returns false.
                bOk = false;
            }
            return bOk;
        }


        /// <summary>
        /// Unlike the OEM offline step, the mode attribute and the exclusion-group copy change only
        /// inside the window where consistency is off, and the value copied comes from the =S=
        /// group.
        /// </summary>
        private bool ActiveZallanexModeOffline()
        {
            bool bOk = false;
            try
            { 
                if (pmBrick is ATV32ParametersManager.ATV32ParametersManagerBrick)
                {
                    ATV32ParametersManager.ATV32ParametersManagerBrick pmb = pmBrick as ATV32ParametersManager.ATV32ParametersManagerBrick;
                    if (pmb.DisableConsistency())
                    {
                        try
                        {
                            factorySettingsModeAttribute.ChangeFromString(this, "CUS");
                            ParametersManager.Valorizations.Attributes.IAttribute atrFs = pmBrick.GetElement(FACTORYSETTINGSEXCLUSIONGROUPFS) as ParametersManager.Valorizations.Attributes.IAttribute;
                            // If this element is missing, the call on it throws; the outer catch
                            // then returns false after the finally has re-enabled consistency.
                            string atrFscus = ((ParametersManager.Valorizations.Attributes.IAttribute)pmBrick.GetElement(FACTORYSETTINGSEXCLUSIONGROUPCUS)).AsString();
                            atrFs.ChangeFromString(this, atrFscus);
                           
                            ((ISystemDevice)systemDevice).ApplyFactorySettings(XMLFactorySettings._GetFactorySettingXML(XMLFactorySettings.FactorySettingsCopyMode.ZallanexFactorySettingsActive));
                            XMLFactorySettings.ApplyFactorySettings(systemDevice, XMLFactorySettings.FactorySettingsCopyMode.ZallanexFactorySettingsActiveMyMenu);
                            XMLFactorySettings.ApplyFactorySettings(systemDevice, XMLFactorySettings.FactorySettingsCopyMode.ZallanexFactorySettingsActiveVisibility);
                            bOk = true;
                        }
                        finally
                        {
                            // Runs whether or not the steps above threw, so consistency is back on
                            // before the outer catch handles any exception.
                            pmb.EnableConsistency();
                        }
                    }
                    else
                    {
                        // DisableConsistency returned false, so nothing in the model was changed.
                        m_ErrorMessage = "Error1026";
                        messageType = DialogMessageType.Error;
                    }
                }
                else
                {
                    m_ErrorMessage = "Error1026";
                    messageType = DialogMessageType.Error;
                }
            }
            catch (Exception)
            {
                bOk = false;
            }
            return bOk;
        }
    }
}
