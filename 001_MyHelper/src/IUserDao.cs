/*
 * Declares a user data-access contract, running command text and logging in by name and password,
 * and the user entity it returns.
 */
namespace MyHelper
{
    public interface IUserDao
    {
        int ExecuteCommand(string commandText);
        IUserEntity LoginByUserPass(string username, string userpass);
    }

    public interface IUserEntity
    {
        int Userid { get; set; }
        string Username { get; set; }
        string Userpass { get; set; }
        string Userfull { get; set; }
        IOrgEntity Org { get; set; }
    }

    /// <summary>
    /// The organisation a user belongs to; callers implement it with their own members.
    /// </summary>
    public interface IOrgEntity
    {
    }
}
