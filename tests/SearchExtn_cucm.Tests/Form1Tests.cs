/*
 * Drives Form1 end to end: each test writes SDL trace files, plain or gzipped, into its own temp
 * folder, opens the form and answers its dialogs with a timer. It then points the private folder
 * dialog at that folder by reflection, clicks buttons and pumps messages until the background
 * workers finish. Finally it checks the list view, search box, log box, the shared log file and
 * the output folder. The order each test needs is Open, then SelectLogs, then selecting a row and
 * clicking selectnum, then StartProcess1. The per-instance root folder, the answered list and the
 * timer are the state shared between helpers and Dispose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace SearchExtn_cucm.Tests
{
    /// <summary>
    /// Drives the real Form1 as Program.Main makes it. Every Form1 rewrites the same log file, so
    /// all the form tests stay in this one class, which xunit runs one test at a time.
    /// </summary>
    public class Form1Tests : IDisposable
    {
        /// <summary>
        /// The path is fixed, so every Form1 writes the same file; tests read it back to check what
        /// the form logged.
        /// </summary>
        const string LogFile = "c:\\temp\\SearchExtn_cucm.log";
        /// <summary>
        /// A fresh GUID in "N" form (32 hex digits, no dashes) gives each test instance its own
        /// root, so files from one test never reach another.
        /// </summary>
        readonly string root = Path.Combine(Path.GetTempPath(), "SearchExtn_cucm.Tests-" + Guid.NewGuid().ToString("N"));
        readonly List<string> answered = new List<string>();
        /// <summary>
        /// Set only by Open; Dispose disposes it without a null check, so each test here opens a
        /// form.
        /// </summary>
        System.Windows.Forms.Timer answerer;

        /// <summary>
        /// The form's output lands beside this folder as "X-output-*" under root, which is why the
        /// Start test searches root for it.
        /// </summary>
        string Logs { get { return Path.Combine(root, "X"); } }

        public void Dispose()
        {
            answerer.Dispose();
            if (Directory.Exists(root))
            {
                // The recursive delete removes both the input folder "X" and any output folders
                // the form created.
                Directory.Delete(root, true);
            }
        }

        /// <summary>
        /// Makes Form1 and shows it; a timer answers OK, as a user would, to every other open
        /// form: the legal notice, the folder dialog and the About box. Each answer is kept as
        /// "caption|text" (Mono's message box holds its text in msgbox_text).
        /// </summary>
        Form1 Open()
        {
            // A WinForms timer ticks on the UI thread only while messages are pumped, such as
            // inside a modal dialog's own loop or during Application.DoEvents in Wait.
            answerer = new System.Windows.Forms.Timer { Interval = 50 };
            answerer.Tick += (s, e) =>
            {
                // ToList takes a snapshot because closing a dialog changes Application.OpenForms;
                // Form1 is skipped so the main window stays open.
                foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => !(f is Form1)).ToList())
                {
                    // GetField returns null when the dialog type has no such private field, and
                    // the text part of the answer is then empty.
                    FieldInfo text = dialog.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    answered.Add(dialog.Text + "|" + (text == null ? "" : text.GetValue(dialog)));
                    // Setting DialogResult on a modal form closes it and hands OK back to whatever
                    // called ShowDialog.
                    dialog.DialogResult = DialogResult.OK;
                }
            };
            answerer.Start();
            // The timer starts before the form is built, because the Start test expects the legal
            // notice to be answered already when Open returns.
            Form1 form = new Form1();
            form.Show();
            return form;
        }

        static T Get<T>(Form1 form, string name) where T : Control
        {
            // Controls[name] searches only the form's direct children; a missing name gives null,
            // which the cast passes through.
            return (T)form.Controls[name];
        }

        static void Wait(BackgroundWorker worker)
        {
            Stopwatch waited = Stopwatch.StartNew();
            // Pumping messages lets RunWorkerCompleted and the timer run on this thread; after 30
            // seconds the loop gives up and the assert below fails.
            while (worker.IsBusy && waited.Elapsed.TotalSeconds < 30)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            // One more pump handles events posted just as IsBusy turned false.
            Application.DoEvents();
            Assert.False(worker.IsBusy);
        }

        /// <summary>Points the folder dialog at the test's folder, clicks Select Logs and waits.</summary>
        void SelectLogs(Form1 form)
        {
            FolderBrowserDialog dialog = (FolderBrowserDialog)typeof(Form1).GetField("fdb1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            // The path is set before the click; the timer answers the folder dialog with OK, so
            // the form reads this path.
            dialog.SelectedPath = Logs;
            Get<Button>(form, "selectLogButton").PerformClick();
            Wait(form.findNnumber);
        }

        /// <summary>Writes an SDL file under the selected folder, gzipped when its name ends in .gz.</summary>
        string SdlFile(string relativePath, string text)
        {
            string path = Path.Combine(Logs, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            // Disposing output first flushes the gzip footer and closes the file. For plain files
            // both names refer to one stream, and Stream.Dispose tolerates the second call.
            using (Stream file = File.Create(path))
            using (Stream output = path.EndsWith(".gz") ? new GZipStream(file, CompressionMode.Compress) : file)
            {
                output.Write(bytes, 0, bytes.Length);
            }
            return path;
        }

        /// <summary>
        /// Builds one trace line with fields split by '|': counter, clock, "SdlSig", the signal
        /// padded to 39, a state, the station padded to 32, a handler, an id and the extra text,
        /// ending in "\n".
        /// </summary>
        static string Record(string time, string signal, string station, string extra)
        {
            return time + " |09:52:19.112 |SdlSig    |" + signal.PadRight(39) + "|wait                          |"
                + station.PadRight(32) + "|SIPHandler(1,100,80,1)           |1,100,14,1.1^*^*           |" + extra + "\n";
        }

        static string Registration(string station, string device, string number)
        {
            return Record("00000001.000", "SIPRegisterInd", station, "*TraceFlagOverrode")
                + "00000001.001 |09:52:19.112 |AppInfo  |" + station + " - SIPStationD::star_SIPRegisterInd - device " + device + " registering\n"
                + "00000001.002 |09:52:19.113 |AppInfo  |" + station + " - setSIPAoR: sip:" + number + "@10.10.10.1\n";
        }

        static string[] Listed(Form1 form)
        {
            return Get<ListView>(form, "listView1").Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
        }

        [Fact]
        public void Start_AfterTheLegalNoticeTheMainWindowIsUpAndANewLogBegins()
        {
            using (Form1 form = Open())
            {
                Assert.Contains(answered, a => a.StartsWith("SearchExtn_cucm Legal Understanding.|Welcome to SearchExtn_cucm"));
                Assert.True(form.Visible);
                // Start stays disabled until a number has been copied into the search box.
                Assert.False(Get<Button>(form, "StartProcess1").Enabled);
                Assert.True(Get<Button>(form, "selectLogButton").Enabled);
                // The log file is expected to begin afresh with "Start the Program" and a newline.
                Assert.StartsWith("Start the Program" + Environment.NewLine, File.ReadAllText(LogFile));
            }
        }

        [Fact]
        public void SelectLogs_ExpandsGzAndListsEachStationOnceSorted()
        {
            // Station 14 is written to both servers and the inputs are out of order (16, 14 and
            // 15, 14), so the expected list shows both de-duplication and sorting.
            string gz = SdlFile("ServerA/SDL001_100_000001.txt.gz",
                Registration("SIPStationD(1,100,73,16)", "SEP00FFEEDDCCBB", "1003")
                + Registration("SIPStationD(1,100,73,14)", "SEP001122334455", "1001"));
            SdlFile("ServerB/SDL002_100_000001.txt",
                Registration("SIPStationD(1,100,73,15)", "SEP00AABBCCDDEE", "1002")
                + Registration("SIPStationD(1,100,73,14)", "SEP001122334455", "1001"));
            using (Form1 form = Open())
            {
                SelectLogs(form);

                // The .gz is expected to be gone, with its text found in the file of the same name
                // minus ".gz".
                Assert.False(File.Exists(gz));
                Assert.Contains("SEP00FFEEDDCCBB", File.ReadAllText(gz.Replace(".gz", "")));
                Assert.Equal(new[] {
                    "1001 SEP001122334455 SIPStationD(1,100,73,14)",
                    "1002 SEP00AABBCCDDEE SIPStationD(1,100,73,15)",
                    "1003 SEP00FFEEDDCCBB SIPStationD(1,100,73,16)" }, Listed(form));
            }
        }

        [Fact]
        public void SelectLogs_SkipsDeviceAndAddressLinesWithTooFewWordsAndListsTheRest()
        {
            // Station 13's device line lacks the trailing "registering" word and its address line
            // has no sip: form. The form must skip both without logging an exception and still
            // list station 14.
            SdlFile("ServerA/SDL001_100_000001.txt", Record("00000001.000", "SIPRegisterInd", "SIPStationD(1,100,73,13)", "")
                + "00000001.001 |09:52:19.112 |AppInfo  |SIPStationD(1,100,73,13) - device SEP00AABBCCDDEE\n"
                + "00000001.002 |09:52:19.113 |AppInfo  |SIPStationD(1,100,73,13) - setSIPAoR: 1009\n"
                + Registration("SIPStationD(1,100,73,14)", "SEP001122334455", "1001"));
            using (Form1 form = Open())
            {
                SelectLogs(form);

                Assert.DoesNotContain("Exception caught", File.ReadAllText(LogFile));
                Assert.Equal(new[] { "1001 SEP001122334455 SIPStationD(1,100,73,14)" }, Listed(form));
            }
        }

        [Fact]
        public void SelectNumber_CopiesTheSelectedRowIntoTheSearchBoxAndEnablesStart()
        {
            SdlFile("ServerA/SDL001_100_000001.txt", Registration("SIPStationD(1,100,73,14)", "SEP001122334455", "1001"));
            using (Form1 form = Open())
            {
                SelectLogs(form);
                TextBox searchBox = Get<TextBox>(form, "searchBox1");
                Button start = Get<Button>(form, "StartProcess1");

                // With no row selected the click adds nothing and only logs the failure.
                Get<Button>(form, "selectnum").PerformClick();
                // With nothing selected the search box stays empty and Start stays disabled.
                Assert.Equal("", searchBox.Text);
                Assert.False(start.Enabled);
                Assert.Contains("selectnum Exception caught", File.ReadAllText(LogFile));

                Get<ListView>(form, "listView1").Items[0].Selected = true;
                Get<Button>(form, "selectnum").PerformClick();
                // Splitting on '\n' yields a trailing "", so each of the three fields, the last
                // included, is followed by '\n'.
                Assert.Equal(new[] { "1001", "SEP001122334455", "SIPStationD(1,100,73,14)", "" }, searchBox.Text.Split('\n'));
                Assert.True(start.Enabled);
            }
        }

        [Fact]
        public void Clear_EmptiesTheSearchBox()
        {
            using (Form1 form = Open())
            {
                TextBox searchBox = Get<TextBox>(form, "searchBox1");
                searchBox.Text = "1001\n1002";
                Get<Button>(form, "clearSearchButton").PerformClick();
                Assert.Equal("", searchBox.Text);
            }
        }

        [Fact]
        public void About_ShowsTheAboutText()
        {
            using (Form1 form = Open())
            {
                // Clearing drops the legal notice's answer, so only the About box can satisfy the
                // check below.
                answered.Clear();
                Get<Button>(form, "aboutButton").PerformClick();
                Assert.Contains(answered, a => a.Contains("Created by"));
            }
        }

        [Fact]
        public void Start_WritesEachMatchingRecordPerServerAndCopiesItsFile()
        {
            string registration = Registration("SIPStationD(1,100,73,14)", "SEP001122334455", "1001");
            // The match is the file's last record; the call before it and ServerB's file hold none of the terms.
            string matching = SdlFile("ServerA/SDL001_100_000001.txt",
                Record("00000002.000", "CcSetupReq", "Cdcc(1,100,219,2)", "CI=25002 CgPtyNum=2001 CdPtyNum=2002") + registration);
            SdlFile("ServerB/SDL002_100_000001.txt", Registration("SIPStationD(1,100,73,16)", "SEP00FFEEDDCCBB", "1003"));
            using (Form1 form = Open())
            {
                SelectLogs(form);
                Get<ListView>(form, "listView1").Items[0].Selected = true;
                Get<Button>(form, "selectnum").PerformClick();
                Get<Button>(form, "StartProcess1").PerformClick();
                Wait(form.ProcessWorker);

                // Single fails unless exactly one output folder was made.
                string output = Directory.GetDirectories(root, "X-output-*").Single();
                // Only ServerA matched, so only ServerA gets a result file and a copy of its
                // source, stored under the server name without ".txt".
                Assert.Equal(new[] { "ServerA.txt", "ServerA/SDL001_100_000001" },
                    Directory.GetFiles(output, "*", SearchOption.AllDirectories).Select(f => f.Substring(output.Length + 1)).OrderBy(f => f).ToArray());
                // The result opens with "\n" and a "[Server:... File:...]" header. All three
                // registration lines follow as one record, trimmed and ended by
                // Environment.NewLine.
                Assert.Equal("\n[Server:ServerA File:SDL001_100_000001]" + Environment.NewLine + registration.Trim() + Environment.NewLine,
                    File.ReadAllText(Path.Combine(output, "ServerA.txt")));
                Assert.Equal(File.ReadAllText(matching), File.ReadAllText(Path.Combine(output, "ServerA", "SDL001_100_000001")));
                // Blank lines are dropped so the last two entries are the Finished line and the
                // output folder line.
                string[] logged = Get<TextBox>(form, "logBox1").Lines.Where(l => l != "").ToArray();
                Assert.EndsWith("] Finished", logged[logged.Length - 2]);
                Assert.EndsWith("] Output data folder: " + output, logged[logged.Length - 1]);
            }
        }
    }
}
