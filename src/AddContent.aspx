<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="AddContent.aspx.cs" Inherits="EvreTix.WebSite.Manage.Content.AddContent" ValidateRequest="false" %>
<%@ Register Assembly="EvreTix.WebSite" Namespace="EvreTix.Framework.Noebe.Jsons.WebControls" TagPrefix="evt" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>添加内容</title>
</head>
<body>
<form id="form1" runat="server">
    <evt:EvreTixAjaxBase ID="EvreTixAjaxBase1" runat="server" />
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:PlaceHolder ID="Place" runat="server" />
    <asp:HiddenField ID="HiddenField1" runat="server" />
    <asp:HiddenField ID="nodename" runat="server" />
    <div>当前位置:<asp:Label ID="Label2" runat="server" /></div>
    <div style="float:left;width:200px;"><asp:TreeView ID="tvNav" runat="server" /></div>
    <table style="margin-left:210px;">
        <tr><th colspan="2"><asp:Label ID="Label1" runat="server" /></th></tr>
        <tr class="tdbg"><td class="tdbgleft"><asp:Label ID="ssjd_txt" runat="server" Text="所属节点" /></td>
            <td><asp:TextBox ID="txtNode" runat="server" ReadOnly="true" /><asp:HiddenField ID="hfNode" runat="server" /></td></tr>
        <tr class="tdbg"><td class="tdbgleft"><asp:Label ID="btys_txt" runat="server" Text="标题颜色" /></td>
            <td><asp:TextBox ID="Titlecolor" runat="server" /></td></tr>
        <tr class="tdbg"><td class="tdbgleft"><asp:Label ID="Label7" runat="server" Text="标题首字母" /></td>
            <td><asp:TextBox ID="PYtitle" runat="server" /></td></tr>
        <tr class="tdbg"><td class="tdbgleft"><asp:Label ID="bt_txt" runat="server" Text="标题" /></td>
            <td><asp:TextBox ID="txtTitle" runat="server" AutoPostBack="true" OnTextChanged="txtTitle_TextChanged" />
                <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtTitle" ErrorMessage="标题不能为空!" />
                <asp:HiddenField ID="ThreadStyle" runat="server" /></td></tr>
        <tr class="tdbg"><td class="tdbgleft">标题图片</td><td><input type="text" name="selectpic" /></td></tr>
        <asp:Literal ID="ModelHtml" runat="server" />
        <tr class="tdbg" id="CreateHTML" runat="server"><td class="tdbgleft"><asp:Label ID="Label4" runat="server" Text="生成HTML" /></td>
            <td><asp:CheckBox ID="quickmake" runat="server" Text="添加后立即生成静态页" /></td></tr>
        <tr class="tdbg"><td class="tdbgleft">录入者</td><td><asp:TextBox ID="txtInputer" runat="server" /></td></tr>
        <tr class="tdbg"><td class="tdbgleft"><asp:Label ID="gx_time" runat="server" Text="更新时间" /></td>
            <td><input type="radio" id="Radio1" name="UpDateType" runat="server" checked="true" />当前时间
                <input type="radio" id="Radio2" name="UpDateType" runat="server" />指定时间
                <asp:TextBox ID="txtdate" runat="server" /></td></tr>
        <tr><td colspan="2">
            <asp:HiddenField ID="HdnNode" runat="server" /><asp:HiddenField ID="HdnModel" runat="server" /><asp:HiddenField ID="HdnMapid" runat="server" />
            <asp:Button ID="EBtnSubmit" runat="server" OnClick="EBtnSubmit_Click" />
            <asp:Button ID="BtnDoc" runat="server" Text="查看文档" Enabled="false" CausesValidation="false" OnClick="BtnDoc_Click" />
            <asp:Button ID="BtnBack" runat="server" Text="返回列表" CausesValidation="false" OnClick="BtnBack_Click" />
            <asp:HiddenField ID="docTitle" runat="server" /><asp:HiddenField ID="docParamValue" runat="server" /><asp:HiddenField ID="hidGID" runat="server" />
            <input type="hidden" id="Chid" runat="server" /><input type="hidden" id="HdnItem" runat="server" />
        </td></tr>
    </table>
</form>
</body>
</html>
