// The host's part, and no more: the stand-in kernel, the system device with the drive under it,
// the parameter model, the status bar, the drive's files, the dialogs registered under their ids,
// and the plug-in's classes created by name as the host creates them.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using ArchitectureLayer.Architecture;
using ATV32DriveV1DeviceServices.Common;
using ATV32ParametersManager;
using Atv32FactorySettings;
using Utilities = Atv32FactorySettings.CommunicationUtilities;
using DD.FM.Architecture;
using DD.SysDev.Device;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Attributes.Enum;
using ParametersManager.Valorizations.Parameters;
using Protocol.ProtocolComServices;
using SystemDevice.Architecture;

namespace Atv32FactorySettingsExample
{
    public class Host
    {
        /// <summary>
        /// The plug-in looks the functions manager up under this exact path, so a dialog it shows
        /// by id reaches the manager registered in the constructor below.
        /// </summary>
        public const string FunctionsManagerPath = "ATV32#FunctionModule#FunctionModule.DD.UserFunctions";
        public const string ParameterModelPath = "ATV32#DEV#Drive#DeviceModule.CD.ParameterModel";
        /// <summary>
        /// Format with a factory-settings group name for {0}; the constructor fills three groups
        /// this way and gives them the exclusion values "0", "1" and "2".
        /// </summary>
        public const string ExclusionGroupPath = "MDL#DeviceParameters|GRP#FactorySettings|GRP#{0}|ATB#FactorySetting_ExclusionGroup";
        /// <summary>
        /// Prefix for the status bar's areas: an area name and attribute are appended, as in
        /// "ProgressAction_Area|ATB#progressBar.Value".
        /// </summary>
        private const string StatusBarPath = "MDL#Environment|CFG#DTMStatusBar|PRM#";

        public readonly Kernel Kernel = new Kernel();
        /// <summary>
        /// The drive stub accepts a download only at its own address, so the plug-in's transfers
        /// must target this same address.
        /// </summary>
        public readonly Drive Drive = new Drive(Utilities._DestinationAddress);
        public readonly SystemDeviceBrick SystemDevice;
        public readonly DeviceBrick DriveDevice;
        public readonly ATV32ParametersManagerBrick Model = new ATV32ParametersManagerBrick();
        public readonly FunctionsManagerBrick FunctionsManager = new FunctionsManagerBrick();
        /// <summary>
        /// Maps the names CUS and OEM to the values 0 and 10 and starts at 0; Program prints this
        /// model value after each run.
        /// </summary>
        public readonly EnumAttribute<short> Cgty = new EnumAttribute<short>(new Dictionary<string, short> { { "CUS", 0 }, { "OEM", 10 } }, 0);
        public readonly Int16Attribute Progress = new Int16Attribute(0);
        public readonly StringAttribute CurrentOperation = new StringAttribute("");
        public readonly FunctionService Service;

