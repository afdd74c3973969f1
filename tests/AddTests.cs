/*
 * Exercises the content-adding form over HTTP through a shared SiteFixture and checks the rows and
 * files a submit leaves behind. One test posts a full article and follows its values into
 * CommonModel, the model table C_Article, the Log table and the document-record XML. One walks
 * through each validation failure and checks that the row count stays the same. One switches
 * ContentConfig to review mode and sets it back to 0 in a finally block.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Xml;
using Xunit;

namespace EvreTix.Tests
{
    /// <summary>
    /// Tests in one collection run one after another, so they do not race on the shared site.
    /// </summary>
    [Collection("site")]
    public class AddTests
    {
        private readonly SiteFixture site;

        public AddTests(SiteFixture site)
        {
            this.site = site;
        }

        [Fact]
        public void SubmitSavesItemIntoItsNodesLogsItAndWritesTheDocRecord()
        {
            // The arguments pair form field names with values; hfNode names nodes 2, 3 and 4, and
            // the item is expected once in each node.
            HttpResponseMessage response = site.Add(2, "txtTitle", "添加测试", "txt_content", "<p>赌博</p>", "txtperiod", "2026-01-01", "txt_period", "2026-02-01",
                "txt_attach", "a.zip", "txt_attachsize", "100", "txt_pics", "p.jpg", "txt_thumb", "t.jpg", "chart", "5", "hfNode", "2,3,4,");
            Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
            // The node 2 copy is the one the redirect points to.
            string id = site.Scalar("select GeneralID from CommonModel where Title='添加测试' and NodeID=2").ToString();
            Assert.Equal("/showContent.aspx?GID=" + id + "&modeid=1&generate=1", response.Headers.Location.OriginalString);
            // Joins several columns into one string so a single assert checks them all; ParentTree
            // is wrapped in commas.
            Assert.Equal("1|admin|99|,1,2,|1", site.Scalar("select ModelID||'|'||Inputer||'|'||Status||'|'||ParentTree||'|'||FirstNodeID from CommonModel where GeneralID=" + id));
            string dates = new DateTime(2026, 1, 1).ToShortDateString() + "|" + new DateTime(2026, 2, 1).ToShortDateString();
            // The content shows both HTML encoding and a sensitive word masked into two asterisks;
            // the dates are formatted with ToShortDateString in the current culture.
            Assert.Equal("作者|&lt;p&gt;**&lt;/p&gt;|" + dates + "|a.zip|100|p.jpg|t.jpg|5|0", site.Scalar("select author||'|'||content||'|'||period||'|'||attach||'|'||attachsize||'|'||pics||'|'||thumb||'|'||chart||'|'||map from C_Article a join CommonModel c on a.ID=c.ItemID where GeneralID=" + id));
            Assert.Equal(2L, site.Scalar("select count(*) from CommonModel where Title='添加测试' and NodeID in (3,4)"));
            // The message must end with the title, and Category must be stored as the text Act.
            Assert.Equal(1L, site.Scalar("select count(*) from Log where Message like '%内容标题：添加测试' and UserName='admin' and Category='Act'"));
            XmlDocument doc = new XmlDocument();
            doc.Load(Path.Combine(site.Root, "UploadFiles/DocModel/添加测试/添加测试.xml"));
            Assert.Equal("1", doc.SelectSingleNode("/DocInfo/tempArr").InnerText);
            Assert.Equal(id, doc.SelectSingleNode("/DocInfo/generalID").InnerText);
            // The XML root must have exactly five children.
            Assert.Equal(5, doc.DocumentElement.ChildNodes.Count);
        }

        [Fact]
        public void EachCheckedMistakeGivesItsMessageAndSavesNothing()
        {
            // Seeds a title so the duplicate check has something to collide with.
            site.Add(2, "txtTitle", "重复标题");
            string[][] mistakes =
            {
                new[] { "标题不能为空!", "txtTitle", "" },
                new[] { "作者不能为空!", "txt_author", "" },
                new[] { "标题名已存在,取消创建.", "txtTitle", "重复标题" },
                new[] { "没有选择模板", "txt_mb", "" },
                new[] { "你所选定的模板组中并没有模板", "txt_mb", "3" },
                new[] { "标题名不能作为文档目录名!", "txtTitle", "../x" },
            };
            foreach (string[] mistake in mistakes)
            {
                // The count is taken before each post, so every failed submit must leave it
                // unchanged.
                object count = site.Scalar("select count(*) from CommonModel");
                HttpResponseMessage response = site.Add(2, mistake[1], mistake[2]);
                Assert.Contains(mistake[0], response.Content.ReadAsStringAsync().Result);
                Assert.Equal(count, site.Scalar("select count(*) from CommonModel"));
            }
            // The same title is accepted under node 1, so a title counts as a duplicate only
            // within the node posted to.
            Assert.Equal(HttpStatusCode.Redirect, site.Add(1, "txtTitle", "重复标题").StatusCode);
        }

        [Fact]
        public void ItemAwaitsReviewWhenContentConfigIsOne()
        {
            // The finally block restores the option even when the add fails, since later tests
            // share the site.
            site.Option("ContentConfig", "1");
            try
            {
                site.Add(2, "txtTitle", "待审核");
            }
            finally
            {
                site.Option("ContentConfig", "0");
            }
            // 0 is the awaiting-review status.
            Assert.Equal(0L, site.Scalar("select Status from CommonModel where Title='待审核'"));
        }
    }
}
