/*
 * Checks the Forms authentication state of the current request and exposes the signed-in name.
 */
using System.Web;
using System.Web.Security;
using EvreTix.Model;
namespace EvreTix.BLL
{
    /// <summary>
    /// 管理员登录:由Forms身份验证代替(web.config中的账号,Login.aspx登录)
    /// </summary>
    public class B_User
    {
        //未登录时转到登录页并结束请求
        public void CheckIsLogin()
        {
            if (!HttpContext.Current.Request.IsAuthenticated)
            {
                // Passing true ends the response, so nothing after the call runs for an
                // unauthenticated request; the requested URL goes along as ReturnUrl.
                HttpContext.Current.Response.Redirect(FormsAuthentication.LoginUrl + "?ReturnUrl=" + HttpUtility.UrlEncode(HttpContext.Current.Request.RawUrl), true);
            }
        }
        public M_UserInfo GetLogin()
        {
            return new M_UserInfo { UserName = HttpContext.Current.User.Identity.Name };
        }
    }
}
