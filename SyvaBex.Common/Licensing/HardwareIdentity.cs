/*
 * Builds a machine identifier from network adapter MAC addresses queried through WMI
 * Win32_NetworkAdapter. The addresses are joined with semicolons and can optionally be
 * Base64-encoded. The address list is cached statically after the first query.
 */
using System;
using System.Collections.Generic;
using System.Management;

namespace SyvaBex.Common.Licensing
{
  public class HardwareIdentity
  {
    /// <summary>
    /// Filled on the first call and never refreshed; there is no locking around it.
    /// </summary>
    private static List<string> macAddresses;

    private static string[] GetMACAddresses()
    {
      if (macAddresses != null)
        return macAddresses.ToArray();

      macAddresses = new List<string>();
      using (ManagementClass mc = new ManagementClass("Win32_NetworkAdapter"))
      {
        foreach (ManagementObject mo in mc.GetInstances())
        {
          // An adapter whose property read throws is skipped.
          try
          {
            string adress = mo.Properties["MACAddress"].Value as string;
            if (adress == null)
              continue;

            adress = adress.Trim();
            if (adress == String.Empty)
              continue;

            // "00:1A:2B:3C:4D:5E" is stored as "001A2B3C4D5E".
            macAddresses.Add(adress.Replace(":", ""));
          }
          catch
          {
          }
        }
      }
      return macAddresses.ToArray();
    }

    public static string GetHardwareID(bool encodeForXml)
    {
      string hardwareID = "";

      foreach (string macAddress in GetMACAddresses())
      {
        hardwareID += macAddress + ";";
      }
      // Removes the trailing separator, so "A;B;" becomes "A;B". With no adapters the result is
      // "".
      hardwareID = hardwareID.Trim(new char[] { ';' });

      if (encodeForXml)
      {
        // base64
        // AABC001122;AABC0032232;AABC0033223
        if (!String.IsNullOrEmpty(hardwareID))
        {
          // The ASCII bytes are Base64-encoded, which yields only letters, digits, '+', '/' and
          // '='.
          byte[] inArray = System.Text.Encoding.ASCII.GetBytes(hardwareID);
          return Convert.ToBase64String(inArray);
        }
        else
          return "";
      }
      else
        return hardwareID;
    }
  }
}
