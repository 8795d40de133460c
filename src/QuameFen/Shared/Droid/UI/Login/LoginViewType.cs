namespace QuameFen.Shared.Droid.UI.Login
{
    /// <summary>
    /// Which credentials the login form asks for. ContentUserOnly: user name and password.
    /// </summary>
    public enum LoginViewType
    {
        ContentUserOnly
    }
}
