/*
 * Covers the login lifecycle: the main menu after login, the server-side session closing on
 * logout, reuse of an open session on restart, and rejected logins that keep LoginActivity on
 * screen.
 */
using System.Linq;
using Xunit;

namespace LotManager.Tests
{
    public class LoginTests
    {
        [Fact]
        public void LogInToTheMainMenuThenLogOutBackToLogin()
        {
            string sMenu = App.LoggedIn();
            foreach (string sItem in new[] { "Admit / Pending", "Discharge", "Search", "Inventory", "Settings", "Advanced", "Logout" })
            {
                Assert.Contains(sItem, sMenu);
            }
            // The newest session by CreatedUtc is taken to be the one this login opened.
            var oSession = App.Server.State.Sessions.Values.OrderBy(s => s.CreatedUtc).Last();
            Assert.False(oSession.IsClosed);

            // Row 6 is the seventh menu entry, Logout, in the list checked above.
            App.Do("tap ranger_fragment_main_list 6", "wait LogoutActivity", "tap buttonExit", "wait LoginActivity");
            Assert.True(oSession.IsClosed);
        }

        [Fact]
        public void ASecondStartWithTheSessionOpenGoesStraightToTheMainMenu()
        {
            App.LoggedIn();
            // Two backs leave the app with the session still open, so starting from the splash
            // screen skips login.
            App.Do("pause", "back", "pause", "back", "pause");
            Assert.Contains("MainActivity", App.Do("start SplashActivity", "wait MainActivity"));
        }

        [Fact]
        public void AWrongPasswordOrAnEmptyUserNameStaysOnTheLoginScreen()
        {
            App.LoggedOut();
            string sScreen = App.Do("type editTextUserName demo", "type editTextPassword wrong", "tap buttonLogin", "wait Invalid user name or password");
            Assert.Contains("LoginActivity", sScreen);

            // The quoted empty string types an empty user name, and screen reads the display
            // without waiting for any text.
            sScreen = App.Do("pause", "type editTextUserName \"\"", "tap buttonLogin", "screen");
            Assert.Contains("Please enter your user name.", sScreen);
            Assert.Contains("LoginActivity", sScreen);
        }
    }
}
