/*
 * Drives the running web page through Browser and checks what it shows after each post: the
 * project list, switching views, starting, checking and unloading a project, thresholds, search
 * and real-time insert. xUnit builds one Site for the whole class, so every test talks to the same
 * site process, and a change a test makes on the server can outlive that test. Each test opens its
 * own Browser, and so its own session, and most begin by selecting the Customers project.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Tests
{
    public class PageTests : IClassFixture<Site>
    {
        /// <summary>
        /// Input names of the three Customers search boxes. Person fills them, and StartProject
        /// checks that each has a label.
        /// </summary>
        private const string First = "FirstName_dynSearchControls_ID", Last = "LastName_dynSearchControls_ID", City = "City_dynSearchControls_ID";

        /// <summary>
        /// Selecting Customers is what starts it, as StartProject asserts, so each test that calls
        /// this gets a session with Customers running.
        /// </summary>
        private static Browser StartCustomers()
        {
            var browser = new Browser();
            browser.Select("Customers");
            return browser;
        }

        /// <summary>
        /// Presses the button with all three boxes set. An empty string posts an empty box, which
        /// the time label shows as a blank between commas.
        /// </summary>
        private static string Person(Browser browser, string button, string first, string last, string city)
        {
            return browser.Click(button, First, first, Last, last, City, city);
        }

        [Fact]
        public void OpenPageListsProjectsUnderTitleAndFooter()
        {
            var browser = new Browser();
            Assert.Contains("DataMatch Enterprise API Demo 3.3.9 (1.1.0)", browser.Text("FooterLabel"));
            Assert.Matches(@"<title>\s*DataMatch Enterprise API Demo 3\.3\.9 \(1\.1\.0\)\s*</title>", browser.Page);
            Assert.Contains("name=\"projectsRadioButtonList\" value=\"Customers\"", browser.Page);
            // useLog = false hides the edit panel's buttons.
            Assert.DoesNotContain("name=\"updateButton\"", browser.Page);
        }

        [Fact]
        public void SwitchViews()
        {
            var browser = new Browser();
            browser.Click("ButtonRealTimeInsert");
            Assert.Contains("id=\"Panel3\"", browser.Page);
            Assert.DoesNotContain("id=\"Panel1\"", browser.Page);
            Assert.Contains("name=\"ButtonLiveSearch\"", browser.Page);
            browser.Click("ButtonLiveSearch");
            Assert.Contains("id=\"Panel1\"", browser.Page);
            Assert.DoesNotContain("id=\"Panel3\"", browser.Page);
            Assert.Contains("name=\"ButtonRealTimeInsert\"", browser.Page);
        }

        [Fact]
        public void AddProjectByUploadThenStartIt()
        {
            var browser = new Browser();
            // The uploaded body is a single newline byte, so only the file name matters here, and
            // Suppliers.csv must appear as a project named Suppliers.
            browser.Post(new Dictionary<string, string> { ["addProjectButton"] = "Add project" }, "Suppliers.csv");
            Assert.Contains("name=\"projectsRadioButtonList\" value=\"Suppliers\"", browser.Page);
            browser.Select("Suppliers");
            Assert.Equal("Suppliers started...", browser.Text("ErrorLabel"));
            Assert.Contains("id=\"Company_dynSearchControls_ID\"", browser.Page);
        }

        [Fact]
        public void StartProject()
        {
            var browser = StartCustomers();
            Assert.Equal("Customers started...", browser.Text("ErrorLabel"));
            foreach (string box in new[] { First, Last, City }) Assert.Contains("id=\"" + box + "_label\"", browser.Page);
            // Nowhere.txt still adds a project named Nowhere, which then fails to start.
            browser.Post(new Dictionary<string, string> { ["addProjectButton"] = "Add project" }, "Nowhere.txt");
            browser.Select("Nowhere");
            Assert.Equal("Nowhere didn't start", browser.Text("ErrorLabel"));
        }

        [Fact]
        public void CheckProject()
        {
            var browser = StartCustomers();
            browser.Click("testProjectButton");
            Assert.Equal("Customers project is loaded and running", browser.Text("ErrorLabel"));
            // A fresh session has no project selected, so the empty name leaves the message
            // starting with a space.
            var nothingSelected = new Browser();
            nothingSelected.Click("testProjectButton");
            Assert.Equal(" project is not active", nothingSelected.Text("ErrorLabel"));
        }

        [Fact]
        public void UnloadProject()
        {
            var browser = StartCustomers();
            browser.Click("unloadButton");
            Assert.Equal("Customers project is not active", browser.Text("ErrorLabel"));
            // The second unload finds nothing running. Later tests are unaffected because
            // StartCustomers starts Customers again.
            browser.Click("unloadButton");
            Assert.EndsWith("It cannot be unloaded.", browser.Text("ErrorLabel"));
        }

        [Fact]
        public void SetThresholds()
        {
            var browser = StartCustomers();
            browser.Click("SetThresholdsButton", "HighLevelTextBox", "95", "LowLevelTextBox", "85");
            Assert.Equal("Thresholds are changed", browser.Text("ErrorLabel"));
            // Only the low box changes here. The high box resends whatever value the returned page
            // holds, because Post copies every input's current value.
            browser.Click("SetThresholdsButton", "LowLevelTextBox", "low");
            Assert.Equal(" Manual match level must be a number", browser.Text("ErrorLabel"));
            // A high level of 70 below a low level of 85 breaks the required order of the two
            // levels.
            browser.Click("SetThresholdsButton", "HighLevelTextBox", "70", "LowLevelTextBox", "85");
            Assert.Contains("Thresholds must satisfy", browser.Text("ErrorLabel"));
        }

        [Fact]
        public void Search()
        {
            var browser = StartCustomers();
            Person(browser, "SearchButton", "jon", "smith", "");
            List<string[]> rows = browser.Rows("Table1");
            // Row 0 is the header. Skip(2) passes over Score and Id, so each comparison is on
            // first and last name, with the better match listed first.
            Assert.Equal(new[] { "Score", "Id", "FirstName", "LastName", "City" }, rows[0]);
            Assert.Equal(new[] { "John", "Smith" }, rows[1].Skip(2).Take(2));
            Assert.Equal(new[] { "Jon", "Smyth" }, rows[2].Skip(2).Take(2));
            Assert.Contains("<span style=\"color:red;\">J</span>", browser.Page);
            Assert.StartsWith("Response time (jon, smith, ): ", browser.Text("TimeLabel"));
            // The three search boxes keep their last values, and only the record count changes, to
            // 0, which the page rejects.
            browser.Click("SearchButton", "RecordsTextBox", "0");
            Assert.Equal("Invalid records count", browser.Text("ErrorLabel"));
        }

        [Fact]
        public void InsertInRealTime()
        {
            var browser = StartCustomers();
            Person(browser, "SubmitButton", "John", "Smith", "London");
            // An existing record scores high enough to block the insert, and that record is shown
            // in the grid instead.
            Assert.Equal("This record is not unique. Inserting was forbidden", browser.Text("ErrorLabel"));
            Assert.Equal("1", browser.Rows("ResultsGridView")[1][1]);

            // Olivia Braun has one possible duplicate, which opens a dialog. Cancelling closes the
            // dialog, while submitting again and pressing StrongWriteButton inserts the record
            // anyway.
            Person(browser, "SubmitButton", "Olivia", "Braun", "Sidney");
            Assert.StartsWith("Number of possible duplicates: 1.", browser.Text("MessageAboutDuplicatesLabel"));
            browser.Click("CancelWriteButton");
            Assert.Equal("Inserting was aborted by user", browser.Text("ErrorLabel"));
            Assert.DoesNotContain("id=\"PanelDialog\"", browser.Page);
            Person(browser, "SubmitButton", "Olivia", "Braun", "Sidney");
            browser.Click("StrongWriteButton");
            Assert.Equal("Record is inserted succesfully: ", browser.Text("ErrorLabel"));
            Assert.Equal("Braun", browser.Rows("ResultsGridView")[1][2]);

            // With no close record, Zoe Quinn is inserted at once, and a search for the same three
            // values then scores it 100.
            Person(browser, "SubmitButton", "Zoe", "Quinn", "Dublin");
            Assert.Equal("Record is inserted succesfully: ", browser.Text("ErrorLabel"));
            Person(browser, "SearchButton", "Zoe", "Quinn", "Dublin");
            Assert.Equal("100", browser.Rows("Table1")[1][0]);
        }
    }
}
