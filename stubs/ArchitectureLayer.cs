// Stand-in for the host program's architecture layer (kernel, element registry, services
// manager). The real host cannot be had; this holds only the members the plug-in calls.
using System;
using System.Collections.Generic;
using ArchitectureLayer.Services;

namespace ArchitectureLayer.Architecture
{
    public interface IArchitectureElement
    {
        IKernel Kernel { get; }
    }

    public interface IKernel
    {
        ElementsProvider ElementsProvider { get; }
        ServicesManager ServicesManager { get; }
    }

    public class Kernel : IKernel
    {
        private readonly ElementsProvider elementsProvider = new ElementsProvider();
        private readonly ServicesManager servicesManager = new ServicesManager();

        public ElementsProvider ElementsProvider { get { return elementsProvider; } }
        public ServicesManager ServicesManager { get { return servicesManager; } }
    }

    /// <summary>
    /// The host's registry of bricks by path, such as "ATV32#DEV#Drive#DeviceModule.CD.ParameterModel".
    /// </summary>
    public class ElementsProvider
    {
        private readonly Dictionary<string, object> elements = new Dictionary<string, object>();

        public void Register(string path, object element)
        {
            elements[path] = element;
        }

        /// <summary>
        /// The element registered under path, or null when there is none or it is not a T.
        /// </summary>
        public T GetElement<T>(string path) where T : class
        {
            object element;
            elements.TryGetValue(path, out element);
            return element as T;
        }
    }
}

namespace ArchitectureLayer.Services
{
    public enum ErrorLevel { INFO, WARNING, ERROR }

    /// <summary>
    /// What owns synchronous services: a device runs the one registered under an id.
    /// </summary>
    public interface IServiceOwner
    {
        bool SynchronousServiceExists(string serviceId);
        object ExecuteSynchronousDeviceService(string serviceId, object[] arguments);
    }

    public class ServicesManager
    {
        private readonly List<string> errors = new List<string>();

        /// <summary>
        /// Errors notified so far, as "LEVEL: message".
        /// </summary>
        public IList<string> Errors { get { return errors; } }

        /// <summary>
        /// Runs the owner's synchronous service and answers its output array.
        /// </summary>
        public object[] ExecuteInternalService(string serviceId, IServiceOwner owner, object[] arguments)
        {
            return (object[])owner.ExecuteSynchronousDeviceService(serviceId, arguments);
        }

        public void NotifyError(ErrorLevel level, string message)
        {
            errors.Add(level + ": " + message);
            Console.WriteLine("[host] " + level + ": " + message);
        }
    }
}
