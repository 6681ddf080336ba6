/*
 * Loads country codes and names once, in the static constructor, from an embedded comma-separated
 * resource, and hands them out through All. Verify passes a country code and VAT number to the
 * checkVat web service proxy and returns the validity flag it reports, along with the name and
 * address.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Web.Services.Protocols;

namespace SyvaBex.Common.Business
{
  public class ViesEuCountry
  {
    static List<ViesEuCountry> list;

    public string Code { get; set; }
    public string CountryName { get; set; }

    public ViesEuCountry()
    { }

    public override string ToString()
    {
      return CountryName;
    }

    public static ViesEuCountry[] All
    {
      get
      {
        // ToArray gives each caller a new array, so callers cannot add to or remove from the
        // shared list.
        return list.ToArray();
      }
    }

    static ViesEuCountry()
    {
      list = new List<ViesEuCountry>();
      using (System.IO.StringReader reader = new System.IO.StringReader(Properties.Resources.vies))
      {
        string line = "";
        // Each resource line must hold at least "code,name": the first field becomes Code, the
        // second becomes CountryName, and any further fields are ignored.
        while ((line = reader.ReadLine()) != null)
        {
          string[] splits = line.Split(',');
          ViesEuCountry ec = new ViesEuCountry();
          ec.Code = splits[0];
          ec.CountryName = splits[1];
          list.Add(ec);
        }
      }
    }

    public static bool Verify(string countryCode, string vatNumber, out string name, out string address)
    {
      bool verify = false;
      // The outputs start as empty strings so callers get a value even when the service does not
      // set one.
      name = address = "";
      try
      {
        eu.europa.ec.checkVatService check = new eu.europa.ec.checkVatService();
        check.checkVat(ref countryCode, ref vatNumber, out verify, out name, out address);
        return verify;
      }
      catch (Exception x)
      {
        throw x;
      }
    }
  }
}
