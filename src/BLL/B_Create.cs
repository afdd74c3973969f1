/*
 * Writes the static site: one page per content item, one index per node listing its items, and a
 * home page linking every node index. Each builder assembles an HTML fragment, and Write wraps it
 * in a full document and saves it under the web root through MapPath, creating folders as needed.
 * The pages link to each other correctly because all three builders take the extension from the
 * same array by the node's ListPageHtmlEx.
 */
using System.Data;
using System.Text;
using System.Web;
using EvreTix.Common;
using EvreTix.Model;
namespace EvreTix.BLL
{
    /// <summary>
    /// 生成静态页:节点目录NodeDir下,扩展名由ListPageHtmlEx(0,1,2)决定
    /// </summary>
    public class B_Create
    {
        private static readonly string[] extensions = { ".html", ".htm", ".shtml" };
        private B_Node bnode = new B_Node();
        //内容页:标题和各字段值
        public void createann(string itemId)
        {
            // Rows[0] throws when no CommonModel row has this GeneralID.
            DataRow item = DBHelper.Table("select * from CommonModel where GeneralID=@p0", itemId).Rows[0];
            M_Node node = bnode.GetNodeXML(DataConverter.CLng(item["NodeID"]));
            StringBuilder sb = new StringBuilder("<h1>" + HttpUtility.HtmlEncode(item["Title"]) + "</h1>");
            // Loads the model-table row the common row points at through TableName and ItemID.
            foreach (DataRow dr in DBHelper.Table("select * from [" + item["TableName"] + "] where ID=@p0", item["ItemID"]).Rows)
            {
                foreach (DataColumn dc in dr.Table.Columns)
                {
                    sb.Append("<p>" + dc.ColumnName + ": " + dr[dc] + "</p>");
                }
            }
            // The name is the GeneralID plus the node's extension, the same name CreateColumnByID
            // links to.
            Write(node.NodeDir + "/" + itemId + extensions[node.ListPageHtmlEx], item["Title"].ToString(), sb.ToString());
        }
        //栏目列表页:链接节点的每个内容
        public void CreateColumnByID(string nodeId)
        {
            M_Node node = bnode.GetNodeXML(DataConverter.CLng(nodeId));
            // Values 3 and up mean no pages for this node; the early return also keeps the array
            // index below in range.
            if (node.ListPageHtmlEx >= extensions.Length)
            {
                return;
            }
            string extension = extensions[node.ListPageHtmlEx];
            StringBuilder sb = new StringBuilder("<ul>");
            foreach (DataRow dr in DBHelper.Table("select GeneralID,Title from CommonModel where NodeID=@p0 order by GeneralID desc", node.NodeID).Rows)
            {
                // A relative link, so it resolves inside NodeDir, where createann writes each item
                // page.
                sb.Append("<li><a href='" + dr["GeneralID"] + extension + "'>" + HttpUtility.HtmlEncode(dr["Title"]) + "</a></li>");
            }
            Write(node.NodeDir + "/index" + extension, node.NodeName, sb + "</ul>");
        }
        //首页:链接各节点的列表页
        public void CreatePageIndex()
        {
            StringBuilder sb = new StringBuilder("<ul>");
            // The filter matches the early return in CreateColumnByID, so the home page lists only
            // nodes that have an index.
            foreach (DataRow dr in DBHelper.Table("select NodeName,NodeDir,ListPageHtmlEx from Node where ListPageHtmlEx<3 order by NodeID").Rows)
            {
                // A root-relative link, since the home page sits at the site root.
                sb.Append("<li><a href='/" + dr["NodeDir"] + "/index" + extensions[DataConverter.CLng(dr["ListPageHtmlEx"])] + "'>" + HttpUtility.HtmlEncode(dr["NodeName"]) + "</a></li>");
            }
            Write("index.html", SiteConfig.SiteInfo.SiteName, sb + "</ul>");
        }
        private static void Write(string file, string title, string body)
        {
            // The title is HTML-encoded here, but the body is written as given, so each builder
            // encodes its own titles.
            FileSystemObject.WriteFile(HttpContext.Current.Server.MapPath("~/" + file), "<!DOCTYPE html><html><head><meta charset=\"utf-8\" /><title>" + HttpUtility.HtmlEncode(title) + "</title></head><body>" + body + "</body></html>");
        }
    }
}
