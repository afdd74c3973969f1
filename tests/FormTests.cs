/*
 * Checks, against the shared running site, that the add-content page renders the form for a node
 * and that it turns away requests lacking ids, signed-out clients and refused addresses. Both
 * tests use the fixture's signed-in client, and the second also changes a site option and then
 * restores it.
 */
using System;
using System.Net;
using System.Net.Http;
using Xunit;

namespace EvreTix.Tests
{
    [Collection("site")]
    public class FormTests
    {
        private readonly SiteFixture site;

        public FormTests(SiteFixture site)
        {
            this.site = site;
        }

        [Fact]
        public void FormShowsNodeModelFieldsTemplatesTreeAndDate()
        {
            string page = site.Get(site.Client, SiteFixture.Form + "2");
            Assert.Contains("<a href='ContentManage.aspx?Nodeid=2'>公司新闻</a>", page);
            Assert.Contains("<span id=\"Label1\">添加文章</span>", page);
            Assert.Contains("value=\"添加文章\" id=\"EBtnSubmit\"", page);
            // Each listed name must appear as an input of the form, quoted with single quotes as
            // the page writes them.
            foreach (string input in new[] { "txt_author", "txt_content", "txtperiod", "txt_period", "txt_attachsize", "txt_softsize", "txt_thumb", "FIT_source", "chart", "txt_map" })
            {
                Assert.Contains("name='" + input + "'", page);
            }
            Assert.Contains("name='txt_mb' value='2' />通知模板组", page);
            Assert.Contains("AddContent.aspx?ModelID=1&amp;NodeID=3\">内部通知", page);
            // The date field defaults to today, so this compares against the test machine's short
            // date format.
            Assert.Contains(DateTime.Now.ToShortDateString(), page);
            Assert.Contains("id=\"CreateHTML\"", page);
            // The form for node 4 must lack the CreateHTML control that the form for node 2 shows.
            Assert.DoesNotContain("id=\"CreateHTML\"", site.Get(site.Client, SiteFixture.Form + "4"));
        }

        [Fact]
        public void PageRefusesMissingIdsStrangersAndRefusedAddresses()
        {
            Assert.Contains("没有指定要添加内容的模型ID!", site.Get(site.Client, "/AddContent.aspx?NodeID=2"));
            Assert.Contains("没有指定要添加内容的栏目节点ID!", site.Get(site.Client, "/AddContent.aspx?ModelID=1"));
            HttpResponseMessage stranger = SiteFixture.NewClient().GetAsync(site.Url + SiteFixture.Form + "2").Result;
            Assert.Equal(HttpStatusCode.Redirect, stranger.StatusCode);
            Assert.StartsWith("/Login.aspx?ReturnUrl=", stranger.Headers.Location.OriginalString);
            site.Option("RefusedIP", "10.0.0.1,127.0.0.1");
            try
            {
                string page = site.Get(site.Client, SiteFixture.Form + "2");
                Assert.Contains("已被禁止访问管理页", page);
                Assert.DoesNotContain("txt_author", page);
            }
            finally
            {
                // Reset in finally because every test in the collection shares the fixture, and a
                // leftover refusal would block them all.
                site.Option("RefusedIP", "");
            }
        }
    }
}
