namespace EVRINO.Belsatix.Business_Auth.Interfaces
{
    /// <summary>
    /// The signed-in user a provider returns; these three values go to the program's API login.
    /// Get-only, so each provider's user class may fill them its own way.
    /// </summary>
    public interface IUser
    {
        string User_Id { get; }
        string Email { get; }
        string Phone { get; }
    }
}
