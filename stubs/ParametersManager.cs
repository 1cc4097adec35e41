// Stand-in for the host's parameter model library. The real library cannot be had: this keeps
// the model's elements by path ("MDL#model|CFG#configuration|PRM#parameter|ATB#attribute"),
// parameters with their drive address and their attributes, with only the members called here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Models;
using ParametersManager.Valorizations.Parameters;

namespace ParametersManager.Architecture
{
    public class ParametersManagerBrick
    {
        private readonly Dictionary<string, object> elements = new Dictionary<string, object>();

        public IDictionary<string, object> Elements { get { return elements; } }

        /// <summary>The port other libraries look elements up through.</summary>
        public ParametersManagerBrick parameterManagerPort { get { return this; } }

        /// <summary>
        /// Adds a parameter under its path, and each of its attributes under path|ATB#name.
        /// </summary>
        public void AddParameter(string path, Parameter parameter)
        {
            elements[path] = parameter;
            foreach (KeyValuePair<string, IAttribute> attribute in parameter.Attributes)
            {
                elements[path + "|ATB#" + attribute.Key] = attribute.Value;
            }
        }

        public object GetElement(string path)
        {
            object element;
            elements.TryGetValue(path, out element);
            return element;
        }

        public IAttribute GetAttribute(string path)
        {
            return GetElement(path) as IAttribute;
        }

        public Model GetModel(string name)
        {
            return new Model(this, "MDL#" + name);
        }
    }
}

namespace ParametersManager.Valorizations.Models
{
    public class Model
    {
        private readonly ParametersManager.Architecture.ParametersManagerBrick brick;
        private readonly string path;

        public Model(ParametersManager.Architecture.ParametersManagerBrick brick, string path)
        {
            this.brick = brick;
            this.path = path;
        }

        public Configuration GetConfiguration(string name)
        {
            return new Configuration(brick, path + "|CFG#" + name);
        }
    }

    public class Configuration
    {
        private readonly ParametersManager.Architecture.ParametersManagerBrick brick;
        private readonly string path;

        public Configuration(ParametersManager.Architecture.ParametersManagerBrick brick, string path)
        {
            this.brick = brick;
            this.path = path;
        }

        public IParameter GetParameter(string name)
        {
            return brick.GetElement(path + "|PRM#" + name) as IParameter;
        }
    }
}

namespace ParametersManager.Valorizations.Parameters
{
    public interface IParameter
    {
        uint Address { get; }
        IAttribute GetAttribute(string name);
    }

    /// <summary>A drive parameter: its address on the drive and its "Value" attribute.</summary>
    public class Parameter : IParameter
    {
        private readonly Dictionary<string, IAttribute> attributes = new Dictionary<string, IAttribute>();

        public Parameter(uint address, IAttribute value)
        {
            Address = address;
            attributes["Value"] = value;
        }

        public uint Address { get; private set; }
        public IEnumerable<KeyValuePair<string, IAttribute>> Attributes { get { return attributes; } }

        public IAttribute GetAttribute(string name)
        {
            IAttribute attribute;
            attributes.TryGetValue(name, out attribute);
            return attribute;
        }
    }
}

namespace ParametersManager.Valorizations.Attributes
{
    public interface IAttribute
    {
        object Value { get; }
        string AsString();
        void ChangeFromString(object sender, string text);
        void ChangeFrom(object sender, object value);
    }

    /// <summary>An attribute holding one T; Changed is raised on every change.</summary>
    public abstract class ValueAttribute<T> : IAttribute
    {
        protected ValueAttribute(T value)
        {
            Value = value;
        }

        public event EventHandler Changed;

        public T Value { get; private set; }
        object IAttribute.Value { get { return Value; } }

        public virtual string AsString()
        {
            return Convert.ToString(Value, CultureInfo.InvariantCulture);
        }

        public virtual void ChangeFromString(object sender, string text)
        {
            ChangeFrom(sender, text);
        }

        public void ChangeFrom(object sender, object value)
        {
            Value = (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
            if (Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }
    }

    public class Int16Attribute : ValueAttribute<short>
    {
        public Int16Attribute(short value) : base(value) { }
    }

    public class StringAttribute : ValueAttribute<string>
    {
        public StringAttribute(string value) : base(value) { }
    }
}

namespace ParametersManager.Valorizations.Attributes.Enum
{
    /// <summary>An enumerated value: AsString and ChangeFromString use the keys, such as "CUS".</summary>
    public class EnumAttribute<T> : ValueAttribute<T>
    {
        private readonly IDictionary<string, T> keys;

        public EnumAttribute(IDictionary<string, T> keys, T value) : base(value)
        {
            this.keys = keys;
        }

        public override string AsString()
        {
            return keys.Where(k => Equals(k.Value, Value)).Select(k => k.Key).DefaultIfEmpty(base.AsString()).First();
        }

        public override void ChangeFromString(object sender, string key)
        {
            if (!keys.ContainsKey(key))
            {
                throw new ArgumentException("No enumerated value " + key, "key");
            }
            ChangeFrom(sender, keys[key]);
        }
    }
}

namespace ATV32ParametersManager
{
    /// <summary>
    /// The drive's parameter model: a consistency check that can be switched off once at a time,
    /// and the library's "WriteSynchronizedParameter" device service.
    /// </summary>
    public class ATV32ParametersManagerBrick : ParametersManager.Architecture.ParametersManagerBrick
    {
        public const string WriteSynchronizedParameterServiceId = "WriteSynchronizedParameter";

        public ATV32ParametersManagerBrick()
        {
            ConsistencyEnabled = true;
        }

        public bool ConsistencyEnabled { get; private set; }

        /// <summary>False when consistency was already disabled.</summary>
        public bool DisableConsistency()
        {
            bool wasEnabled = ConsistencyEnabled;
            ConsistencyEnabled = false;
            return wasEnabled;
        }

        public void EnableConsistency()
        {
            ConsistencyEnabled = true;
        }

        /// <summary>
        /// Gives device the service that sends a model parameter's value to its address on the
        /// drive, through the system device's protocols manager; it answers { ok }.
        /// </summary>
        public void AddWriteSynchronizedParameterService(DD.SysDev.Device.DeviceBrick device)
        {
            device.AddSynchronousService(WriteSynchronizedParameterServiceId, arguments =>
            {
                IParameter parameter = (IParameter)arguments[0];
                ushort value = Convert.ToUInt16(parameter.GetAttribute("Value").Value);
                return device.RootDevice.ProtocolsManager.ExecuteCommunicationService("IocWriteObject", new object[] { parameter.Address, (byte)1,
                    new byte[] { (byte)(value >> 8), (byte)value }, (byte)1, (byte)0, WriteSynchronizedParameterServiceId });
            });
        }
    }
}
