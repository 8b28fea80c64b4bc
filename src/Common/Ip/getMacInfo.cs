/*
 * Finds the MAC address for an IP by first checking the local network interfaces and then the
 * Linux ARP table, returning an empty string if neither has it. Both paths produce uppercase
 * hyphen-separated hex.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;

namespace MedicalManage.Common.Ip
{
    /// <summary>
    /// 按 IP 取 MAC 地址，格式 AA-BB-CC-DD-EE-FF
    /// </summary>
    public static class getMacInfo
    {
        private const string ArpTable = "/proc/net/arp";

        public static string GetMacAddress(string ip)
        {
            // 本机网卡上的地址
            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (ni.GetIPProperties().UnicastAddresses.Any(a => a.Address.ToString() == ip))
                {
                    // Each byte becomes two uppercase hex digits joined by hyphens, for example
                    // bytes 0x0A and 0x1B give "0A-1B".
                    return string.Join("-", ni.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("X2")));
                }
            }
            // 局域网其他主机：系统 ARP 表（IP、硬件类型、标志、MAC …）
            if (System.IO.File.Exists(ArpTable))
            {
                // Skip(1) drops the header line. Columns are split on runs of spaces, and the
                // fourth column holds the hardware address, so "aa:bb:cc:dd:ee:ff" becomes
                // "AA-BB-CC-DD-EE-FF".
                foreach (string line in System.IO.File.ReadAllLines(ArpTable).Skip(1))
                {
                    string[] cols = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    if (cols.Length > 3 && cols[0] == ip)
                    {
                        return cols[3].Replace(':', '-').ToUpperInvariant();
                    }
                }
            }
            return "";
        }
    }
}
