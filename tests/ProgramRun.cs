using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using netDumbster.smtp;
using Xunit;

// The tests share one X display, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ObveNex.Tests
{
    /// <summary>
    /// The built program run as a user runs it: copied into a fresh folder with its own
    /// smtpconf.ini and SmtpPn.bin, started with mono on the test's X display, mailing a fake
    /// SMTP server on 127.0.0.1, and ended by exitcom.bin.
    /// </summary>
    sealed class ProgramRun : IDisposable
    {
        // Indexes into the 65 lines of smtpconf.ini.
        public const int Recipients = 1, Subjects = 10, Warnings = 23, Encode = 50, Flags = 51;
        public static readonly string[] Channels =
            { "AI0", "AI1", "AI2", "AI3", "AI4", "AI5", "AI6", "AI7", "CTC0", "CTC1", "CTC2", "CTC3", "DI" };

        public readonly string Folder;
        public readonly SimpleSmtpServer Smtp;
        public readonly string[] Settings;
        public Process Process;

        public ProgramRun()
        {
            Folder = Path.Combine(Path.GetTempPath(), "obvenex-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            string built = typeof(ProgramRun).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>()
                .First(a => a.Key == "ProgramFolder").Value;
            foreach (string name in new[] { "ObveNex.exe", "libIxlaRaPn.so" })
                File.Copy(Path.Combine(built, name), Path.Combine(Folder, name));

            Smtp = Configuration.Configure().WithAddress(IPAddress.Loopback).WithRandomPort().Build();

            var lines = new List<string> { "4567", "one@example.com", "two@example.com", "", "",
                "logger@example.com", "127.0.0.1", "user", "secret", Smtp.Configuration.Port.ToString() };
            lines.AddRange(Channels.Select(c => "Alarm : " + c));
            lines.AddRange(Channels.Select(c => "Warning : " + c));
            lines.AddRange(Channels.Select(c => "caution : " + c));
            lines.AddRange(new[] { "0123", "0" });
            lines.AddRange(Channels.Select(c => "0"));
            lines.Add("89AB");
            Settings = lines.ToArray();
        }

        public string SettingsFile { get { return Path.Combine(Folder, "smtpconf.ini"); } }

        public void WriteSettings()
        {
            File.WriteAllLines(SettingsFile, Settings);
        }

        /// <summary>Sets the 13 channel states that the stand-in reads, in one step.</summary>
        public void WriteStates(string states)
        {
            string file = Path.Combine(Folder, "SmtpPn.bin");
            File.WriteAllText(file + ".new", states);
            if (File.Exists(file))
                File.Replace(file + ".new", file, null);
            else
                File.Move(file + ".new", file);
        }

        public void Start()
        {
            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(Folder, "ObveNex.exe") + "\"");
            info.UseShellExecute = false;
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            Process = Process.Start(info);
        }

        /// <summary>A window's id by its name, from xwininfo, which shows the UTF-8 names.</summary>
        public static string Window(string name)
        {
            Match m = Regex.Match(Tool("xwininfo", "-root -tree"), @"(0x[0-9a-f]+) """ + Regex.Escape(name) + @""":");
            return m.Success ? m.Groups[1].Value : null;
        }

        public static string WaitForWindow(string name)
        {
            string id = null;
            WaitFor(() => (id = Window(name)) != null, "the window \"" + name + "\"");
            return id;
        }

        public static void WaitUntilGone(string name)
        {
            WaitFor(() => Window(name) == null, "the window \"" + name + "\" to close");
        }

        public static void Click(string name)
        {
            // Mono sees the pointer only where it rests a moment, and a click sent straight after a
            // move goes to the control it has not seen the pointer leave; the pointer may already
            // rest on the spot, as where the last test clicked OK, so it leaves that first.
            Xdotool("mousemove 0 0 sleep 0.3 mousemove --sync --window " + WaitForWindow(name) + " 10 10 sleep 0.3 click 1");
        }

        /// <summary>Clicks a text box found by the name it was opened with and types over its text.</summary>
        public static void Type(string box, string text)
        {
            Click(box);
            Xdotool("key ctrl+a");
            Xdotool("type --delay 20 \"" + text + "\"");
        }

        public static void Xdotool(string arguments)
        {
            Tool("xdotool", arguments);
        }

        public SmtpMessage[] WaitForMail(int count)
        {
            WaitFor(() => Smtp.ReceivedEmailCount >= count, count + " mails");
            return Smtp.ReceivedEmail;
        }

        public static void WaitFor(Func<bool> done, string what)
        {
            for (var clock = Stopwatch.StartNew(); !done(); Thread.Sleep(200))
                if (clock.Elapsed > TimeSpan.FromSeconds(30))
                    throw new TimeoutException("Waited in vain for " + what);
        }

        static string Tool(string name, string arguments)
        {
            var info = new ProcessStartInfo(name, arguments) { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process tool = Process.Start(info))
            {
                string output = tool.StandardOutput.ReadToEnd();
                tool.WaitForExit();
                return output;
            }
        }

        public void Dispose()
        {
            if (Process != null)
            {
                if (!Process.HasExited)
                {
                    File.WriteAllText(Path.Combine(Folder, "exitcom.bin"), "");
                    if (!Process.WaitForExit(10000))
                        Process.Kill();
                }
                Process.Dispose();
            }
            Smtp.Stop();
            Directory.Delete(Folder, true);
        }
    }
}
