/*
 * Appends generation tasks to a file that holds one task per line.
 */
using System.IO;
using System.Web;
namespace EvreTix.Components
{
    /// <summary>
    /// 生成任务列表:每个任务一行"时间|任务文件",记在~/Config/Runlist.config
    /// </summary>
    public class AddRunlist
    {
        public void AddMake(string file, string time)
        {
            // AppendAllText creates the file when it is missing, but the Config folder must
            // already exist.
            File.AppendAllText(HttpContext.Current.Server.MapPath("~/Config/Runlist.config"), time + "|" + file + "\n");
        }
    }
}
