/*
 * Fills the base application info with the short app name and company names read from the
 * context's Android string resources, and sets HostSystem to "TEST".
 */
using System;
using Android.Content;
using BririDex.Shared.Core.Environment;
using BririDex.Shared.Droid.Environment;

namespace QuameFen.Shared.Droid.Environment
{
  public class RangerApplicationInfo : AndroidApplicationInfo
  {
    public RangerApplicationInfo(Context oContext) : base(oContext)
    {
      AppShortName = oContext.GetString(Client.Android.Resource.String.ApplicationShortName);
      CompanyName = oContext.GetString(Client.Android.Resource.String.CompanyName);
      CompanyShortName = oContext.GetString(Client.Android.Resource.String.CompanyShortName);

      HostSystem = "TEST";
    }
  }
}