        public Host()
        {
            // The protocols manager wraps this same Drive object, so every communication service
            // the plug-in runs reads or writes it directly.
            SystemDevice = new SystemDeviceBrick(Kernel) { ProtocolsManager = new ProtocolsManager(Drive) };
            DriveDevice = new DeviceBrick("Drive", Kernel);
            // The download service reaches the drive through its device's
            // RootDevice.ProtocolsManager, so the drive device must sit under the system device
            // before the plug-in's classes are created at the end of this constructor.
            SystemDevice.AddSubDevice(DriveDevice);
            Kernel.ElementsProvider.Register(FunctionsManagerPath, FunctionsManager);
            Kernel.ElementsProvider.Register(ParameterModelPath, Model);

            // Each parameter gets the same initial value in the model and in the drive's factory,
            // RAM and EEPROM tables, so model and drive agree before any write.
            AddParameter("CGTY", Utilities._CGTYParameterAddress, Cgty);
            AddParameter("FCS", Utilities._FCSParameterAddress, new Int16Attribute(0));
            AddParameter("FRY", Utilities._FRYParameterAddress, new Int16Attribute(0));
            AddParameter("SCS", Utilities._SCSParameterAddress, new Int16Attribute(0));
            Model.Elements[string.Format(ExclusionGroupPath, "factory settings")] = new StringAttribute("0");
            Model.Elements[string.Format(ExclusionGroupPath, "=S= factory settings active")] = new StringAttribute("1");
            Model.Elements[string.Format(ExclusionGroupPath, "OEM factory settings active")] = new StringAttribute("2");
            Model.AddWriteSynchronizedParameterService(DriveDevice);

            // Progress and CurrentOperation are kept as fields so that Program can subscribe to
            // their Changed events; the warning label's attribute is not kept.
            SystemDevice.ExtraDataParametersManager.Elements[StatusBarPath + "ProgressAction_Area|ATB#progressBar.Value"] = Progress;
            SystemDevice.ExtraDataParametersManager.Elements[StatusBarPath + "WarningMessage_Area|ATB#label.Text"] = new StringAttribute("");
            SystemDevice.ExtraDataParametersManager.Elements[StatusBarPath + "CurrentOperation_Area|ATB#label.Text"] = CurrentOperation;
            // Each file's content is its name followed by " of the drive" in ASCII; for example,
            // MotorConfiguration gives 31 bytes.
            foreach (FileId file in Enum.GetValues(typeof(FileId)))
            {
                DriveDevice.DeviceModel.Files[file.ToString()] = Encoding.ASCII.GetBytes(file + " of the drive");
            }

            // A dialog's id is looked up with the dictionary indexer, so showing an id registered
            // nowhere throws KeyNotFoundException; ModifyOEMFactorySettingsScreen.ShowModal turns
            // that into mrError.
            FunctionsManager.RegisterDialogBox(CustomizeFactorySettingsScreen.cCustomizeFactorySettingsId, () => new CustomizeFactorySettingsScreen());
            FunctionsManager.RegisterDialogBox(ConfirmOEMFactorySettingsScreen.cConfirmFactorySettingsId, () => new ConfirmOEMFactorySettingsScreen());
            FunctionsManager.RegisterDialogBox(ModifyOEMFactorySettingsScreen.cModifyOEMFactorySettingsId, () => new ModifyOEMFactorySettingsScreen());
            FunctionsManager.RegisterDialogBox(ConfirmSchFactorySettingsScreen.cschConfirmFactorySettingsId, () => new ConfirmSchFactorySettingsScreen());
            FunctionsManager.RegisterDialogBox(ResultFromFactorySettingsScreen.cResultFromFactorySettingsId, () => new ResultFromFactorySettingsScreen());

            // The plug-in's classes are located by full name in the plug-in assembly and created
            // with the drive device as their only argument.
            Assembly plugIn = typeof(XMLFactorySettings).Assembly;
            // The created object is not kept; only what its constructor does to DriveDevice
            // remains.
            Activator.CreateInstance(plugIn.GetType("Atv32FactorySettings.online.CustiomizeAtv32FactorySettingsDownload"), DriveDevice);
            // This one instance serves every click in Program, so any state it holds carries over
            // from one run to the next.
            Service = (FunctionService)Activator.CreateInstance(plugIn.GetType("Atv32FactorySettings.CustomizeAtv32FactorySettingsService"), DriveDevice);
        }

        /// <summary>A RAM parameter of the model, and the same object on the drive.</summary>
        private void AddParameter(string name, uint address, IAttribute value)
        {
            // The model path is "MDL#DeviceParameters|CFG#RAM|PRM#" followed by the name; for
            // example, CGTY gives "MDL#DeviceParameters|CFG#RAM|PRM#CGTY".
            Model.AddParameter("MDL#DeviceParameters|CFG#RAM|PRM#" + name, new Parameter(address, value));
            // Convert.ToUInt16 throws OverflowException on a negative number, so each value passed
            // in here must be zero or more.
            Drive.Define(address, Convert.ToUInt16(value.Value));
        }
    }
}
