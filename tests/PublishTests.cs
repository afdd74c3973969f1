/*
 * Checks publishing through the add-content form. One test checks that quick publishing writes
 * static HTML into the web root. The other checks that a remote picture in an article body is
 * downloaded, stored under the upload folder and stamped with a watermark. A local HttpListener
 * serves that picture, and the stored body and file are then inspected through the fixture's
 * database and root.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

namespace EvreTix.Tests
{
    [Collection("site")]
    public class PublishTests
    {
        private readonly SiteFixture site;

        public PublishTests(SiteFixture site)
        {
            this.site = site;
        }

        [Fact]
        public void QuickmakeWritesPagesOfPublicNodesOnly()
        {
            string home = Path.Combine(site.Root, "index.html");
            site.Add(2, "txtTitle", "静态页", "txt_author", "静态作者", "quickmake", "on");
            // The article page is named by the GeneralID that the database gave the new item.
            string id = site.Scalar("select GeneralID from CommonModel where Title='静态页'").ToString();
            Assert.Contains("静态作者", File.ReadAllText(Path.Combine(site.Root, "news/company/" + id + ".htm")));
            Assert.Contains("<a href='" + id + ".htm'>静态页</a>", File.ReadAllText(Path.Combine(site.Root, "news/company/index.htm")));
            Assert.Contains("<a href='/news/company/index.htm'>公司新闻</a>", File.ReadAllText(home));
            // Deleted so that the next step can show whether publishing writes it again.
            File.Delete(home);
            site.Add(3, "txtTitle", "内部静态页", "quickmake", "on");
            Assert.True(File.Exists(home));
            // Publishing to node 3 rewrites the home page but must create no notice folder.
            Assert.False(Directory.Exists(Path.Combine(site.Root, "notice")));
            File.Delete(home);
            // Without quickmake, neither the home page nor the news section index is written.
            site.Add(1, "txtTitle", "不生成");
            Assert.False(File.Exists(home));
            Assert.False(File.Exists(Path.Combine(site.Root, "news/index.html")));
        }

        [Fact]
        public void RemotePicturesAreSavedLocallyWithTheWatermark()
        {
            byte[] png;
            using (Bitmap picture = new Bitmap(40, 40))
            using (MemoryStream stream = new MemoryStream())
            {
                Graphics.FromImage(picture).Clear(Color.Blue);
                picture.Save(stream, ImageFormat.Png);
                png = stream.ToArray();
            }
            // Fixture ports are even, so the site port plus 3 is odd and never equals a fixture's
            // site port; for example, 24000 gives 24003.
            string remote = "http://127.0.0.1:" + (new Uri(site.Url).Port + 3) + "/";
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(remote);
            listener.Start();
            // Blocks until one request arrives, answers it with the PNG and ends.
            Task.Run(() =>
            {
                HttpListenerContext context = listener.GetContext();
                context.Response.OutputStream.Write(png, 0, png.Length);
                context.Response.Close();
            });
            string own = site.Url + "/Images/WaterLogo.png";
            site.Option("IsSaveRemoteImage", "true");
            try
            {
                // The body holds a leading word, one remote image and one image already on the
                // site; only the remote one should be rewritten.
                site.Add(2, "txtTitle", "远程图片", "txt_content", "赌博<img src=\"" + remote + "a.png\"><img src=\"" + own + "\">");
            }
            finally
            {
                site.Option("IsSaveRemoteImage", "false");
                listener.Close();
            }
            string content = WebUtility.HtmlDecode(site.Scalar("select content from C_Article a join CommonModel c on a.ID=c.ItemID where Title='远程图片'").ToString());
            // The leading word is expected to be stored as two asterisks. The remote image should
            // point under UploadFiles/news/company/ plus a six-digit folder, and the site's own
            // image should stay untouched.
            Match saved = Regex.Match(content, "^\\*\\*<img src=\"/(UploadFiles/news/company/\\d{6}/\\w+\\.png)\"><img src=\"" + own + "\">$");
            Assert.True(saved.Success, content);
            using (Bitmap picture = new Bitmap(Path.Combine(site.Root, saved.Groups[1].Value)))
            {
                // The saved copy keeps the blue top-left pixel, but its bottom-right pixel turns
                // red where the watermark lands.
                Assert.Equal(Color.Blue.ToArgb(), picture.GetPixel(0, 0).ToArgb());
                Assert.Equal(Color.Red.ToArgb(), picture.GetPixel(39, 39).ToArgb());
            }
        }
    }
}
