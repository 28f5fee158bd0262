/*
 * Network helpers: GetLocalIP resolves this machine's host name and returns its first IPv4
 * address. GetAvailablePort scans upward from a starting port until IsPortAvailable finds no
 * active TCP or UDP listener on it. DebugConsole is an empty component.
 */
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using UnityEngine;

public static class ConsoleUtils
{
    public static string GetLocalIP()
    {
        string hostName = Dns.GetHostName();
        IPHostEntry ip = Dns.GetHostEntry(hostName);
        foreach (IPAddress _IPAddress in ip.AddressList)
        {
            if (_IPAddress.AddressFamily == AddressFamily.InterNetwork)
            {
                return _IPAddress.ToString();
            }
        }
        // Returns an empty string rather than null when the host has no IPv4 address, such as an
        // IPv6-only host.
        return "";
    }

    public static bool IsPortAvailable(int port)
    {
        IPGlobalProperties ipGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();
        IPEndPoint[] tcpListeners = ipGlobalProperties.GetActiveTcpListeners();
        IPEndPoint[] udpListeners = ipGlobalProperties.GetActiveUdpListeners();

        // Matches on the port number alone, so a listener on any local address makes the port
        // count as taken.
        foreach (IPEndPoint endpoint in tcpListeners)
        {
            if (endpoint.Port == port)
            {
                return false; 
            }
        }

        foreach (IPEndPoint endpoint in udpListeners)
        {
            if (endpoint.Port == port)
            {
                return false; 
            }
        }

        return true; 
    }

    /// <summary>
    /// Returns the first free port at or above the argument. For example, if 7000 and 7001 have
    /// listeners, passing 7000 yields 7002.
    /// </summary>
    public static int GetAvailablePort(int port)
    {
        while (true)
        {
            if (IsPortAvailable(port))
            {
                return port;
            }

            port++;
        }
    }
}

public class DebugConsole : MonoBehaviour
{
}
