using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.PointOfService;
using Xunit;

namespace P4DNUDMAdapter.Tests
{
    /// <summary>
    /// Runs the UDM server stand-in on the port of the tests' P4DNUDMAdapter.config, types lines
    /// on its standard input and reads what it prints.
    /// </summary>
    public sealed class UdmServer : IDisposable
    {
        public const int Port = 11131;
        private readonly List<string> lines = new List<string>();
        private Process process;

        public UdmServer()
        {
            Start();
        }

        public void Start()
        {
            lock (lines)
                lines.Clear();
            process = Process.Start(new ProcessStartInfo("mono",
                "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UdmServer.exe") + "\" " + Port)
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            });
            process.OutputDataReceived += (sender, e) =>
            {
                if (e.Data == null) return;
                lock (lines)
                {
                    lines.Add(e.Data);
                    Monitor.PulseAll(lines);
                }
            };
            process.BeginOutputReadLine();
            WaitFor("^listening on");
        }

        public void Stop()
        {
            process.Kill();
            process.WaitForExit();
        }

        /// <summary>
        /// Types a line on the stand-in's input, an answer entry or an event, and waits until the
        /// stand-in has taken it.
        /// </summary>
        public void Input(string line)
        {
            int count;
            lock (lines)
                count = lines.Count;
            process.StandardInput.WriteLine(line);
            process.StandardInput.Flush();
            WaitFor("^\\[stdin\\] " + Regex.Escape(line) + "$", count);
        }

        /// <summary>
        /// The first line the stand-in printed, from the given one on, that matches; fails after
        /// five seconds.
        /// </summary>
        public Match WaitFor(string pattern, int from = 0)
        {
            Regex regex = new Regex(pattern);
            DateTime end = DateTime.Now.AddSeconds(5);
            lock (lines)
            {
                for (int seen = from; ; )
                {
                    for (; seen < lines.Count; seen++)
                    {
                        Match match = regex.Match(lines[seen]);
                        if (match.Success) return match;
                    }
                    TimeSpan left = end - DateTime.Now;
                    if (left <= TimeSpan.Zero || !Monitor.Wait(lines, left))
                        throw new Xunit.Sdk.XunitException("the UDM server stand-in got no line like " + pattern);
                }
            }
        }

        /// <summary>
        /// A request of the instance, as the stand-in received it (without the connection number).
        /// </summary>
        public void Expect(int instance, string request)
        {
            WaitFor("^\\[\\d+\\] " + instance + " " + Regex.Escape(request) + "$");
        }

        /// <summary>
        /// Opens a service object as POS for .NET does and returns the instance number that its
        /// open request carried.
        /// </summary>
        public int Open(PosCommon device, string openName)
        {
            device.SetConfigurationProperty("JavaPOSOpenName", openName);
            device.Open();
            return int.Parse(WaitFor("^\\[\\d+\\] (\\d+) open \"" + openName + "\"$").Groups[1].Value);
        }

        public void Dispose()
        {
            if (!process.HasExited) Stop();
        }
    }

    [CollectionDefinition("udm")]
    public class UdmCollection : ICollectionFixture<UdmServer>
    {
    }
}
