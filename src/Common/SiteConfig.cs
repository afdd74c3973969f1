/*
 * Holds the XML-backed settings classes, which map by field name onto files named after each
 * class.
 */
using System.IO;
using System.Web;
using System.Xml.Serialization;
namespace EvreTix.Common
{
    public class SiteInfo
    {
        public string SiteName;
        public string SiteUrl;
    }
    public class SiteOption
    {
        public bool IsSaveRemoteImage;
        //1:添加的内容待审核(状态0),其他:直接发布(状态99)
        public int ContentConfig;
        //拒绝访问管理页的IP,逗号分隔
        public string RefusedIP = "";
    }
    /// <summary>
    /// 网站配置,每次读取~/Config/下的同名.config文件
    /// </summary>
    public static class SiteConfig
    {
        public static SiteInfo SiteInfo
        {
            get { return Load<SiteInfo>(); }
        }
        public static SiteOption SiteOption
        {
            get { return Load<SiteOption>(); }
        }
        public static T Load<T>()
        {
            // The file name comes from the type name, so Load<SiteOption>() opens
            // ~/Config/SiteOption.config; a missing file throws.
            using (FileStream fs = File.OpenRead(HttpContext.Current.Server.MapPath("~/Config/" + typeof(T).Name + ".config")))
            {
                // XmlSerializer builds the object through its parameterless constructor, so
                // elements absent from the file keep their initializers and RefusedIP stays empty.
                return (T)new XmlSerializer(typeof(T)).Deserialize(fs);
            }
        }
    }
}
