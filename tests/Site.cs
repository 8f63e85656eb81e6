/*
 * Test support: Site launches the whole site for a test class and tears it down, and Browser plays
 * one visitor against it. Site runs run.sh from the repository root and polls the address once a
 * second, for up to five minutes, until a request succeeds. Browser keeps the last page it
 * received in Page and builds each post from that page's inputs, so its calls must follow the
 * order a visitor would use.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;

namespace Tests
{
    // Starts the site as README does (./run.sh) and stops all that it started.
    public class Site : IDisposable
    {
        public const string Address = "http://localhost:8080/";
        private readonly Process process;

        public Site()
        {
            // This climbs four levels up from the test output folder. For example,
            // tests/bin/Debug/netX/ climbs through Debug, bin and tests to the repository root,
            // where run.sh is.
            string root = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "..", "..", "..", ".."));
            process = Process.Start(new ProcessStartInfo("bash", "run.sh") { WorkingDirectory = root });
            using var client = new HttpClient();
            // The loop ends early if bash exits. A refused connection arrives as an
            // AggregateException from Result and is ignored, as is a non-success status, until the
            // deadline passes.
            for (DateTime end = DateTime.Now.AddMinutes(5); DateTime.Now < end && !process.HasExited; Thread.Sleep(1000))
            {
                try
                {
                    if (client.GetAsync(Address).Result.IsSuccessStatusCode) return;
                }
                catch (AggregateException)
                {
                }
            }
            // A constructor that throws leaves no object for xUnit to dispose, so the started
            // processes have to be stopped here.
            Dispose();
            throw new InvalidOperationException("The site did not start at " + Address);
        }

        public void Dispose()
        {
            // entireProcessTree also ends the processes that bash started, which killing bash
            // alone would leave running.
            process.Kill(entireProcessTree: true);
            process.WaitForExit();
        }
    }

    // One visitor: sends the form posts a browser sends, with the page's hidden fields and the
    // current values of its inputs, and keeps the session cookie.
    public class Browser
    {
        /// <summary>
        /// The cookie container keeps the session cookie between posts, and each Browser has its
        /// own container.
        /// </summary>
        private readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() });
        public string Page;

        public Browser()
        {
            Page = client.GetStringAsync(Site.Address).Result;
        }

        public string Post(Dictionary<string, string> changes, string fileName = null)
        {
            var form = new Dictionary<string, string>();
            // Attribute values must be in double quotes, and they are HTML-decoded because the
            // page encodes them. Unnamed, submit and file inputs are skipped, as are unchecked
            // radios and checkboxes. A checked checkbox without a value posts on, and a text box
            // without one posts an empty string.
            foreach (Match input in Regex.Matches(Page, "<input ([^>]*)>"))
            {
                var attributes = Regex.Matches(input.Groups[1].Value, "(\\w+)=\"([^\"]*)\"")
                    .ToDictionary(a => a.Groups[1].Value, a => WebUtility.HtmlDecode(a.Groups[2].Value));
                string type = attributes.GetValueOrDefault("type", "text");
                if (!attributes.ContainsKey("name") || type == "submit" || type == "file") continue;
                if ((type == "radio" || type == "checkbox") && !attributes.ContainsKey("checked")) continue;
                form[attributes["name"]] = attributes.GetValueOrDefault("value", type == "text" ? "" : "on");
            }
            // Changes override page values, and adding a button's name to the form is what marks
            // that button as the one pressed.
            foreach (var change in changes) form[change.Key] = change.Value;
            var content = new MultipartFormDataContent();
            foreach (var field in form) content.Add(new StringContent(field.Value), field.Key);
            // The file part is one newline byte under FileUploader, with the given file name.
            if (fileName != null) content.Add(new ByteArrayContent(new byte[] { 10 }), "FileUploader", fileName);
            // This always posts to Default.aspx. The reply becomes Page, so the next post carries
            // that page's hidden fields.
            Page = client.PostAsync(Site.Address + "Default.aspx", content).Result.Content.ReadAsStringAsync().Result;
            return Page;
        }

        public string Click(string button, params string[] fieldsAndValues)
        {
            var changes = new Dictionary<string, string> { [button] = button };
            // Arguments come as name and value pairs, so an odd count throws an
            // IndexOutOfRangeException on the last name.
            for (int i = 0; i < fieldsAndValues.Length; i += 2) changes[fieldsAndValues[i]] = fieldsAndValues[i + 1];
            return Post(changes);
        }

        public string Select(string project)
        {
            // The project name goes into the pattern unescaped, and if no radio matches, the id is
            // empty. Setting __EVENTTARGET to the radio makes the post look like that radio's
            // automatic postback.
            string radio = Regex.Match(Page, "id=\"(\\w+)\" type=\"radio\" name=\"projectsRadioButtonList\" value=\"" + project + "\"").Groups[1].Value;
            return Post(new Dictionary<string, string> { ["projectsRadioButtonList"] = project, ["__EVENTTARGET"] = radio });
        }

        public string Text(string id)
        {
            // This takes the text between the element's tag end and the next tag, so the id must
            // be the last attribute in the tag. A missing element gives an empty string.
            return Regex.Match(Page, "id=\"" + id + "\">([^<]*)<").Groups[1].Value;
        }

        // The rows of a table, each row's cells as plain text.
        public List<string[]> Rows(string id)
        {
            // The table runs from the id to the first closing table tag. Header cells count as
            // cells, and tags inside cells are stripped, but entities stay encoded.
            string table = Regex.Match(Page, "id=\"" + id + "\".*?</table>", RegexOptions.Singleline).Value;
            return Regex.Matches(table, "<tr.*?</tr>", RegexOptions.Singleline)
                .Select(row => Regex.Matches(row.Value, "<t[dh][^>]*>(.*?)</t[dh]>", RegexOptions.Singleline)
                    .Select(cell => Regex.Replace(cell.Groups[1].Value, "<[^>]+>", "")).ToArray())
                .ToList();
        }
    }
}
