/*
 * Builds the template pickers for document records from the DocTempGroup and DocTemplate tables.
 * getTemplateArrayList renders one checkbox per group, all named txt_mb, so a form post carries
 * every checked group id. selDocTemp lists the names of one group's templates of one type and
 * returns an empty string when none match.
 */
using System.Data;
using System.Text;
using System.Web;
using EvreTix.Common;
namespace EvreTix.BLL
{
    public class B_DocModel
    {
        //文档记录的虚拟目录,每个内容存为<标题>/<标题>.xml
        public static readonly string uploadPath = "/UploadFiles/DocModel/";
        //模板组选择行:复选框txt_mb,值为模板组ID
        public static string getTemplateArrayList()
        {
            StringBuilder sb = new StringBuilder("<tr class='tdbg'><td class='tdbgleft'>模板组</td><td>");
            foreach (DataRow dr in DBHelper.Table("select GroupID,GroupName from DocTempGroup order by GroupID").Rows)
            {
                // Group names are HTML-encoded; the ids are written as stored.
                sb.Append("<label><input type='checkbox' name='txt_mb' value='" + dr["GroupID"] + "' />" + HttpUtility.HtmlEncode(dr["GroupName"]) + "</label> ");
            }
            return sb + "</td></tr>";
        }
        //模板组中该类型的模板,每个后跟";"
        public string selDocTemp(string type, string groupId, int flag)
        {
            StringBuilder sb = new StringBuilder();
            foreach (DataRow dr in DBHelper.Table("select TempName from DocTemplate where TempType=@p0 and GroupID=@p1 order by TempID", type, groupId).Rows)
            {
                sb.Append(dr["TempName"] + ";");
            }
            return sb.ToString();
        }
    }
}
