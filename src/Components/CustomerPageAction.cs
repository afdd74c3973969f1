namespace EvreTix.Components
{
    /// <summary>
    /// 管理页的基类
    /// </summary>
    public class CustomerPageAction : System.Web.UI.Page
    {
    }
}
