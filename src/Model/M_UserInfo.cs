/*
 * Holds the signed-in user's name, as returned by B_User.GetLogin.
 */
namespace EvreTix.Model
{
    public class M_UserInfo
    {
        public string UserName { get; set; }
    }
}
