/*
 * Reads the watermark settings from ~/Config/WaterConfig.config through SiteConfig.Load on every
 * access.
 */
using EvreTix.Common;
namespace EvreTix.Components
{
    public class WaterConfig
    {
        //水印图片,相对网站根目录
        public string imgLogo;
    }
    public static class WaterModuleConfig
    {
        public static WaterConfig WaterConfig
        {
            get { return SiteConfig.Load<WaterConfig>(); }
        }
    }
}
