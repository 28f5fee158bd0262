using System;
using System.Net.NetworkInformation;

namespace Network
{
    /// <summary>
    /// Frame sizes go on the wire low byte first, whatever the machine's byte order.
    /// </summary>
    public static class NetHelper
    {
        public static int ToInt32(byte[] bytes, int offset)
        {
            return bytes[offset] | bytes[offset + 1] << 8 | bytes[offset + 2] << 16 | bytes[offset + 3] << 24;
        }

        /// <summary>
        /// The value that, written by BinaryWriter on this machine, puts the bytes on the wire low
        /// byte first.
        /// </summary>
        public static uint GetTransferUInt(uint value)
        {
            return BitConverter.IsLittleEndian ? value : value.ReverseBytes();
        }

        /// <summary>
        /// The hardware address of the first interface that is up and not a loopback, as hex
        /// digits; empty when there is none.
        /// </summary>
        public static string GetMacAddress()
        {
            try
            {
                foreach (var nic in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (nic.OperationalStatus != OperationalStatus.Up || nic.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                    {
                        continue;
                    }
                    byte[] address = nic.GetPhysicalAddress().GetAddressBytes();
                    if (address.Length > 0)
                    {
                        return Convert.ToHexString(address);
                    }
                }
            }
            catch (NetworkInformationException)
            {
            }
            return string.Empty;
        }
    }
}
