<%@ Page Language="C#" %>
<%-- 登录的替代页:以web.config中Forms身份验证的账号登录,代替程序自己的会员登录 --%>
<script runat="server">
    protected void BtnLogin_Click(object sender, EventArgs e)
    {
        if (FormsAuthentication.Authenticate(txtUser.Text, txtPassword.Text))
        {
            FormsAuthentication.RedirectFromLoginPage(txtUser.Text, false);
        }
        else
        {
            lblMessage.Text = "用户名或密码错误!";
        }
    }
</script>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>管理员登录</title></head>
<body>
<form id="form1" runat="server">
    用户名:<asp:TextBox ID="txtUser" runat="server" />
    密码:<asp:TextBox ID="txtPassword" runat="server" TextMode="Password" />
    <asp:Button ID="BtnLogin" runat="server" Text="登录" OnClick="BtnLogin_Click" />
    <asp:Label ID="lblMessage" runat="server" />
</form>
</body>
</html>
