/*
 * Holds the constants used to talk to the drive: the factory-settings service identifiers,
 * parameter masks, configuration selectors, parameter addresses and mode values, plus helpers that
 * split a 16-bit code into its two bytes.
 */
namespace Atv32FactorySettings
{
    public static class CommunicationUtilities
    {
        #region (Elements de communication avec le produit)
        public const ushort _FactorySettingsDeviceServiceId = 190;
        public const ushort _StartFactorySettingsDeviceServiceCode = 171;

        public const ushort _AllParametersMask = 1;
        public const ushort _CustomerFactorySettingsMask = 8;

        public const ushort _RAMConfiguration = 0;
        public const ushort _EEPROMCurrentConfiguration = 1;
        public const ushort _ROMConfiguration = 255; // Factory Settings configuration
        public const ushort _BackupEEPROMConfiguration = 2;

        public const uint _CGTYParameterAddress =  0x1F43; // 8003 Commande sauvegarde EEPROM Écriture
        public const uint _SCSParameterAddress  =  0x1F41; // 8001 Sauver clavier
        public const uint _FCSParameterAddress  =  0x1F42; // 8002 Restaurer Config
        public const uint _FRYParameterAddress  =  0x0BDE; // 3022 Autoriser l'état "Réglage usine"
        public const uint _CMIParameterAddress  =  0x2138; // 8504 Forcer Mode Expert
        public const uint _EEPSParameterAddress =  0x05e2; // 1506 Fonction verrouillage de l'Eeprom

        public const byte _DestinationAddress = 1;
        /// <summary>
        /// An alias of _DestinationAddress, so both are 1 and change together.
        /// </summary>
        public const byte _DestinationAddressMessaging = _DestinationAddress;
        public const byte _PortId = 0;

        public const ushort _ZallanexModeValue = 0;
        public const ushort _OEMModeValue = 10;

        public const ushort _FRY = 1;

        public const ushort _SCS = 3;
        public const ushort _FCS_SCH = 64;
        public const ushort _FCS_OEM = 71;

        public const ushort _LAC = 1;

        public const ushort _FBCD = 0;

        #endregion
        // Methods
        public static byte GetLeastSignificantByte(ushort code)
        {
            // Keeps the low 8 bits, e.g. 8003 (0x1F43) gives 0x43.
            return (byte)(code & 0xFF);
        }

        public static byte GetMostSignificantByte(ushort code)
        {
            // Shifts the high byte down and masks it, e.g. 8003 (0x1F43) gives 0x1F; the two
            // helpers together rebuild the code as high * 256 + low.
            return (byte)((code >> 8) & 0xFF);
        }
    }
}
namespace CommunicationUtilities
{
    // Local mode enum
    public enum FactorySettingsMode { ZallanexMode, OEMMode, ErrorMode };
}
