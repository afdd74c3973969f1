/*
 * Starts the web site once for a test collection and gives tests helpers that drive it over HTTP
 * and inspect its files, database and options. The constructor copies selected files from the
 * repository's src folder into a temporary root and starts run.sh with PORT and WEBROOT. It then
 * polls the login page until it answers and signs Client in. PostBack fetches a page to scrape its
 * view state before posting, and Add fills a default item through PostBack. Dispose stops the
 * process and deletes the root.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using Mono.Data.Sqlite;
using Xunit;

namespace EvreTix.Tests
{
    /// <summary>
    /// Every class marked Collection("site") shares one SiteFixture, which is created before the
    /// first test and disposed after the last.
    /// </summary>
    [CollectionDefinition("site")]
    public class SiteCollection : ICollectionFixture<SiteFixture>
    {
    }

    // The site as ./run.sh starts it, on a port of its own, from a copy of the web root with a fresh database;
    // Client is signed in as the sample administrator.
    public class SiteFixture : IDisposable
    {
        /// <summary>
        /// A node id is appended, so Form + "2" opens the model 1 form for node 2.
        /// </summary>
        public const string Form = "/AddContent.aspx?ModelID=1&NodeID=";
        public readonly string Root = Path.Combine(Path.GetTempPath(), "evretix-" + Guid.NewGuid().ToString("N"));
        public readonly string Url;
        public readonly HttpClient Client = NewClient();
        private readonly Process site;

        public SiteFixture()
        {
            // The folder four levels above the test output folder is taken as the repository root.
            string repo = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
            string src = Path.Combine(repo, "src") + "/";
            foreach (string file in Directory.GetFiles(src, "*", SearchOption.AllDirectories))
            {
                string name = file.Substring(src.Length);
                // Copies only the top-level bin, Config and Images folders, any .aspx or .sql
                // file, and the root web.config; for example, Config/SiteOption.config is copied.
                if (Regex.IsMatch(name, @"^(bin|Config|Images)/|\.aspx$|\.sql$|^web\.config$"))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(Root, name)));
                    File.Copy(file, Path.Combine(Root, name));
                }
            }
            // Gives an even port from 20000 to 39998, so odd neighbours stay free for helper
            // listeners.
            int port = new Random().Next(10000, 20000) * 2;
            Url = "http://127.0.0.1:" + port;
            ProcessStartInfo start = new ProcessStartInfo("bash", Path.Combine(repo, "run.sh")) { UseShellExecute = false };
            start.EnvironmentVariables["PORT"] = port.ToString();
            start.EnvironmentVariables["WEBROOT"] = Root;
            site = Process.Start(start);
            // Tries up to 120 times, a second apart, each time with a fresh client; Status gives 0
            // while connections fail.
            for (int i = 0; i < 120 && Status(NewClient(), "/Login.aspx") != HttpStatusCode.OK; i++)
            {
                Thread.Sleep(1000);
            }
            // A redirect after the login post counts as a successful sign-in, and Client's cookie
            // container keeps the session.
            Assert.Equal(HttpStatusCode.Redirect, PostBack(Client, "/Login.aspx", "txtUser", "admin", "txtPassword", "admin888", "BtnLogin", "登录").StatusCode);
        }

        public static HttpClient NewClient()
        {
            // Redirects are not followed, so tests can assert on them, and each client keeps its
            // own cookies.
            return new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = new CookieContainer() }) { Timeout = TimeSpan.FromMinutes(2) };
        }

        private HttpStatusCode Status(HttpClient client, string path)
        {
            try
            {
                return client.GetAsync(Url + path).Result.StatusCode;
            }
            catch (AggregateException)
            {
                return 0;
            }
        }

        public string Get(HttpClient client, string path)
        {
            return client.GetAsync(Url + path).Result.Content.ReadAsStringAsync().Result;
        }

        // Posts the page's form back with its view state and the given name, value pairs.
        public HttpResponseMessage PostBack(HttpClient client, string path, params string[] fields)
        {
            string page = Get(client, path);
            Dictionary<string, string> form = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(page, "id=\"(__VIEWSTATE|__EVENTVALIDATION)\" value=\"([^\"]*)\""))
            {
                form[m.Groups[1].Value] = m.Groups[2].Value;
            }
            // Fields alternate name and value, and later pairs overwrite earlier ones and the
            // scraped view state; an odd count throws.
            for (int i = 0; i < fields.Length; i += 2)
            {
                form[fields[i]] = fields[i + 1];
            }
            return client.PostAsync(Url + path, new FormUrlEncodedContent(form)).Result;
        }

        // Submits the add-content form of a node with a valid item; fields replace its values.
        public HttpResponseMessage Add(int node, params string[] fields)
        {
            // The GUID makes each default title unique, and the caller's fields come after these
            // defaults, so they win.
            List<string> form = new List<string> { "txtTitle", "标题" + Guid.NewGuid().ToString("N"), "txt_author", "作者", "txt_mb", "1", "HdnModel", "1", "HdnNode", node.ToString(), "hfNode", node + ",", "UpDateType", "Radio1", "EBtnSubmit", "添加文章" };
            form.AddRange(fields);
            return PostBack(Client, Form + node, form.ToArray());
        }

        public HttpResponseMessage Call(HttpClient client, string method, string args)
        {
            // Posts straight to the form for node 2 without view state, sending the method name
            // and its argument string.
            return client.PostAsync(Url + Form + "2", new FormUrlEncodedContent(new Dictionary<string, string> { { "EvreTixAjaxMethod", method }, { "EvreTixAjaxArgs", args } })).Result;
        }

        public object Scalar(string sql)
        {
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + Root + "/App_Data/EvreTix.db"))
            {
                connection.Open();
                return new SqliteCommand(sql, connection).ExecuteScalar();
            }
        }

        // Sets one value of Config/SiteOption.config, which the site reads on each use.
        public void Option(string name, string value)
        {
            string file = Path.Combine(Root, "Config/SiteOption.config");
            // A name with no such element leaves the file unchanged, and the value must contain no
            // '<'.
            File.WriteAllText(file, Regex.Replace(File.ReadAllText(file), "<" + name + ">[^<]*<", "<" + name + ">" + value + "<"));
        }

        public void Dispose()
        {
            // Sends SIGTERM, waits up to 30 seconds for the process to exit, then removes the
            // temporary root.
            Process.Start("kill", "-TERM " + site.Id).WaitForExit();
            site.WaitForExit(30000);
            Directory.Delete(Root, true);
        }
    }
}
