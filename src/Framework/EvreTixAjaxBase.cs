/*
 * A control that turns its page into a JSON endpoint for the page's own public methods: it writes
 * the client stub when rendered and dispatches calls when loaded.
 */
using System;
using System.Reflection;
using System.Web.Script.Serialization;
using System.Web.UI;
namespace EvreTix.Framework.Noebe.Jsons.WebControls
{
    /// <summary>
    /// 页面脚本调用页面的公共方法:var r = EvreTixAjax("方法名", [参数...]);
    /// 以POST把方法名(EvreTixAjaxMethod)和JSON参数数组(EvreTixAjaxArgs)发回本页,
    /// 在页面的Page_Load(登录和访问检查)之后调用该方法,以JSON返回结果而不输出页面
    /// </summary>
    public class EvreTixAjaxBase : Control
    {
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            string name = Page.Request.Form["EvreTixAjaxMethod"];
            // An ordinary request without this field renders the page as usual.
            if (name == null)
            {
                return;
            }
            JavaScriptSerializer json = new JavaScriptSerializer();
            // A missing args field counts as no arguments.
            object[] args = json.Deserialize<object[]>(Page.Request.Form["EvreTixAjaxArgs"] ?? "[]");
            MethodInfo method = Page.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.Instance);
            ParameterInfo[] parameters = method == null ? null : method.GetParameters();
            Page.Response.Clear();
            Page.Response.ContentType = "application/json";
            // A call runs only when a public instance method of that name is declared in this
            // control's assembly and takes exactly as many parameters as there are arguments.
            // Methods inherited from System.Web.UI.Page are refused this way, and two overloads
            // with the same name make GetMethod throw.
            if (method == null || method.DeclaringType.Assembly != GetType().Assembly || parameters.Length != args.Length)
            {
                Page.Response.StatusCode = 400;
                Page.Response.Write(json.Serialize(new { error = "页面没有可调用的方法:" + name }));
            }
            else
            {
                for (int i = 0; i < args.Length; i++)
                {
                    // JSON numbers arrive as int or decimal and are converted to the parameter's
                    // type: a JSON 21 reaching an int parameter becomes the int 21.
                    args[i] = Convert.ChangeType(args[i], parameters[i].ParameterType);
                }
                // The return value is serialized as JSON, so a string result arrives quoted.
                Page.Response.Write(json.Serialize(method.Invoke(Page, args)));
            }
            // Ending the response keeps the page's markup out of the JSON.
            Page.Response.End();
        }
        protected override void Render(HtmlTextWriter writer)
        {
            // The stub posts synchronously to the current URL and throws the response text for any
            // status other than 200.
            writer.Write("<script type=\"text/javascript\">function EvreTixAjax(method, args) { var x = new XMLHttpRequest(); x.open('POST', location.href, false); x.setRequestHeader('Content-Type', 'application/x-www-form-urlencoded'); x.send('EvreTixAjaxMethod=' + encodeURIComponent(method) + '&EvreTixAjaxArgs=' + encodeURIComponent(JSON.stringify(args || []))); if (x.status != 200) throw new Error(x.responseText); return JSON.parse(x.responseText); }</script>");
        }
    }
}
