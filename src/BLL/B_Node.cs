/*
 * Loads one Node row into an M_Node.
 */
using System.Data;
using EvreTix.Common;
using EvreTix.Model;
namespace EvreTix.BLL
{
    public class B_Node
    {
        //未知的节点ID返回NodeID为0的节点
        public M_Node GetNodeXML(int nodeId)
        {
            M_Node node = new M_Node();
            foreach (DataRow dr in DBHelper.Table("select * from Node where NodeID=@p0", nodeId).Rows)
            {
                node.NodeID = DataConverter.CLng(dr["NodeID"]);
                node.NodeName = dr["NodeName"].ToString();
                node.NodeDir = dr["NodeDir"].ToString();
                node.ParentID = DataConverter.CLng(dr["ParentID"]);
                // A non-numeric value becomes 0 through CLng, which B_Create reads as .html.
                node.ListPageHtmlEx = DataConverter.CLng(dr["ListPageHtmlEx"]);
                node.Purview = dr["Purview"].ToString();
            }
            return node;
        }
    }
}
