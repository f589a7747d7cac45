namespace EVRINO.Belsatix.Business_Auth.Interfaces
{
    /// <summary>
    /// One provider sign-in: CreateUserUrl gives the link shown in the browser, GetUserDataAsync
    /// takes the redirect address the browser reached and returns the user, or null.
    /// </summary>
    public interface IAuthentificator
    {
        string CreateUserUrl();
        Task<IUser> GetUserDataAsync(string url);
    }
}
