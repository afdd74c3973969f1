/*
 * One Node row as filled by B_Node.GetNodeXML, read by B_Create to place and name static pages.
 */
namespace EvreTix.Model
{
    public class M_Node
    {
        public int NodeID { get; set; }
        public string NodeName { get; set; }
        //静态页所在目录
        public string NodeDir { get; set; }
        public int ParentID { get; set; }
        //静态页扩展名:0 .html,1 .htm,2 .shtml,3及以上不生成
        public int ListPageHtmlEx { get; set; }
        //栏目权限XML,如<View>alluser</View>
        public string Purview { get; set; }
    }
}
