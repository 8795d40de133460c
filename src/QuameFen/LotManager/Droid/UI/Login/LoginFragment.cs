/*
 * Lot manager version of the shared login fragment: the constructor selects the LotManager client
 * type and the content-user-only login view, and a successful login opens MainActivity.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.LotManager.Droid.UI.Main;
using QuameFen.Shared.Core.Models.Session;
using QuameFen.Shared.Droid.UI.Login;
using Android.Content;

namespace QuameFen.LotManager.Droid.UI.Login
{
  public class LoginFragment : RangerLoginFragment
  {
    public LoginFragment ()
    {
      ClientType = SessionClientType.LotManager;
      LoginType = LoginViewType.ContentUserOnly;

      Logger.Trace ("[LoginFragment:LoginFragment] ClientType=" + ClientType.ToString ());
      Logger.Trace ("[LoginFragment:LoginFragment] LoginType=" + LoginType.ToString ());
    }

    protected override void HandleLoginSuccess ()
    {
      Logger.Trace ("[LoginFragment:HandleLoginSuccess]");
      // Starts MainActivity from the hosting activity without finishing that activity.
      var intent = new Intent (Activity, typeof (MainActivity));
      StartActivity (intent);
    }
  }
}
