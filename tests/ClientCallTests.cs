/*
 * Checks the EvreTixAjax calls and a title postback on the add page through the shared
 * SiteFixture. Answer posts one call with the signed-in client, requires a 200, and returns the
 * raw JSON body.
 */
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using Xunit;

namespace EvreTix.Tests
{
    [Collection("site")]
    public class ClientCallTests
    {
        private readonly SiteFixture site;

        public ClientCallTests(SiteFixture site)
        {
            this.site = site;
        }

        private string Answer(string method, string args)
        {
            HttpResponseMessage response = site.Call(site.Client, method, args);
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return response.Content.ReadAsStringAsync().Result;
        }

        [Fact]
        public void ClientCallsAnswerWithTheMethodsResultOnlyWhenSignedIn()
        {
            // Results are raw JSON: numbers bare, strings quoted, booleans as true or false.
            Assert.Equal("42", Answer("ServerMethod", "[21]"));
            Assert.Equal("\"新闻,公告,产品\"", Answer("getKey", "[]"));
            Assert.Equal("true", Answer("checknode", "[\"1,2,\",2]"));
            Assert.Equal("false", Answer("checknode", "[\"1,3,\",2]"));
            Assert.Equal("\",1,2,\"", Answer("GetParentTree", "[2]"));
            Assert.Equal("1", Answer("GetFriestNode", "[2]"));
            string file = Path.Combine(site.Root, "word");
            // The file is written in code page 936, and its text must come back as readable
            // Chinese inside the returned string.
            File.WriteAllBytes(file + ".htm", Encoding.GetEncoding(936).GetBytes("中文正文"));
            Assert.Equal("\"x||||||中文正文\"", Answer("insertAtCaret", "[\"x||||||" + file + "\"]"));
            HttpResponseMessage unknown = site.Call(site.Client, "NoSuchMethod", "[]");
            // An unknown method gets a 400 with a JSON error and no page markup.
            Assert.Equal(HttpStatusCode.BadRequest, unknown.StatusCode);
            Assert.DoesNotContain("<html", unknown.Content.ReadAsStringAsync().Result);
            // A fresh client has not signed in, so the page redirects to login before any method
            // runs.
            Assert.Equal(HttpStatusCode.Redirect, site.Call(SiteFixture.NewClient(), "ServerMethod", "[21]").StatusCode);
        }

        [Fact]
        public void LeavingTheTitleBoxFillsItsPinyinInitial()
        {
            // Simulates leaving the title box by posting back with txtTitle as the event target.
            HttpResponseMessage response = site.PostBack(site.Client, SiteFixture.Form + "2", "__EVENTTARGET", "txtTitle", "txtTitle", "中国ABC", "HdnModel", "1", "HdnNode", "2");
            Assert.Contains("value=\"Z\" name=\"PYtitle\"", response.Content.ReadAsStringAsync().Result);
        }
    }
}
