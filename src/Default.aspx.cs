/*
 * Serves a page that drives a remote matching service through a generated service client. The user
 * picks a project, starts it, fills in per-field boxes, and then searches, inserts, updates or
 * deletes records. Starting a project asks the service for its matching fields and builds one
 * label and one text box per field in DynamicSearchPanel. Replies arrive as flat string arrays,
 * which FromStringArrayToDataTable turns into DataTables. Dynamic controls are recorded in
 * ViewState by saveControlValues and rebuilt by restoreControls on each postback, while the last
 * result table is kept in Session under taskTable for the grid. Each service call sends the
 * project name together with a hash computed from it.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Diagnostics;
using System.Linq;
using System.Data;
using System.Collections.Generic;
using SimMetrics.Net;
using SimMetrics.Net.API;
using System.IO;
using WebApplicationUsingWebService.ServiceReference1;

namespace WebApplicationUsingWebService
{
    public partial class _Default : Page
    {
        /// <summary>
        /// Base of the page title. Page_Init appends version strings and shows the result in the
        /// browser title and in the footer.
        /// </summary>
        private const string title = "DataMatch Enterprise API Demo";
        /// <summary>
        /// Suffix added to each field name to form search-control IDs, and also the ViewState key
        /// for the search panel. For example, field "Name" gives box "Name_dynSearchControls_ID"
        /// and label "Name_dynSearchControls_ID_label".
        /// </summary>
        private const string searchConstID = "_dynSearchControls_ID";
        /// <summary>
        /// Same role as searchConstID, but for the edit panel that GetMatches builds from result
        /// columns.
        /// </summary>
        private const string editConstID = "_dynEditControls_ID";
        /// <summary>
        /// Session key for the last DataTable shown in ResultsGridView. The insert paths set it;
        /// bindSearchResults, getFirstDataCol and row selection read it.
        /// </summary>
        private const string taskTable = "TaskTable";
        /// <summary>
        /// Type tag stored before each text box's ID and text in the triples written by
        /// saveControlValues; restoreControls compares against it.
        /// </summary>
        private const string box = "box";
        /// <summary>
        /// Type tag for labels in the same saved triples.
        /// </summary>
        private const string label = "label";

        /// <summary>
        /// Starting auto-match threshold put in HighLevelTextBox. CalculateDuplicates counts rows
        /// scoring above the box's value as strong duplicates.
        /// </summary>
        private const int highLevelDefault = 90;
        /// <summary>
        /// Starting manual-match threshold put in LowLevelTextBox.
        /// </summary>
        private const int lowLevelDefault = 80;


        /// <summary>
        /// Runs on every request before view state is loaded. It refills the project list from the
        /// file, then sets the starting panel visibility, the threshold boxes and the title.
        /// </summary>
        protected void Page_Init(object sender, EventArgs e)
        {
            // The file sits in the site's folder. A missing file leaves the list empty; otherwise
            // each line becomes one project.
            string projectsPath = Server.MapPath("~/projects.txt");

            // Clearing first keeps the list from gaining another copy of the file's lines on each
            // request.
            projectsRadioButtonList.Items.Clear();

            if (File.Exists(projectsPath))
            {
                string[] projs = File.ReadAllLines(projectsPath);
                foreach (string proj in projs)
                {
                    projectsRadioButtonList.Items.Add(proj);
                }
            }

            // При запуске страницы из формата Добавления
            ButtonLiveSearch.Visible = false;
            Panel1.Visible = true;
            ButtonRealTimeInsert.Visible = true;
            Panel3.Visible = false;

            HighLevelTextBox.Text = highLevelDefault.ToString();
            LowLevelTextBox.Text = lowLevelDefault.ToString();

            var versionTitle = title + " 3.3.9 (1.1.0)";
            Title = versionTitle;
            FooterLabel.Text = versionTitle;
        }

        /// <summary>
        /// Values typed into the search boxes, in panel order. This is the same order
        /// getMatchingFields uses, so index i of both arrays describes one field.
        /// </summary>
        private string[] getMatchingValues()
        {
            return getBoxValues(DynamicSearchPanel);
        }

        private string[] getMatchingFields()
        {
            return getLabelNames(DynamicSearchPanel);
        }

        private string[] getInsertValues()
        {
            return getBoxValues(DynamicEditPanel);
        }

        /// <summary>
        /// Collects the Text of every TextBox directly in the panel, in control order. Labels and
        /// literals are skipped, and an empty panel gives an empty array.
        /// </summary>
        private string[] getBoxValues(Panel panel)
        {
            var list = new List<string>();
            for (int i = 0; i < panel.Controls.Count; i++)
            {
                var control = panel.Controls[i];
                if (control is TextBox)
                {
                    TextBox textBox = control as TextBox;
                    list.Add(textBox.Text);
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Collects label texts in control order, which gives one entry per search field because
        /// InitButton_Click adds a label before each box.
        /// </summary>
        private string[] getLabelNames(Panel panel)
        {
            var list = new List<string>();
            for (int i = 0; i < panel.Controls.Count; i++)
            {
                var control = panel.Controls[i];
                if (control is Label)
                {
                    Label label = control as Label;
                    // InitButton_Click pads these labels with "&nbsp" to line up the boxes.
                    // Stripping the padding recovers the field name that result columns are
                    // compared against in SearchButtonClick.
                    list.Add(label.Text.Trim().Replace("&nbsp", ""));
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Finds a search box by its full control ID among the direct children of
        /// DynamicSearchPanel, returning null when no TextBox has that ID.
        /// </summary>
        private TextBox findTextBoxById(string id)
        {
            Panel panel = DynamicSearchPanel;
            for (int i = 0; i < panel.Controls.Count; i++)
            {
                var control = panel.Controls[i];
                if (control is TextBox)
                {
                    if (control.ID.Equals(id)) return control as TextBox;
                }
            }
            return null;
        }

        /// <summary>
        /// Records the dynamic controls so the next postback can rebuild them; handlers call this
        /// at their end. The edit panel is saved only when useLog is true, matching Page_Load,
        /// which restores it only then.
        /// </summary>
        private void saveControlValues()
        {
            saveControlValues(DynamicSearchPanel, searchConstID);
            if (useLog)
            {
                saveControlValues(DynamicEditPanel, editConstID);
            }
        }

        /// <summary>
        /// Flattens the panel into triples of type tag, control ID and text. For example, a "Name"
        /// field saves label, its label ID and the padded name, followed by box, the box ID and the
        /// typed value. The literal line breaks are not recorded.
        /// </summary>
        private void saveControlValues(Panel panel, string constID)
        {
            var list = new List<string>();

            for (int i = 0; i < panel.Controls.Count; i++)
            {
                var control = panel.Controls[i];
                if (control is TextBox)
                {
                    TextBox textBox = control as TextBox;
                    list.Add(box);
                    list.Add(textBox.ID);
                    list.Add(textBox.Text);
                }
                if (control is Label)
                {
                    Label label = control as Label;
                    // Qualified because the local Label variable named label hides the constant of
                    // the same name here.
                    list.Add(WebApplicationUsingWebService._Default.label);
                    list.Add(label.ID);
                    list.Add(label.Text);
                }
            }

            // Replaces any earlier list under this key, so what is stored is the panel as it
            // stands at this call.
            ViewState[constID] = list;
            SaveViewState();
        }

        /// <summary>
        /// Rebuilds the panel from the triples saved under constID, restoring each control's ID and
        /// text. When nothing was saved the panel is left empty, and line-break literals do not
        /// come back.
        /// </summary>
        private void restoreControls(string constID, Panel panel)
        {
            panel.Controls.Clear();
            List<string> previousValues = ViewState[constID] as List<string>;

            if (previousValues != null)
            {
                int index = 0;

                // Reads whole triples only, so a count that isn't a multiple of three drops the
                // trailing entries; for example, 7 entries give 2 controls.
                for (int i = 0; i < previousValues.Count / 3; i++)
                {
                    string controlType = previousValues[index++];
                    string controlID = previousValues[index++];
                    string controlText = previousValues[index++];

                    // Skips an ID already present in the panel, so a repeated triple adds only one
                    // control.
                    if (panel.FindControl(controlID) == null)
                    {
                        if (controlType == box)
                        {
                            TextBox textBox = new TextBox();
                            textBox.ID = controlID;
                            textBox.Text = controlText;
                            panel.Controls.Add(textBox);
                        }
                        else if (controlType == label)
                        {
                            Label dynamicLabel = new Label();
                            dynamicLabel.ID = controlID;
                            dynamicLabel.Text = controlText;
                            panel.Controls.Add(dynamicLabel);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebinds the grid to the table kept in Session. With nothing stored, the grid is left as
        /// it was.
        /// </summary>
        private void bindSearchResults()
        {
            if (Session[taskTable] != null)
            {
                ResultsGridView.Columns.Clear();
                ResultsGridView.DataSource = null;
                ResultsGridView.DataSource = Session[taskTable];
                ResultsGridView.DataBind();
            }
        }

        /// <summary>
        /// "..." is the idle text for both labels. Handlers call this first so earlier messages
        /// don't carry over.
        /// </summary>
        private void resetLabels()
        {
            ErrorLabel.Text = "...";
            TimeLabel.Text = "...";
        }

        /// <summary>
        /// Returns the index of the first column whose name doesn't end in "score", ignoring case,
        /// which is where the record's own data starts. For example, columns "Score", "GroupScore",
        /// "Name", "City" give 2. With no table it returns 0; if every name ends in "score" it
        /// returns the last index.
        /// </summary>
        private int getFirstDataCol()
        {
            int result = 0;
            DataTable table = Session[taskTable] as DataTable;

            if (table != null)
            {
                for (int i = 0; i < table.Columns.Count; i++)
                {
                    string colName = table.Columns[i].ColumnName;
                    result = i;
                    if (colName.ToLower().EndsWith("score")) continue;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Whole seconds plus the millisecond part, with TotalSeconds truncated by the cast. For
        /// example, 65.3 s gives "65 sec 300 ms".
        /// </summary>
        private string PerfectFormatTime(TimeSpan timeSpan)
        {
            return String.Format("{0} sec {1} ms", (int)timeSpan.TotalSeconds, timeSpan.Milliseconds);
        }

        /// <summary>
        /// The selected project's value, or empty when none is selected. Every service call sends
        /// it along with a hash computed from it.
        /// </summary>
        private string tableName
        {
            get
            {
                return projectsRadioButtonList.SelectedValue;
            }
        }

        /// <summary>
        /// Order matters here. Dynamic controls are rebuilt from ViewState first, so the panels
        /// hold the boxes the handlers later read; then the Session results are rebound.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            restoreControls(searchConstID, DynamicSearchPanel);
            if (useLog)
            {
                restoreControls(editConstID, DynamicEditPanel);
            }
            else
            {
                // Without the edit panel there is nothing to read for insert, update or delete, so
                // those buttons are hidden.
                insertButton.Visible = false;
                updateButton.Visible = false;
                deleteButton.Visible = false;
            }

            bindSearchResults();
            // With a project selected, each postback starts it again through InitButton_Click,
            // which rebuilds the search panel from the service's field list.
            if (!String.IsNullOrEmpty(tableName)) InitButton_Click(null, null);
        }

        /// <summary>
        /// Runs a search and renders the matches into Table1, showing in red the characters that
        /// carry the similarity. ResultsGridView and Session are not changed here.
        /// </summary>
        protected void SearchButtonClick(object sender, EventArgs e)
        {
            Stopwatch totalStopwatch = new Stopwatch();
            Stopwatch tableStopwatch = new Stopwatch();
            string[] forStrings = new string[0];

            totalStopwatch.Start();

            resetLabels();

            using (SampleServiceClient client = new SampleServiceClient())
            {
                int records;
                // A non-numeric entry leaves records at 0, so it is rejected like a negative
                // count. The return also skips saveControlValues and the timing label.
                Int32.TryParse(RecordsTextBox.Text, out records);
                if (records <= 0)
                {
                    ErrorLabel.Text = "Invalid records count";
                    return;
                }
                else
                {
                    // forStrings receives the search values so the time label can list them.
                    var table = GetMatches(client, records, out forStrings);
                    totalStopwatch.Stop();



                    // A reply of one element or none gives an empty table, and then nothing is
                    // rendered.
                    if (table.Rows.Count > 0)
                    {
                        tableStopwatch.Start();
                        string[] searchValues = getMatchingValues();
                        string[] searchFields = getMatchingFields();

                        int n = table.Rows.Count;
                        int columns = table.Columns.Count;

                        // Header row built from the column names, which are HTML-encoded because
                        // they come from the service.
                        TableRow tableRow1 = new TableRow();
                        tableRow1.BackColor = System.Drawing.ColorTranslator.FromHtml("#1C6EA4");
                        tableRow1.ForeColor = System.Drawing.Color.White;
                        Table1.Rows.Add(tableRow1);

                        for (int i = 0; i < columns; i++)
                        {
                            TableCell cell = new TableCell();
                            cell.BorderColor = System.Drawing.Color.White;
                            cell.BorderWidth = Unit.Pixel(1);

                            cell.Text = HttpUtility.HtmlEncode(table.Columns[i].ColumnName);
                            tableRow1.Cells.Add(cell);
                        }

                        for (int i = 0; i < n; i++)
                        {
                            TableRow tableRow = new TableRow();
                            tableRow.BorderColor = System.Drawing.Color.Black;
                            tableRow.BorderWidth = Unit.Pixel(1);
                            tableRow.BorderStyle = BorderStyle.Solid;
                            Table1.Rows.Add(tableRow);

                            for (int j = 0; j < columns; j++)
                            {
                                TableCell cell = new TableCell();
                                cell.BorderColor = System.Drawing.Color.Black;
                                cell.BorderWidth = Unit.Pixel(1);

                                string sample = table.Rows[i][j].ToString();

                                // searchFields and searchValues are read from the same panel in
                                // control order. The position of a field name in searchFields is
                                // therefore also the position of its search value in searchValues.
                                // Columns are matched by exact name.
                                if (searchFields.Contains(table.Columns[j].ColumnName))
                                {
                                    int x = Array.IndexOf(searchFields, table.Columns[j].ColumnName);
                                    string pattern = searchValues[x];

                                    // Returns one flag per character of sample, since ToLower
                                    // keeps the string length. Each character is encoded on its
                                    // own so the span markup stays valid.
                                    int[] paintColors = ColorizingAlgorithmWithJaro(pattern, sample);

                                    string result = "";
                                    for (int c = 0; c < paintColors.Length; c++)
                                    {
                                        if (paintColors[c] == 1)
                                            result += "<span style=\"color:red;\">" + HttpUtility.HtmlEncode(sample[c].ToString()) + "</span>";
                                        else
                                            result += "<span>" + HttpUtility.HtmlEncode(sample[c].ToString()) + "</span>";
                                    }
                                    sample = result;

                                }
                                else
                                {
                                    // Columns that are not search fields are encoded whole,
                                    // without highlighting.
                                    sample = HttpUtility.HtmlEncode(sample);
                                }

                                cell.Text = sample;
                                tableRow.Cells.Add(cell);

                            }
                        }

                        tableStopwatch.Stop();
                    }
                }

            }


            // This watch was already stopped after GetMatches, and stopping it again keeps its
            // time. The label therefore reports the service call, not the table build.
            totalStopwatch.Stop();

            saveControlValues();

            // For example, values "John" and "Smith" give "Response time (John, Smith): 0 sec 412
            // ms".
            string valueString = "Response time (";
            for (int i = 0; i < forStrings.Length; i++)
            {
                valueString += forStrings[i];
                if (i != forStrings.Length - 1)
                {
                    valueString += ", ";
                }
            }
            valueString += "): ";

            TimeLabel.Text = valueString + PerfectFormatTime(totalStopwatch.Elapsed);

        }


        /// <summary>
        /// Flags a sample character with 1 when deleting it lowers the Jaro-Winkler similarity to
        /// the pattern, and with 0 otherwise; case is ignored. For example, with pattern "jon" and
        /// sample "john", dropping 'h' leaves "jon", which equals the pattern, so the similarity
        /// doesn't drop and 'h' gets 0.
        /// </summary>
        private int[] ColorizingAlgorithmWithJaro(string pattern_, string sample_)
        {
            string pattern = pattern_.ToLower();
            string sample = sample_.ToLower();

            int[] intArray = new int[sample.Length];

            AbstractStringMetric jr = new SimMetrics.Net.Metric.JaroWinkler();

            double originalSimilarityRate = jr.GetSimilarity(pattern, sample);

            // Makes one similarity call per character on top of the first one, so the work grows
            // with the sample's length.
            for (int i = 0; i < sample.Length; i++)
            {
                string modifiedSample = sample.Remove(i, 1);
                double modifiedSimilarityRate = jr.GetSimilarity(pattern, modifiedSample);

                if (originalSimilarityRate > modifiedSimilarityRate)
                    intArray[i] = 1;
                else
                    intArray[i] = 0;
            }

            return intArray;
        }

        /// <summary>
        /// Scores each character found in the pattern: 2 when it occurs equally often in both
        /// strings, 1 otherwise, plus 1 when its pair with a neighbour also occurs in the pattern.
        /// Only scores above 2 are flagged. For example, pattern "anna" and sample "ann": 'a'
        /// counts 2 against 1 and "an" occurs, so it scores 2 and gives 0; each 'n' counts 2
        /// against 2 and "nn" occurs, so it scores 3, giving [0, 1, 1].
        /// </summary>
        private int[] ColorizingAlgorithm(string pattern_, string sample_)
        {
            string pattern = pattern_.ToLower();
            string sample = sample_.ToLower();
            int[] intArray = new int[sample.Length];

            for (int i = 0; i < sample.Length; i++)
            {
                char nowChar = sample[i];

                if (pattern.Contains(nowChar))
                {
                    int first = pattern.Where(c => (c == nowChar)).Count();
                    int second = sample.Where(c => (c == nowChar)).Count();

                    if (first == second)
                    {
                        intArray[i] = 2;
                    }
                    else
                    {
                        intArray[i] = 1;
                    }

                    // The first character has no left neighbour and the last has no right one, so
                    // only the existing side is checked.
                    if (i == 0)
                    {
                        if (CheckAfter(pattern, sample, i))
                            intArray[i] += 1;
                    }
                    else if (i == sample.Length - 1)
                    {
                        if (CheckBefore(pattern, sample, i))
                            intArray[i] += 1;
                    }
                    else
                    {
                        if (CheckAfter(pattern, sample, i) || CheckBefore(pattern, sample, i))
                            intArray[i] += 1;
                    }
                }
                else
                {
                    intArray[i] = 0;
                }
            }

            var result = intArray.Select(w => w > 2 ? 1 : 0).ToArray();

            return result;
        }

        /// <summary>
        /// Requires i &gt;= 1. Tests whether the pair ending at i occurs in the pattern.
        /// </summary>
        private bool CheckBefore(string pattern, string sample, int i)
        {
            char before = sample[i - 1];
            char now = sample[i];

            return FindToChar(pattern, sample, before, now);
        }

        /// <summary>
        /// A one-character sample has no pair, so this returns false before reading sample[i + 1];
        /// for longer samples, callers pass i below the last index.
        /// </summary>
        private bool CheckAfter(string pattern, string sample, int i)
        {
            if (sample.Length == 1)
                return false;
            else
            {
                char now = sample[i];
                char after = sample[i + 1];

                return FindToChar(pattern, sample, now, after);
            }
        }

        /// <summary>
        /// True when first directly followed by second appears anywhere in the pattern. A pattern
        /// shorter than two characters never matches.
        /// </summary>
        private bool FindToChar(string pattern, string sample, char first, char second)
        {
            for (int i = 0; i < pattern.Length - 1; i++)
            {
                if (pattern[i] == first)
                    if (pattern[i + 1] == second)
                    {
                        return true;
                    }
            }
            return false;
        }

        /// <summary>
        /// Sends the search values to the service and parses the reply, returning an empty table
        /// when the reply has one element or none. If a result arrives while the edit panel is
        /// empty, it also adds a label and a box per column for editing.
        /// </summary>
        private DataTable GetMatches(SampleServiceClient client, int records, out string[] forStrings)
        {
            string[] values = getMatchingValues();
            forStrings = getMatchingValues();
            var hash = SampleServiceNamespace.PortableHash.GetHash(tableName);
            string[] result = client.GetMatches(hash, tableName, values, records);
            DataTable table = new DataTable();

            if (result.Length > 1)
            {
                table = FromStringArrayToDataTable(result);

                // Builds the edit controls only once; a project change clears the panel, so the
                // new project's columns replace the old ones.
                if (DynamicEditPanel.Controls.Count == 0)
                {
                    // Skips leading columns ending in "score", as getFirstDataCol does, so box j
                    // lines up with data column first + j in GridView1_SelectedIndexChanged. Score
                    // columns after the first data column still get boxes.
                    bool first = false;
                    for (int i = 0; i < table.Columns.Count; i++)
                    {
                        string colName = table.Columns[i].ColumnName;
                        if (!first)
                        {
                            if (colName.ToLower().EndsWith("score")) continue;
                            first = true;
                        }

                        Label label = new Label();
                        label.ID = colName + editConstID + "_label";
                        label.Text = colName;
                        DynamicEditPanel.Controls.Add(label);

                        TextBox textBox = new TextBox();
                        textBox.ID = colName + editConstID;
                        DynamicEditPanel.Controls.Add(textBox);
                    }
                }
            }

            return table;
        }

        /// <summary>
        /// Reply layout: a column count, then that many names, then values row by row. For example,
        /// ["2","Id","Name","1","Ann","2","Bob"] gives 2 string columns and 2 rows. A non-numeric
        /// count, or an array of one element, gives an empty table.
        /// </summary>
        private DataTable FromStringArrayToDataTable(string[] strings)
        {
            DataTable table = new DataTable();

            int index = 0;
            if (strings.Length > 1)
            {
                int numberOfCols = 0;
                if (int.TryParse(strings[index++], out numberOfCols))
                {
                    for (int i = 0; i < numberOfCols; i++)
                    {
                        table.Columns.Add(new DataColumn(strings[index++], typeof(string), "", MappingType.Element));
                    }

                    // Derived from the array length: subtract the count entry, divide by the
                    // width, then drop the header row. With the example above, (7 - 1) / 2 - 1 =
                    // 2.
                    int numberOfRows = (strings.Length - 1) / table.Columns.Count - 1;
                    for (int i = 0; i < numberOfRows; i++)
                    {
                        DataRow dr = table.NewRow();
                        for (int j = 0; j < numberOfCols; j++)
                        {
                            dr[j] = strings[index++];
                        }
                        table.Rows.Add(dr);
                    }
                }
            }

            return table;
        }

        /// <summary>
        /// Starts the selected project on the service. On success it rebuilds the search panel with
        /// a padded label, a box and a line break per matching field, then sends the threshold
        /// boxes to the service. Page_Load also calls it on every postback that has a project
        /// selected.
        /// </summary>
        protected void InitButton_Click(object sender, EventArgs e)
        {
            resetLabels();
            using (SampleServiceClient client = new SampleServiceClient())
            {
                // Starting a project can take long, so this call gets a ten-minute timeout.
                client.InnerChannel.OperationTimeout = TimeSpan.FromMinutes(10);
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();

                var hash = SampleServiceNamespace.PortableHash.GetHash(tableName);

                if (client.Init(hash, tableName, useLog, false))
                {
                    string[] fields = client.GetMatchingFields(hash, tableName);

                    DynamicSearchPanel.Controls.Clear();

                    // Pads every label to the longest field name plus three. Example: "Name" and
                    // "Address" give iOffset 10, so "Name" gets six "&nbsp" and "Address" three.
                    // Max throws on an empty field list.
                    int iOffset = fields.Select(name => name.Length).Max() + 3;

                    for (int i = 0; i < fields.Length; i++)
                    {
                        string name = fields[i];

                        Label label = new Label();
                        label.ID = name + searchConstID + "_label";
                        string offset = "";
                        for (int j = 0; j < iOffset - name.Length; j++)
                        {
                            offset += "&nbsp";
                        }
                        label.Text = name + offset;

                        DynamicSearchPanel.Controls.Add(label);

                        TextBox textBox = new TextBox();
                        string controlID = name + searchConstID;
                        textBox.ID = controlID;
                        // Each key press runs the page script with this box's ID.
                        textBox.Attributes.Add("onkeyup", "txtOnKeyPress('" + controlID + "');");
                        DynamicSearchPanel.Controls.Add(textBox);
                        DynamicSearchPanel.Controls.Add(new LiteralControl("<br/> <br/>"));
                    }

                    ErrorLabel.Text = tableName + " started...";

                    // Thresholds are sent only when both boxes parse; the service's answer and
                    // error text are not shown here.
                    int highLevel, lowLevel;
                    if (Int32.TryParse(HighLevelTextBox.Text, out highLevel))
                        if (Int32.TryParse(LowLevelTextBox.Text, out lowLevel))
                        {
                            if (client.ChangeThresholds(hash, tableName, highLevel, lowLevel, out string error))
                            {
                            }
                        }
                }
                else
                {
                    ErrorLabel.Text = tableName + " didn't start";
                }

                saveControlValues();

                // Read while the watch is still running, so it covers Init, the field fetch and
                // the threshold change.
                TimeLabel.Text = "Response time: " + PerfectFormatTime(stopwatch.Elapsed);
            }
        }

        /// <summary>
        /// Asks the service whether the selected project is running and reports the answer.
        /// </summary>
        protected void testProjectButton_Click(object sender, EventArgs e)
        {
            resetLabels();
            using (SampleServiceClient client = new SampleServiceClient())
            {
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();

                var hash = SampleServiceNamespace.PortableHash.GetHash(tableName);
                if (client.IsRunning(hash, tableName))
                {
                    ErrorLabel.Text = tableName + " project is loaded and running";
                }
                else
                {
                    ErrorLabel.Text = tableName + " project is not active";
                }

                saveControlValues();

                TimeLabel.Text = "Response time: " + PerfectFormatTime(stopwatch.Elapsed);
            }
        }

        protected void unloadButton_Click(object sender, EventArgs e)
        {
            resetLabels();
            using (SampleServiceClient client = new SampleServiceClient())
            {
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();

                var hash = SampleServiceNamespace.PortableHash.GetHash(tableName);
                if (!client.IsRunning(hash, tableName))
                {
                    ErrorLabel.Text = tableName + " project is not active. It cannot be unloaded.";
                }
                else
                {
                    if (client.Unload(hash, tableName))
                    {
                        ErrorLabel.Text = tableName + " project is not active";
                    }
                }

                // Clearing the selection keeps Page_Load from starting the project again on the
                // next postback.
                projectsRadioButtonList.SelectedIndex = -1;
                saveControlValues();
            }
        }

        /// <summary>
        /// Sends both thresholds, but only for a running project. A non-numeric box gets its own
        /// message and nothing is sent. If the service refuses the pair, its error text is shown as
        /// is.
        /// </summary>
        protected void SetThresholdsButton_Click(object sender, EventArgs e)
        {
            using (SampleServiceClient client = new SampleServiceClient())
            {
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();

                var hash = SampleServiceNamespace.PortableHash.GetHash(tableName);
                if (!client.IsRunning(hash, tableName))
                {
                    ErrorLabel.Text = tableName + " project is not active. It cannot be edited.";
                }
                else
                {
                    string level_error;
                    string strHigh = HighLevelTextBox.Text;
                    string strLow = LowLevelTextBox.Text;
                    int highLevel, lowLevel;
                    if (Int32.TryParse(strHigh, out highLevel))
                    {
                        if (Int32.TryParse(strLow, out lowLevel))
                        {
                            if (client.ChangeThresholds(hash, tableName, highLevel, lowLevel, out level_error))
                            {
                                ErrorLabel.Text = "Thresholds are changed";
                            }
                            else
                            {
                                ErrorLabel.Text = level_error;
                            }
                        }
                        else
                        {
                            ErrorLabel.Text = " Manual match level must be a number";
                        }
                    }
                    else
                    {
                        ErrorLabel.Text = "Auto match level must be a number";
                    }
                }

                saveControlValues();

                TimeLabel.Text = "Response time: " + PerfectFormatTime(stopwatch.Elapsed);
            }

        }

        /// <summary>
        /// Searches first and decides from the scores. A row above the auto-match level forbids the
        /// insert and shows the matches; lower-scored rows open a confirmation dialog; no rows
        /// means the record is inserted at once.
        /// </summary>
        protected void insertButton_Click(object sender, EventArgs e)
        {
            Stopwatch totalStopwatch = new Stopwatch();
            totalStopwatch.Start();

            resetLabels();

            using (SampleServiceClient client = new SampleServiceClient())
            {
                int records;
                Int32.TryParse(RecordsTextBox.Text, out records);
                if (records <= 0)
                {
                    ErrorLabel.Text = "Invalid records count";
                    return;
                }
                else
                {
                    var table = GetMatches(client, records, out string[] forStrings);

                    CalculateDuplicates(table, out int duplicates, out int strongDuplicates);
                    if (strongDuplicates > 0)
                    {
                        ErrorLabel.Text = "This record is not unique. Inserting was forbidden";
                        Session[taskTable] = table;
                        bindSearchResults();
                    }
                    else if (duplicates > 0)
                    {
                        DuplicateGridView.Columns.Clear();
                        DuplicateGridView.DataSource = null;
                        DuplicateGridView.DataSource = table;
                        DuplicateGridView.DataBind();
                        MessageAboutDuplicatesLabel.Text = String.Format("Number of possible duplicates: {0}. Do you want write this record in any case?", duplicates);
                        // Hiding the submit area while the dialog shows leaves StrongWriteButton
                        // or CancelWriteButton as the next step; both restore it.
                        SubmitButton.Visible = false;
                        UpdatePanel1.Visible = false;
                        PanelDialog.Visible = true;
                    }
                    else
                    {
                        InsertRecord(client);
                    }
                }

            }

            saveControlValues();

            TimeLabel.Text = "Response time: " + PerfectFormatTime(totalStopwatch.Elapsed);
        }

        /// <summary>
        /// Counts rows by the "Score" column, matched by exact name. Rows above the auto-match
        /// level are strong duplicates and every other row is a possible duplicate. Without that
        /// column, or with a non-numeric threshold box, both counts stay 0. For example, with level
        /// 90 and scores "95", "85", "40": one strong and two possible.
        /// </summary>
        private void CalculateDuplicates(DataTable table, out int duplicates, out int strongDuplicates)
        {
            duplicates = 0;
            strongDuplicates = 0;

            int scoreID = -1;
            for (int i = 0; i < table.Columns.Count; i++)
            {
                if (table.Columns[i].ColumnName.Equals("Score"))
                {
                    scoreID = i;
                    break;
                }
            }

            if (scoreID == -1) return;

            if (Double.TryParse(HighLevelTextBox.Text, out double highLevel))
            {
                if (Double.TryParse(LowLevelTextBox.Text, out double lowLevel))
                {
                    for (int i = 0; i < table.Rows.Count; i++)
                    {
                        object value = table.Rows[i]["Score"];
                        try
                        {

                            double currValue = 0;
                            if (value is string)
                            {
                                // An unparsable score becomes 0 and counts as a possible
                                // duplicate. Parsing uses the server's current culture.
                                Double.TryParse(value as string, out currValue);
                            }
                            else
                            {
                                // A non-string value that isn't a boxed double throws here, and
                                // the catch leaves that row uncounted.
                                currValue = (double)value;
                            }

                            if (currValue > highLevel)
                            {
                                strongDuplicates++;
                            }
                            else
                            {
                                duplicates++;
                            }
                        }
                        catch
                        {

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Confirm path from the duplicate dialog. It inserts without another duplicate check, then
        /// restores the normal form.
        /// </summary>
        protected void StrongWriteButton_Click(object sender, EventArgs e)
        {
            resetLabels();

            using (SampleServiceClient client = new SampleServiceClient())
            {
                Stopwatch totalStopwatch = new Stopwatch();
                totalStopwatch.Start();

                InsertRecord(client);

                saveControlValues();
                TimeLabel.Text = "Response time: " + PerfectFormatTime(totalStopwatch.Elapsed);
            }

            SubmitButton.Visible = true;
            UpdatePanel1.Visible = true;
            PanelDialog.Visible = false;
        }

        protected void CancelWriteButtonClick(object sender, EventArgs e)
        {
            resetLabels();
            ErrorLabel.Text = "Inserting was aborted by user";
            SubmitButton.Visible = true;
            UpdatePanel1.Visible = true;
            PanelDialog.Visible = false;
        }

        /// <summary>
        /// Sends the service's field list together with the search box values, both in the field
        /// order used when InitButton_Click built the panel. On success the returned array goes
        /// through the same parser into Session, so the grid shows the stored record.
        /// </summary>
        private void InsertRecord(SampleServiceClient client)
        {
            var hash = SampleServiceNamespace.PortableHash.GetHash(tableName);
            if (!client.IsRunning(hash, tableName))
            {
                ErrorLabel.Text = tableName + " project is not active. It cannot be edited.";
            }
            else
            {
                if (client.InsertRecord(hash, tableName, client.GetMatchingFields(hash, tableName), getMatchingValues(), out string[] result, out string error))
                {
                    DataTable table = FromStringArrayToDataTable(result);
                    ErrorLabel.Text = "Record is inserted succesfully: ";
                    Session[taskTable] = table;
                    bindSearchResults();
                }
                else
                {
                    ErrorLabel.Text = "Error happened while inserting: " + error;
                }
            }
        }

        /// <summary>
        /// Copies the selected grid row into the edit boxes, starting at the first non-score
        /// column. The grid is rebound first so the Session table and the row index describe the
        /// same data.
        /// </summary>
        protected void GridView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            ErrorLabel.Text = ResultsGridView.SelectedIndex.ToString();
            bindSearchResults();

            DataTable table = Session[taskTable] as DataTable;
            DataRow dr = table.Rows[ResultsGridView.SelectedIndex];

            int first = getFirstDataCol();

            // Labels and boxes alternate in DynamicEditPanel, so the box for the j-th data column
            // sits at index j * 2 + 1. Only the boxes the panel holds are filled: with useLog false
            // it is not restored on a postback and stays empty.
            int j = 0;
            for (int i = first; i < table.Columns.Count && j * 2 + 1 < DynamicEditPanel.Controls.Count; i++)
            {
                (DynamicEditPanel.Controls[j++ * 2 + 1] as TextBox).Text = dr[i].ToString();
            }
        }

        protected void GridView1_RowEditing(object sender, GridViewEditEventArgs e)
        {
        }

        /// <summary>
        /// Sends all edit box values, with the first one as the record key; that box holds the
        /// first non-score column.
        /// </summary>
        protected void updateButton_Click(object sender, EventArgs e)
        {
            resetLabels();

            using (SampleServiceClient client = new SampleServiceClient())
            {
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();

                var hash = SampleServiceNamespace.PortableHash.GetHash(tableName);
                if (!client.IsRunning(hash, tableName))
                {
                    ErrorLabel.Text = tableName + " project is not active. It cannot be edited.";
                }
                else
                {

                    string error;

                    string[] values = getInsertValues();
                    string id = values[0];

                    if (client.UpdateRecord(hash, tableName, values, id, out error))
                    {
                        ErrorLabel.Text = "record from " + tableName + " updated";
                    }
                    else
                    {
                        ErrorLabel.Text = error;
                    }
                }

                saveControlValues();
                TimeLabel.Text = "Response time: " + PerfectFormatTime(stopwatch.Elapsed);
            }
        }

        /// <summary>
        /// Only the first edit box, the key, is sent to the service.
        /// </summary>
        protected void deleteButton_Click(object sender, EventArgs e)
        {
            resetLabels();

            using (SampleServiceClient client = new SampleServiceClient())
            {
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();

                var hash = SampleServiceNamespace.PortableHash.GetHash(tableName);
                if (!client.IsRunning(hash, tableName))
                {
                    ErrorLabel.Text = tableName + " project is not active. It cannot be edited.";
                }
                else
                {
                    string error;

                    string[] values = getInsertValues();
                    string id = values[0];
                    if (client.DeleteRecord(hash, tableName, id, out error))
                    {
                        ErrorLabel.Text = "record from " + tableName + " deleted";
                    }
                    else
                    {
                        ErrorLabel.Text = error;
                    }
                }

                saveControlValues();

                TimeLabel.Text = "Response time: " + PerfectFormatTime(stopwatch.Elapsed);
            }
        }

        /// <summary>
        /// Empties the edit panel so the next result's columns rebuild it for the newly chosen
        /// project.
        /// </summary>
        protected void projectsRadioButtonList_SelectedIndexChanged(object sender, EventArgs e)
        {
            DynamicEditPanel.Controls.Clear();
            saveControlValues();
        }

        /// <summary>
        /// Adds the uploaded file's name without its extension as a project entry. The file's
        /// content is not read or stored here.
        /// </summary>
        protected void addProjectButton_Click(object sender, EventArgs e)
        {
            if (FileUploader.HasFile)
            {
                string fileName = FileUploader.FileName;

                string proj = Path.GetFileNameWithoutExtension(fileName);
                projectsRadioButtonList.Items.Add(proj);
            }
        }


        /// <summary>
        /// Gates the edit panel. When false, the panel is neither saved nor restored, and the
        /// insert, update and delete buttons are hidden.
        /// </summary>
        bool useLog = false;
        /// <summary>
        /// Shows Panel1 and hides Panel3. The two toggle handlers swap which button is visible, so
        /// only the other view can be chosen.
        /// </summary>
        protected void showLiveSearch_Click(object sender, EventArgs e)
        { 
            Panel1.Visible = true;
            Panel3.Visible = false;

            ButtonLiveSearch.Visible = false;
            ButtonRealTimeInsert.Visible = true;
        }

        protected void showRealTimeInsert_Click(object sender, EventArgs e)
        {
            Panel1.Visible = false;
            Panel3.Visible = true;

            ButtonLiveSearch.Visible = true;
            ButtonRealTimeInsert.Visible = false;
        }
    }
}
