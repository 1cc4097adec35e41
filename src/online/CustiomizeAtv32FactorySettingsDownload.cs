/*
 * Downloads every drive configuration file from the device model to the drive and shows progress
 * in the status bar while doing so. LaunchDownload resets the connection around
 * TransfertDeviceConfiguration, which lists all FileId values and hands them to
 * DownloadFilesManager. That method opens the system, runs DownloadFiles and closes the system
 * again. DownloadFiles reads each file's "V1" content and sends it, stopping at the first failure,
 * and calls NotifyProgress, which writes a percentage and a title into the attributes looked up in
 * the constructor.
 */
using System;
using System.Collections.Generic;

using DD.SysDev.Architecture;
using ArchitectureLayer.Services;

using Atv32FactorySettings.Properties;

using ATV32DriveV1DeviceServices.Common;
using ATV32DriveV1DeviceServices.Upload;

using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Parameters;

namespace Atv32FactorySettings.online
{
    class CustiomizeAtv32FactorySettingsDownload : DownloadConfService
    {
		#region constant members
        // Service ID and Action ID
        private const string DEVICE_SERVICE_ID = "CustomizeFCSDownload";
        /// <summary>
        /// Used as the action ID for opening, for each file download and for closing, so all steps
        /// of one download share it.
        /// </summary>
        private const string ACTION_ID = "DownloadDriveV1";

        // Service Parameters path
        private const string PROGRESSBARVALUE_PATH = "MDL#Environment|CFG#DTMStatusBar|PRM#ProgressAction_Area|ATB#progressBar.Value";

        private const string WARNINGLABEL_PATH = "MDL#Environment|CFG#DTMStatusBar|PRM#WarningMessage_Area|ATB#label.Text";
        private const string CURRENTOPERATION_LABEL = "MDL#Environment|CFG#DTMStatusBar|PRM#CurrentOperation_Area|ATB#label.Text";
        
        #endregion

		#region private attributes
        private Int16Attribute progressBarValueAttribute;
        private StringAttribute warningLabelAttribute;
        private StringAttribute currentOperationLabelAttribute;
        #endregion

        #region constructors
        /// <summary>
        /// NotifyProgress dereferences the progress bar and label attributes, so downloads require
        /// systemDeviceBrick to be set when this runs.
        /// </summary>
        public CustiomizeAtv32FactorySettingsDownload(IDeviceBrick serviceOwner) :
            base(DEVICE_SERVICE_ID, ACTION_ID, serviceOwner)
        {
            // With systemDeviceBrick null, the three attributes stay null.
            if (systemDeviceBrick != null)
            {
                progressBarValueAttribute = (Int16Attribute)systemDeviceBrick.ExtraDataParametersManager.GetElement(PROGRESSBARVALUE_PATH);
                currentOperationLabelAttribute = (StringAttribute)systemDeviceBrick.ExtraDataParametersManager.GetElement(CURRENTOPERATION_LABEL);

                warningLabelAttribute = (StringAttribute)systemDeviceBrick.ExtraDataParametersManager.GetAttribute(WARNINGLABEL_PATH);
            }
        }
        #endregion

        /// <summary>
        /// Returns the transfer's { result, null }. The arguments are passed on but not read by
        /// TransfertDeviceConfiguration, and if the transfer throws, the second Reset is skipped.
        /// </summary>
        protected override object[] LaunchDownload(object[] arguments)
        {
            Object[] parametersOut = new Object[] { false, null };
            iocConnection.Reset();
            parametersOut = TransfertDeviceConfiguration(arguments); 
            iocConnection.Reset();
            return parametersOut;
        }

        #region DownLoad functions
        /// <summary>
        /// Transfers each of the drive's configuration files to the drive at _DestinationAddress.
        /// Answers { result, null }.
        /// </summary>
        private object[] TransfertDeviceConfiguration(object[] arguments)
        {
            // Enum.GetValues yields every declared FileId sorted by underlying value, so the files
            // go out in that order.
            IList<FileId> fileIds = (FileId[])Enum.GetValues(typeof(FileId));
            bool result = DownloadFilesManager(fileIds, CommunicationUtilities._DestinationAddress);
            return new object[] { result, null };
        }

        private bool DownloadFilesManager(IList<FileId> fileIds, byte deviceAddress)
        {
            bool result = false;
            IList<DeviceId> deviceIds = ComputeDeviceId();

            // CloseSystem runs only after a successful open. A failed open sends nothing, notifies
            // an error and leaves result false.
            if (OpenSystemForDownload(deviceIds, deviceAddress, ACTION_ID))
            {
                result = DownloadFiles(fileIds, deviceAddress);
                CloseSystem(ACTION_ID);
            }
            else
            {
                this.kernel.ServicesManager.NotifyError(ErrorLevel.ERROR, resources.GetString("ErrorDownload"));
            }

            return result;
        }
        private bool DownloadFiles(IList<FileId> fileIds, byte deviceAddress)
        {
            bool result = true;
            string progressTitle = resources.GetString("DownloadParameters");
            int current = 1;
            int total = fileIds.Count;

            if (total > 0)
            {
                // Shows the first step before any file is sent. With 3 files the bar reads 33
                // here, then 33, 66 and 100 as each file completes, and with 1 file it reads 100
                // at once. With an empty list nothing is shown, the loop does nothing and result
                // stays true.
                NotifyProgress(progressTitle, total, 1);
            }
            foreach (FileId fileId in fileIds)
            {
                string fileName = fileId.ToString();
                // A file the device model lacks under "V1" ends the download as a failure, and
                // later files are not tried.
                if (deviceModel.FileExists(fileName, "V1"))
                {
                    Byte[] content = null;
                    try
                    {
                        // A read error also stops the loop with result false.
                        content = deviceModel.GetFileContent(fileName, "V1");
                    }
                    catch (Exception)
                    {
                        result = false;
                        break;
                    }
                    // Null content counts as done without calling DownloadFile, so that file is
                    // skipped and progress still advances.
                    if ((content == null) || DownloadFile(deviceAddress, ACTION_ID, fileId, content))
                    {
                        // download achieved
                    }
                    else
                    {
                        // File not loaded
                        result = false;
                        break;
                    }
                }
                else
                {
                    result = false;
                    break;
                }

                // Reported after the file is handled, so current counts finished files. A break
                // above skips this, leaving the bar at the last finished step until the clearing
                // call below.
                NotifyProgress(progressTitle, total, current);
                current++;
            }

            // Current 0 of 100 gives 0, so the bar and the label are cleared on success and on
            // failure alike.
            NotifyProgress(" ", 100, 0);

            return result;
        }
        /// <summary>
        /// Shows the title in the current-operation label and the integer percentage, truncated, in
        /// the progress bar: 2 of 3 gives 66. Current at or above total gives 100, which also
        /// avoids dividing by a zero total.
        /// </summary>
        private void NotifyProgress(string title, int total, int current)
        {
            ushort progressValue = 0;
            if (current >= total)
            {
                progressValue = 100;
            }
            else
            {
                // Here current is below total and, in every call in this class, not negative, so
                // the result lies in 0 to 99 and fits the ushort.
                progressValue = (ushort)(current * 100 / total);
            }
            
            progressBarValueAttribute.ChangeFromString(this, progressValue.ToString());
            currentOperationLabelAttribute.ChangeFromString(this, title);
        }
        #endregion
    }
}
