/*
 * Lets the user pick a folder of CUCM trace files, lists the phone numbers and devices found in
 * them, and then extracts the trace segments that mention chosen values. Choosing a folder starts
 * findNnumber on a background worker. It expands SDL*.gz files, splits each file at "SdlSig", and
 * fills listView1 with the sorted unique "number device station" entries. selectnum copies the
 * selected row's words into searchBox1 and enables Start, which names an output folder and runs
 * ProcessWorker. ProcessWorker cuts each SDL file into segments, appends the segments that contain
 * any search word to a per-server text file, and copies matching files whole. Both workers report
 * through errorlog, which writes to the file in c:\temp, and textlog, which writes to that file
 * and to the log box.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.IO.Compression;
using System.Windows.Forms;
using System.Diagnostics;
using System.Security.Principal;

namespace SearchExtn_cucm
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Holds no value in any method; the per-file text and the split segments live in
        /// locals instead.
        /// </summary>
        string line;
        List<String> CIevents = new List<String>();


        /// <summary>
        /// Holds the folder chosen in button_SelectLogs; its SelectedPath is the root that both
        /// workers scan and the prefix of the output folder name.
        /// </summary>
        FolderBrowserDialog fdb1 = new FolderBrowserDialog();
        /// <summary>
        /// Set by StartProcess1_Click before ProcessWorker starts; the worker creates this folder
        /// and writes every result under it.
        /// </summary>
        string outputdirectory = "";
        List<String> CITemp = new List<String>();

        public Form1()
        {
            InitializeComponent();

            // File.Delete throws when the folder is missing, so the folder is created first;
            // WriteAllText below then starts the log afresh for each run of the program.
            System.IO.Directory.CreateDirectory("C:\\temp");
            File.Delete("c:\\temp\\SearchExtn_cucm.log");
            // Start stays disabled until selectnum puts search words into searchBox1.
            StartProcess1.Enabled = false;
            selectLogButton.Enabled = true;
            File.WriteAllText("c:\\temp\\SearchExtn_cucm.log", "Start the Program" + Environment.NewLine);

            // Cancel ends the whole process at once with exit code 1, before the form is ever
            // shown.
            if (MessageBox.Show("Welcome to SearchExtn_cucm     v1.1" + Environment.NewLine + "Please note that the use of this program is at your own risk. In no event shall I be liable to you or any third parties for any special, punitive, incidental, indirect or consequential damages of any kind, or any damages whatsoever, including, without limitation, those resulting from loss of use, data or profits, and on any theory of liability, arising out of or in connection with the use of this software.     See the about button for more details.",
                    "SearchExtn_cucm Legal Understanding.", MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                Environment.Exit(1);
        }

        void StartProcess1_Click(object sender, EventArgs e)
        {
            logBox1.Clear();
            // The culture-formatted current time with '/', ' ' and ':' removed leaves a stamp made
            // of digits and any other characters of that format, such as an AM/PM marker.
            outputdirectory = DateTime.Now.ToString();
            outputdirectory = outputdirectory.Replace("/", "");
            outputdirectory = outputdirectory.Replace(" ", "");
            outputdirectory = outputdirectory.Replace(":", "");
                
             // The output sits beside the selected folder, not inside it: for a selected folder
             // named logs it becomes a sibling named logs-output-<stamp>. The files written there
             // are therefore not picked up by the SDL* scan of the root.
             outputdirectory = fdb1.SelectedPath + "-output-"+outputdirectory;
            errorlog(outputdirectory);
        // Both buttons are disabled once the worker starts, because RunWorkerAsync throws if it is
        // called again while the worker is still busy.
        ProcessWorker.RunWorkerAsync();
            StartProcess1.Enabled = false;
            selectLogButton.Enabled = false;       
        }

        /// <summary>
        /// Returns the full path of each file under path, in any subfolder, whose name starts with
        /// "SDL"; it throws if path is empty or does not exist.
        /// </summary>
        static string[] read_dir_calllog(string path)
        {
            return Directory.GetFiles(path, "SDL*", SearchOption.AllDirectories);
        }

        /// <summary>
        /// Uses the same pattern and recursion as read_dir_calllog, so both return the same set of
        /// files.
        /// </summary>
        static string[] read_dir_sdl(string path)
        {
            return Directory.GetFiles(path, "SDL*", SearchOption.AllDirectories);
        }

        private void logBox1_TextChanged(object sender, EventArgs e)
        {

        }

        private void searchBox1_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Appends one "[time] text" line to the log file; any failure to write is swallowed, so
        /// logging never stops the caller.
        /// </summary>
        private void errorlog(string loginfo)
        {
            try
            {
            string message;
            message = "[" + DateTime.Now.ToString() + "] " + loginfo;
            System.IO.File.AppendAllText("c:\\temp\\SearchExtn_cucm.log", message + Environment.NewLine);
            }
            catch
            { }        

        }

        /// <summary>
        /// Safe to call from the worker threads. The file write happens directly, and the box
        /// update is marshalled to the UI thread by Invoke, which blocks the worker until the UI
        /// thread has run it. Any exception is swallowed.
        /// </summary>
        private void textlog(string loginfo)
        {
            try {
                errorlog(loginfo);
                string message;
                message = "[" + DateTime.Now.ToString() + "] " + loginfo;

                logBox1.Invoke((MethodInvoker)delegate
                {
                       logBox1.AppendText(message + Environment.NewLine );
                });
   
            }
            catch
            {  }
        }

       void ProcessWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                errorlog("Search Box contained: ");

                // Split() with no arguments splits on any whitespace, so the newlines that
                // selectnum adds separate the words. Adjacent separators give empty strings, which
                // is why later loops skip "".
                foreach (string cievent in searchBox1.Text.Split())
                {
                    errorlog(cievent);
                }

                int Crecordfound;
                textlog("Checking for GZ files");
                foreach (string filename in read_dir_calllog(fdb1.SelectedPath))
                {
                    
                        // Each .gz file is expanded beside itself under the name with ".gz"
                        // removed, then deleted, so a later pass or run finds only the plain file.
                        // The Contains and Replace calls look at the whole path, not just the
                        // extension.
                        if (filename.Contains(".gz"))
                    {
                        using (Stream fs = File.OpenRead(filename))
                        using (Stream fout = File.Create(filename.Replace(".gz", "")))
                        using (var gZipper = new GZipStream(fs, CompressionMode.Decompress))
                        {
                            // Copies in 4 KB chunks until Read returns 0 at the end of the
                            // decompressed stream.
                            byte[] buffer = new byte[4096];
                            int read;
                            while ((read = gZipper.Read(buffer, 0, buffer.Length)) != 0)

                            {
                                fout.Write(buffer, 0, read);
                            }
                            fs.Close();
                            fout.Close();
                        }
                        // The delete runs after the using block, once all three streams are
                        // released.
                        File.Delete(filename);

                    }
                }
                errorlog("Checking for GZ sdl files");
                // Walks the same SDL* listing again; archives expanded in the first pass are
                // already deleted and are not seen here.
                foreach (string filename in read_dir_sdl(fdb1.SelectedPath))
                {

                    if (filename.Contains(".gz"))
                    {
                        using (Stream fs = File.OpenRead(filename))
                        using (Stream fout = File.Create(filename.Replace(".gz", "")))
                        using (var gZipper = new GZipStream(fs, CompressionMode.Decompress))
                        {
                            byte[] buffer = new byte[4096];
                            int read;
                            while ((read = gZipper.Read(buffer, 0, buffer.Length)) != 0)

                            {
                                fout.Write(buffer, 0, read);
                            }
                            fs.Close();
                            fout.Close();
                        }
                        File.Delete(filename);

                    }
                }
                errorlog("GZ check complete");

                errorlog("[153]Call Logs Initial Review");
                
                errorlog("[155] Start reading Calllogs Collect the Offer and setup ");

                errorlog("[252]Process the SDL Files for all the Call CI's");
                // Flag set to 1 when any segment of the current file holds a search word; it is
                // reset for each file.
                Crecordfound = 0;


                textlog("Read SDL Logs");

                foreach (string cievent in searchBox1.Text.Split())
                {
                    if (cievent != "")
                    {

                        errorlog("Events Found: " + cievent);
                    }
                }

                errorlog("Process the SDL Files for all the CAll CI's");
                textlog("Completed the call identifier search, collecting info about the call.");

                foreach (var fileName in read_dir_sdl(fdb1.SelectedPath))
                {

                    //open sdl file and perform loop for each CI call.
                    string fileNameOnly = Path.GetFileNameWithoutExtension(fileName);
                    // Removing the selected root leaves a path that starts with the directory
                    // separator. For a file found as root\ServerA\x\SDL001.txt, it yields
                    // "\ServerA\x\SDL001.txt" ('/' in place of '\' on Linux).
                    string filepath = fileName.Replace(fdb1.SelectedPath, "");
                    // CreateDirectory does nothing when the folder already exists, so repeating it
                    // for each file is harmless.
                    Directory.CreateDirectory(outputdirectory);
                    textlog("Read " + fileNameOnly);
                    // The whole file is held in memory as one string, and that same text is
                    // written out whole if the file matches.
                    string FileReader = File.ReadAllText(fileName);

                    List<String> SDLParsed = new List<String>();
                    int sdlend;
                    sdlend = 0;
                    int searchStart;
                    searchStart = 0;
                    do
                    {
                        // Cuts the file into pieces that end at each "SdlSig" marker, and a last
                        // piece after the loop that runs to the end of the file. Each piece
                        // reaches back up to 30 characters before the previous cut, and starts at
                        // 0 when that would be negative.
                        sdlend = FileReader.IndexOf("SdlSig", searchStart);
                        if (sdlend >= 0)
                        {

                            int pieceStart;
                            pieceStart = searchStart - 30;
                            if (pieceStart < 0)
                            {
                                pieceStart = 0;
                            }

                            // The length is sdlend - searchStart + 1 measured from pieceStart.
                            // Because pieceStart can be up to 30 characters earlier, the piece ends
                            // that many characters before the marker. With searchStart = 100 and
                            // sdlend = 150, the piece covers characters 70 to 120.
                            SDLParsed.Add(FileReader.Substring(pieceStart, (sdlend - searchStart + 1)).Trim());
                            // Resuming one character past the marker makes IndexOf find the next
                            // marker instead of the same one again.
                            searchStart = sdlend + 1;
                        }

                    } while (sdlend > 0);
                    // The last piece runs from 30 characters before the last cut to the end of the
                    // file; when no marker exists, searchStart is 0 and the piece is the whole
                    // file.
                    SDLParsed.Add(FileReader.Substring(Math.Max(searchStart - 30, 0)).Trim());

                    Crecordfound = 0;
                    // Index 1 of the separator-split relative path is the first subfolder under the
                    // root. In the example above it is "ServerA", and it names both the per-server
                    // text file and the copy folder.
                    filepath = filepath.Split(Path.DirectorySeparatorChar)[1];
                    // A segment is written at most once: the break leaves the word loop at the
                    // first search word the segment contains.
                    foreach (string sdlparseentry in SDLParsed)
                    {
                        foreach (string cievent in searchBox1.Text.Split())
                        {
                            if (cievent != "")
                            {
                                if (sdlparseentry.Contains(cievent))
                                {
                                    // Results are appended, so the segments from every SDL file of
                                    // the same server gather in one <server>.txt, each one after a
                                    // header that names its server and file.
                                    File.AppendAllText(outputdirectory + Path.DirectorySeparatorChar + filepath + ".txt", "\n[Server:"+filepath+ " File:" + fileNameOnly + "]" + Environment.NewLine);
                                    File.AppendAllText(outputdirectory + Path.DirectorySeparatorChar + filepath + ".txt", sdlparseentry + Environment.NewLine);
                                    Crecordfound = 1;
                                    break;
                                }
                            }
                        }

                        //end of foreach cievent
                    }

                    if (Crecordfound == 1)
                    {
                        Crecordfound = 0;
                        errorlog("SDL file " + fileNameOnly + " Contains Data about call, copy it");
                        Directory.CreateDirectory(outputdirectory + Path.DirectorySeparatorChar + filepath);
                        // The copy is named with fileNameOnly, which has no extension, and goes in
                        // a folder per server; it holds the file's full text, not just the
                        // matching segments.
                        File.WriteAllText(outputdirectory + Path.DirectorySeparatorChar + filepath + Path.DirectorySeparatorChar + fileNameOnly, FileReader);
                    }

                }

                errorlog("Files Review completed. CI's");
                textlog("Finished");
                textlog("Output data folder: " + outputdirectory);

            }
            catch (System.Exception excpt)
            {
                // Any exception in the search is logged and then ends the whole process with exit
                // code 1, without a message to the user.
                errorlog(" BKwrk: Exception caught." + excpt);
                Environment.Exit(1);
            }
        }


        private void Form1_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Shows fixed text in a modal message box and changes no state.
        /// </summary>
        private void aboutButton_Click(object sender, EventArgs e)
        {
            MessageBox.Show("Welcome to SearchExtn_cucm." + Environment.NewLine + Environment.NewLine  +
                "First off the legal stuff: " +Environment.NewLine+  "The use of this program is at your own risk.   "+
                "In no event shall I be liable to you or any third parties for any special, punitive, incidental, indirect"+
                " or consequential damages of any kind, or any damages whatsoever, including, without limitation, those resulting"+
                " from loss of use, data or profits, and on any theory of liability, arising out of or in connection with the use of this software."+Environment.NewLine + Environment.NewLine+
                "I am making this available as it has been found useful, in mmy 20+ years of voice over IP, yes I started playing with it"+
                " before VOIP was a thing....  IP Telephany, Contact Center I have found that sometimes the tools one needs, just doesn't exist," +
                " or require many steps to complete. " + Environment.NewLine + 
                "This program is designed to parse the RTMT logs, provide a list of extensions, and after selection a choice," +
                " search the RTMT logs for that data"+Environment.NewLine+
                "  - It will uncompress gz files. "+Environment.NewLine+
               "  - Please provide the DN to look for."+Environment.NewLine+
                "If you have ideas for more programs, let me know.  "+
                Environment.NewLine + " If you like this program please considering donating to my non profit, it provides access to heavy equipmnet that non-profits don't have," +
                " and it is in need of funds, as equipment breaks, and the cost to fix it can me crazy!" +
               Environment.NewLine + Environment.NewLine + Environment.NewLine + Environment.NewLine+
                "https://www.nonprofit.example" + Environment.NewLine +
                "paypal: info@nonprofit.example           It is TAX DEDUCITABLE" + Environment.NewLine + Environment.NewLine + Environment.NewLine + "Created by Alex Sample (c) 2020");
        }

        private void listView1_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Runs on the worker thread started by button_SelectLogs and builds the list that
        /// selectnum reads from.
        /// </summary>
        void findNnumber_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {

            List<string> Numbersfound = new List<string>();

            textlog("Check for gz files in the calllogs");
            // The same expand-then-delete step as in ProcessWorker, so the scan below reads only
            // plain files.
            foreach (string filename in read_dir_calllog(fdb1.SelectedPath))
            {

                if (filename.Contains(".gz"))
                {
                    using (Stream fs = File.OpenRead(filename))
                    using (Stream fout = File.Create(filename.Replace(".gz", "")))
                    using (var gZipper = new GZipStream(fs, CompressionMode.Decompress))
                    {
                        byte[] buffer = new byte[4096];
                        int read;
                        while ((read = gZipper.Read(buffer, 0, buffer.Length)) != 0)

                        {
                            fout.Write(buffer, 0, read);
                        }
                        fs.Close();
                        fout.Close();
                    }
                    File.Delete(filename);

                }
            }

            textlog("Start reading the Call logs ");
            foreach (string filename in read_dir_calllog(fdb1.SelectedPath))
            {
                textlog("Reading " + Path.GetFileNameWithoutExtension(filename));
                string[] parts;
                String temp;

                temp = File.ReadAllText(filename);
                try
                {
                    // StringSplitOptions.None keeps empty pieces; each piece is the text between
                    // two markers, with the markers removed.
                    parts = temp.Split(new String[] { "SdlSig" }, StringSplitOptions.None);
                }
                catch
                {
                    parts = new string[0];
                }

                foreach (string item in parts)
                {
                    // Cheap check on the whole piece so that pieces with no device line are not
                    // scanned line by line.
                    if (item.Contains("SIPStationD(") && item.Contains(" device "))
                    {
                        // Reset for each piece, so a number is paired only with a device found
                        // earlier in the same piece; with none, the entry is the number followed
                        // by a space.
                        String deviceID = "";
                        string[] testitem = item.Split('\n');
                        foreach (string vallines in testitem)
                        {
                            if (vallines.Contains("SIPStationD(") && vallines.Contains(" device "))
                            {
                                foreach (string vallines2 in vallines.Split('\n'))
                                {
                                    if (vallines2.Contains("SIPStationD(") && vallines2.Contains(" device ") && vallines2.Split('|').Length > 3)
                                    {
                                        // Assumes '|'-separated fields in which field 3 holds
                                        // space-separated words: word 0 is the station and word 5
                                        // is the device name. The name is stored as "device
                                        // station". A line with fewer fields or words is skipped.
                                        string[] testitem2 = vallines2.Split('|')[3].Split(' ');
                                        if (testitem2.Length > 5 && testitem2[0].Contains("SIPStationD")
                                                && testitem2[4].Contains("device"))
                                        {
                                            // Words "SIPStationD(1,2,3) a b c device PhoneX" give
                                            // "PhoneX SIPStationD(1,2,3)"; a later device line in
                                            // the same piece replaces it.
                                            deviceID = testitem2[5] + " " + testitem2[0];
                                        }
                                    }
                                }
                            }

                            if (vallines.Contains("setSIPAoR:") && vallines.Split('|').Length > 3 && vallines.Split('|')[3].Split(':').Length > 2)
                            {
                                string[] holdnum;
                                // Takes the text between the second ':' and the '@' in field 3,
                                // which is the user part of a SIP address. For "sip:1001@host" it
                                // gives "1001". A line with fewer fields or no second ':' is skipped.
                                holdnum = vallines.Split('|')[3].Split(':')[2].Split('@');

                                // temp is reused here, since parts already holds the file text.
                                // The entry "1001 PhoneX SIPStationD(1,2,3)" is kept once per
                                // exact text, so one number with two devices gives two entries.
                                temp = holdnum[0] + " " + deviceID;
                                if (Numbersfound.Contains(temp) == false)
                                {
                                    Numbersfound.Add(temp);
                                }
                            }
                        }
                    }
                }
                //reading text data
                errorlog("Done");
            }
            //list numffound

            textlog("add into the list");

            // The default string comparer sorts by text, not by value, so "1001 ..." comes before
            // "200 ...".
            Numbersfound.Sort();
            foreach (string nm in Numbersfound)
            {
                try
                {
                    var listItem = new ListViewItem(nm.Replace("\n", ""));


                    // Each item is added on the UI thread through Invoke, since the list view
                    // belongs to that thread.
                    listView1.Invoke((MethodInvoker)delegate
                    {
                        listView1.Items.Add(listItem);
                    });

                }
                catch (System.Exception excpt)
                {
                    errorlog(" Exception caught." + excpt);
                    // A failure while adding an item ends the whole process with exit code 1.
                    Environment.Exit(1);
                }
            }
                }
                catch (System.Exception excpt)
                {
                    // Any other failure is only reported to the log box and the file; the worker
                    // then ends.
                    textlog("find number Work  Exception caught." + excpt);
                }

        }

        private void button_SelectLogs(object sender, EventArgs e)
        {

            fdb1.Description = "Select CUCM log Folder";
            // The worker starts only when the dialog returns OK; the button is disabled first,
            // since RunWorkerAsync throws while the worker is busy.
            if (fdb1.ShowDialog() == DialogResult.OK)
            {
                selectLogButton.Enabled = false;
                findNnumber.RunWorkerAsync();

            }
        }

        private void listView1_SelectedIndexChanged_1(object sender, EventArgs e)
        {

        }

        private void clearSearchButton_Click(object sender, EventArgs e)
        {
            // Removes the search words only; the list and the Start button are left as they are.
            searchBox1.Clear();
        }

        private void selectnum_Click(object sender, EventArgs e)
        {
            try
            {
                //insert into the search box the item selected in 
                //the listView1, but diplay by line.
                string[] hold_selectednum;
                // The item's own Text is "number device station", so words 0–2 are the number,
                // device and station; with no row selected, or an entry with fewer words, it
                // throws and is only logged.
                hold_selectednum = listView1.SelectedItems[0].Text.Trim().Split(' ');

                // Each word goes on its own line, so ProcessWorker's Split() sees number, device
                // and station as three separate search words; each further click appends three
                // more.
                searchBox1.AppendText(hold_selectednum[0] + "\n");
                searchBox1.AppendText(hold_selectednum[1] + "\n");
                searchBox1.AppendText(hold_selectednum[2] + "\n");
                // Start is enabled only after all three words were appended, since a short entry
                // throws before this line.
                StartProcess1.Enabled = true;

            }
            catch (System.Exception excpt)
            {
                errorlog("selectnum Exception caught." + excpt);

            }

        }
    }
}
