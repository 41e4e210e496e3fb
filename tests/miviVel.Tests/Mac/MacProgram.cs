using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

namespace miviVel.Tests.Mac
{
    /// <summary>
    /// The program as a person runs it: miviVel.Mac started from its MainClass in a process of its
    /// own, on the Cocoa stand-in, driven by the stand-in's terminal lines. The program keeps its
    /// data in the fixed folder /Users/Shared/Alsaren.MiviVel, so its tests run one at a time.
    /// </summary>
    internal sealed class MacProgram : IDisposable
    {
        public const string DataFolder = "/Users/Shared/Alsaren.MiviVel";

        private const string HelpLine = "list | set W.C TEXT";
        private const string AlertOpenLine = "? an alert is open";

        private readonly Process _process;
        private readonly List<string> _output = new List<string>();

        public MacProgram()
        {
            var startInfo = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                WorkingDirectory = AppContext.BaseDirectory
            };
            startInfo.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "miviVel.Mac.dll"));
            _process = Process.Start(startInfo);
            _process.OutputDataReceived += (_, e) => Add(e.Data);
            _process.ErrorDataReceived += (_, e) => Add(e.Data);
            _process.BeginOutputReadLine();
            _process.BeginErrorReadLine();
        }

        /// <summary>
        /// The program's data as a first start finds it: none.
        /// </summary>
        public static void ClearData()
        {
            if (Directory.Exists(DataFolder))
            {
                Directory.Delete(DataFolder, true);
            }
        }

        /// <summary>
        /// Starts the program on no data and points it at the server on 127.0.0.1:port through the
        /// server setting window of the login window.
        /// </summary>
        public static MacProgram StartWithServer(int port)
        {
            ClearData();
            var program = new MacProgram();
            program.WaitFor("LoginController");
            program.Send("act LoginController ShowServerSetting ServerButton",
                $"set ServerSettingController.ServerText 127.0.0.1:{port}",
                "act ServerSettingController OnBtnAddClick: BtnAdd");
            program.WaitFor($"\"127.0.0.1:{port}\" of [");
            program.Send("act ServerSettingController OnBtnSaveClick: BtnSave");
            program.WaitFor("LoginController", listing => !listing.Contains("ServerSettingController"));
            return program;
        }

        public void Send(params string[] lines)
        {
            foreach (var line in lines)
            {
                _process.StandardInput.WriteLine(line);
            }
        }

        public void Login(string account, string password)
        {
            Send($"set LoginController.AccountNameText {account}", $"set LoginController.PasswordText {password}",
                "act LoginController LoginButtonOnClick: LoginButton");
        }

        /// <summary>
        /// What the "list" line shows: the open windows with their controls, and an open alert.
        /// </summary>
        public string List()
        {
            int start;
            lock (_output)
            {
                start = _output.Count;
            }
            // "help" is not a line the driver takes: it answers with its help line (or, while an
            // alert is open, with the alert), which ends the listing.
            Send("list", "help");
            var deadline = DateTime.Now.AddSeconds(20);
            lock (_output)
            {
                while (true)
                {
                    var end = _output.FindIndex(start, l => l.StartsWith(HelpLine) || l.StartsWith(AlertOpenLine));
                    if (end >= 0)
                    {
                        return string.Join("\n", _output.Skip(start).Take(end - start));
                    }
                    var remaining = deadline - DateTime.Now;
                    if (_process.HasExited || remaining <= TimeSpan.Zero || !Monitor.Wait(_output, remaining))
                    {
                        throw new TimeoutException($"No listing. Output:\n{Output}");
                    }
                }
            }
        }

        /// <summary>
        /// Lists until the listing holds text (and meets the condition); fails after 30 seconds.
        /// </summary>
        public string WaitFor(string text, Func<string, bool> condition = null)
        {
            var deadline = DateTime.Now.AddSeconds(30);
            string listing;
            while (!((listing = List()).Contains(text) && (condition?.Invoke(listing) ?? true)))
            {
                if (DateTime.Now > deadline)
                {
                    throw new TimeoutException($"'{text}' not shown. Last listing:\n{listing}\nOutput:\n{Output}");
                }
                Thread.Sleep(200);
            }
            return listing;
        }

        /// <summary>
        /// Ends the input, as quitting from the Dock does, and waits for the program to end.
        /// </summary>
        public bool Quit()
        {
            _process.StandardInput.Close();
            return _process.WaitForExit(30000);
        }

        public string Output
        {
            get
            {
                lock (_output)
                {
                    return string.Join("\n", _output);
                }
            }
        }

        public void Dispose()
        {
            if (!_process.HasExited)
            {
                _process.Kill(true);
            }
            _process.Dispose();
        }

        private void Add(string line)
        {
            if (line == null)
            {
                return;
            }
            lock (_output)
            {
                _output.Add(line);
                Monitor.PulseAll(_output);
            }
        }
    }
}
