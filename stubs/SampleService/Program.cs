// Stand-in for the matching service, which can't be had here. It serves the contract of
// src/ServiceReference1/Reference.cs over basicHttpBinding at the address that src/Web.config
// names. A project NAME is the file NAME.csv in this folder: a header of column names, then
// one record a line; the first column is the record's id, the others are the matching fields.
// Records live in memory while their project runs; the file is not written.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Xml.Linq;
using SampleServiceNamespace;
using WebApplicationUsingWebService.ServiceReference1;

namespace SampleService
{
    class Project
    {
        public string[] Columns;
        public List<string[]> Records;
        public int HighLevel = 90;
        public int LowLevel = 80;
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    class SampleService : ISampleService
    {
        private readonly Dictionary<string, Project> running = new Dictionary<string, Project>();

        static void Main()
        {
            string address = XDocument.Load(Path.Combine("..", "..", "src", "Web.config"))
                .Descendants("endpoint").First().Attribute("address").Value;
            var host = new ServiceHost(new SampleService(), new Uri(address));
            host.AddServiceEndpoint(typeof(ISampleService), new BasicHttpBinding(), "");
            host.Open();
            Console.WriteLine("Matching service stand-in at " + address);
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }

        // A call whose hash is not that of its project's name finds no project.
        private Project Find(int hash, string projectName)
        {
            Project project;
            if (hash != PortableHash.GetHash(projectName) || !running.TryGetValue(projectName, out project)) return null;
            return project;
        }

        private Project Find(int hash, string projectName, out string error)
        {
            Project project = Find(hash, projectName);
            error = project == null ? projectName + " project is not active" : null;
            return project;
        }

        // The index of the record with this id in a running project, else -1 with an error.
        private int FindRecord(int hash, string projectName, string id, out Project project, out string error)
        {
            project = Find(hash, projectName, out error);
            int index = project == null ? -1 : project.Records.FindIndex(record => record[0] == id);
            if (project != null && index < 0) error = "No record with id " + id;
            return index;
        }

        private static string[] Flat(string[] columns, IEnumerable<string[]> rows)
        {
            return new[] { columns.Length.ToString() }.Concat(columns).Concat(rows.SelectMany(row => row)).ToArray();
        }

        public bool Init(int hash, string projectName, bool useLog, bool reload)
        {
            string file = projectName + ".csv";
            if (hash != PortableHash.GetHash(projectName) || !File.Exists(file)) return false;
            if (reload || !running.ContainsKey(projectName))
            {
                string[][] lines = File.ReadAllLines(file).Where(line => line.Trim() != "").Select(line => line.Split(',')).ToArray();
                running[projectName] = new Project { Columns = lines[0], Records = lines.Skip(1).ToList() };
            }
            return true;
        }

        public bool IsRunning(int hash, string projectName)
        {
            return Find(hash, projectName) != null;
        }

        public bool Unload(int hash, string projectName)
        {
            return Find(hash, projectName) != null && running.Remove(projectName);
        }

        public string[] GetMatchingFields(int hash, string projectName)
        {
            Project project = Find(hash, projectName);
            return project == null ? new string[0] : project.Columns.Skip(1).ToArray();
        }

        // Each record scores the average Jaro-Winkler similarity, ignoring case, of each non-empty
        // search value to the same field, as a whole number from 0 to 100.
        public string[] GetMatches(int hash, string projectName, string[] values, int records)
        {
            Project project = Find(hash, projectName);
            if (project == null) return new string[0];
            var metric = new SimMetrics.Net.Metric.JaroWinkler();
            var scored = project.Records.Select(record =>
            {
                double[] similarities = values.Select((value, i) => new { value, i })
                    .Where(v => v.value != "" && v.i + 1 < record.Length)
                    .Select(v => metric.GetSimilarity(v.value.ToLower(), record[v.i + 1].ToLower())).ToArray();
                int score = similarities.Length == 0 ? 0 : (int)Math.Round(100 * similarities.Average());
                return new { score, record };
            });
            var rows = scored.Where(s => s.score >= project.LowLevel).OrderByDescending(s => s.score).Take(records)
                .Select(s => new[] { s.score.ToString() }.Concat(s.record).ToArray());
            return Flat(new[] { "Score" }.Concat(project.Columns).ToArray(), rows);
        }

        public bool ChangeThresholds(int hash, string projectName, int highLevel, int lowLevel, out string error)
        {
            Project project = Find(hash, projectName, out error);
            if (project == null) return false;
            if (lowLevel < 0 || lowLevel > highLevel || highLevel > 100)
            {
                error = "Thresholds must satisfy 0 <= manual match level <= auto match level <= 100";
                return false;
            }
            project.HighLevel = highLevel;
            project.LowLevel = lowLevel;
            return true;
        }

        public bool InsertRecord(int hash, string projectName, string[] fields, string[] values, out string[] result, out string error)
        {
            result = null;
            Project project = Find(hash, projectName, out error);
            if (project == null) return false;
            if (!fields.SequenceEqual(project.Columns.Skip(1)) || values.Length != fields.Length)
            {
                error = "The fields are not the fields of " + projectName;
                return false;
            }
            int id = project.Records.Select(record => int.TryParse(record[0], out int n) ? n : 0).DefaultIfEmpty(0).Max() + 1;
            string[] inserted = new[] { id.ToString() }.Concat(values).ToArray();
            project.Records.Add(inserted);
            result = Flat(project.Columns, new[] { inserted });
            return true;
        }

        public bool UpdateRecord(int hash, string projectName, string[] values, string id, out string error)
        {
            int index = FindRecord(hash, projectName, id, out Project project, out error);
            if (index < 0) return false;
            project.Records[index] = new[] { id }.Concat(values.Skip(1)).ToArray();
            return true;
        }

        public bool DeleteRecord(int hash, string projectName, string id, out string error)
        {
            int index = FindRecord(hash, projectName, id, out Project project, out error);
            if (index < 0) return false;
            project.Records.RemoveAt(index);
            return true;
        }
    }
}
