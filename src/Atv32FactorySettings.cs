/*
 * Declares the severity kinds for dialog messages and the contract for factory-settings requests
 * run against a device brick.
 */
using System;
using DD.SysDev.Architecture;
using ArchitectureLayer.Services;
using Atv32FactorySettings.online;
using Atv32FactorySettings.Properties;

namespace Atv32FactorySettings
{
    public enum DialogMessageType
    {
        Information,
        Warning,
        Error,
    }
    
    interface IFactorySettingsRequest
    {        
        Object[] ExecuteRequest(IDeviceBrick systemDevice);        
    }
}
