// Stand-in for the drive and the host's protocol layer that reaches it. The real drive cannot be
// had: this one keeps its objects by address in configuration tables, answers the object read and
// write services, runs its factory-settings device service (copy one configuration into another),
// receives downloaded files, answers failure while it is not connected, and prints what it does.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Protocol.ProtocolComServices
{
    public class Drive
    {
        /// <summary>Configuration tables as the drive numbers them.</summary>
        public const ushort RAM = 0, EEPROM = 1, Backup = 2, Factory = 255;
        /// <summary>The drive's factory-settings device service and its "start" code.</summary>
        public const ushort FactorySettingsService = 190, StartFactorySettingsCode = 171;

        private readonly Dictionary<ushort, Dictionary<uint, ushort>> configurations = new Dictionary<ushort, Dictionary<uint, ushort>>();
        private readonly List<KeyValuePair<uint, ushort>> writes = new List<KeyValuePair<uint, ushort>>();
        private readonly Dictionary<string, byte[]> receivedFiles = new Dictionary<string, byte[]>();
        private bool downloadOpen;

        public Drive(byte address)
        {
            Address = address;
            foreach (ushort id in new[] { RAM, EEPROM, Backup, Factory })
            {
                configurations[id] = new Dictionary<uint, ushort>();
            }
        }

        public byte Address { get; private set; }
        public bool Connected { get; set; }
        /// <summary>Every object write the drive accepted, in order.</summary>
        public IList<KeyValuePair<uint, ushort>> Writes { get { return writes; } }
        public IDictionary<string, byte[]> ReceivedFiles { get { return receivedFiles; } }

        public IDictionary<uint, ushort> Configuration(ushort id)
        {
            return configurations[id];
        }

        /// <summary>
        /// Gives the drive an object: its factory value, also the value in RAM and EEPROM.
        /// </summary>
        public void Define(uint address, ushort value)
        {
            configurations[Factory][address] = value;
            configurations[RAM][address] = value;
            configurations[EEPROM][address] = value;
        }

        /// <summary>Writes an object of the RAM configuration; refused when not connected or unknown.</summary>
        public bool Write(uint address, ushort value)
        {
            bool ok = Connected && configurations[RAM].ContainsKey(address);
            if (ok)
            {
                configurations[RAM][address] = value;
                writes.Add(new KeyValuePair<uint, ushort>(address, value));
            }
            Print("write " + address + " = " + value, ok);
            return ok;
        }

        /// <summary>Reads an object of the RAM configuration; null when refused.</summary>
        public ushort? Read(uint address)
        {
            ushort value = 0;
            bool ok = Connected && configurations[RAM].TryGetValue(address, out value);
            Print("read " + address + (ok ? " = " + value : ""), ok);
            return ok ? value : (ushort?)null;
        }

        /// <summary>Runs one of the drive's device services; only the factory-settings copy is known.</summary>
        public bool ExecuteDeviceService(ushort service, ushort code, byte[] data)
        {
            if (service != FactorySettingsService || code != StartFactorySettingsCode || data == null || data.Length < 6)
            {
                Print("device service " + service + "/" + code, false);
                return false;
            }
            ushort source = Word(data, 0), destination = Word(data, 2), mask = Word(data, 4);
            bool ok = Connected && configurations.ContainsKey(source) && configurations.ContainsKey(destination) && source != destination;
            if (ok)
            {
                configurations[destination] = new Dictionary<uint, ushort>(configurations[source]);
            }
            Print("copy configuration " + source + " to " + destination + " (mask " + mask + ")", ok);
            return ok;
        }

        public bool OpenDownload(byte address)
        {
            downloadOpen = Connected && address == Address;
            Print("open for download at address " + address, downloadOpen);
            return downloadOpen;
        }

        public bool ReceiveFile(byte address, string fileName, byte[] content)
        {
            bool ok = downloadOpen && Connected && address == Address;
            if (ok)
            {
                receivedFiles[fileName] = content;
            }
            Print("receive file " + fileName + " (" + content.Length + " bytes)", ok);
            return ok;
        }

        public void CloseDownload()
        {
            downloadOpen = false;
            Print("close download", true);
        }

        /// <summary>The word at index, high byte first.</summary>
        public static ushort Word(byte[] data, int index)
        {
            return (ushort)((data[index] << 8) | data[index + 1]);
        }

        private void Print(string what, bool ok)
        {
            Console.WriteLine("[drive] " + what + (ok ? "" : ": refused"));
        }
    }

    /// <summary>
    /// The host's protocol layer on the system device: a lock and the communication services that
    /// reach the drive. Object data travel as two bytes a word, high byte first.
    /// </summary>
    public class ProtocolsManager
    {
        private bool locked;

        public ProtocolsManager(Drive drive)
        {
            Drive = drive;
        }

        public Drive Drive { get; private set; }
        public bool IsConnected { get { return Drive.Connected; } }

        public bool LockProtocol()
        {
            if (locked)
            {
                return false;
            }
            locked = true;
            return true;
        }

        public void ReleaseProtocolLock()
        {
            locked = false;
        }

        /// <summary>
        /// "IocWriteObject" { address, count, data, ... } answers { ok };
        /// "IocReadObject" { address, count, size, ... } answers { ok, data };
        /// "IocDeviceService" { service, code, data, ... } answers { ok }.
        /// </summary>
        public object[] ExecuteCommunicationService(string serviceId, object[] arguments)
        {
            uint address = arguments[0] is uint ? (uint)arguments[0] : 0;
            switch (serviceId)
            {
                case "IocWriteObject":
                    byte[] data = (byte[])arguments[2];
                    bool written = true;
                    for (int i = 0; i < (byte)arguments[1] && written; i++)
                    {
                        written = Drive.Write(address + (uint)i, Drive.Word(data, 2 * i));
                    }
                    return new object[] { written };

                case "IocReadObject":
                    List<byte> bytes = new List<byte>();
                    for (int i = 0; i < (byte)arguments[1]; i++)
                    {
                        ushort? value = Drive.Read(address + (uint)i);
                        if (value == null)
                        {
                            return new object[] { false, null };
                        }
                        bytes.Add((byte)(value.Value >> 8));
                        bytes.Add((byte)value.Value);
                    }
                    return new object[] { true, bytes.Take((byte)arguments[2]).ToArray() };

                case "IocDeviceService":
                    return new object[] { Drive.ExecuteDeviceService((ushort)arguments[0], (ushort)arguments[1], (byte[])arguments[2]) };

                default:
                    throw new NotSupportedException(serviceId);
            }
        }
    }
}
