/*
 * Process helpers for the tests. They locate the built executables and the stubs folder and start
 * child processes with redirected streams and extra environment variables. They run an exe under
 * mono and return its output, and poll for files that indirectly started programs write.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Runs the built programs under Mono, as the README starts them.
    /// </summary>
    static class Run
    {
        /// <summary>
        /// Test assembly folder; the tested exes are looked up here.
        /// </summary>
        public static readonly string BinDir = AppDomain.CurrentDomain.BaseDirectory;

        public static string Stubs
        {
            get
            {
                DirectoryInfo dir = new DirectoryInfo(BinDir);
                // Walks up one parent at a time from BinDir until a folder holding stubs is found.
                while (!Directory.Exists(Path.Combine(dir.FullName, "stubs")))
                {
                    dir = dir.Parent;
                }
                return Path.Combine(dir.FullName, "stubs");
            }
        }

        public static string TempDir()
        {
            // A random name gives each caller its own new folder.
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static Process Start(string file, string arguments, IDictionary<string, string> env)
        {
            ProcessStartInfo info = new ProcessStartInfo(file, arguments);
            // Must be false for redirection to work and for EnvironmentVariables to apply.
            info.UseShellExecute = false;
            info.RedirectStandardInput = true;
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;
            foreach (KeyValuePair<string, string> pair in env)
            {
                // Each pair adds to or overrides the environment copied from the test process.
                info.EnvironmentVariables[pair.Key] = pair.Value;
            }
            Process process = Process.Start(info);
            // Closing stdin at once means any read by the child hits end of input instead of
            // waiting.
            process.StandardInput.Close();
            return process;
        }

        /// <summary>
        /// Runs mono on an exe in the test's bin folder and returns its standard output.
        /// </summary>
        public static string Mono(string exe, string arguments, IDictionary<string, string> env)
        {
            // The exe path is quoted here, but arguments pass through unchanged, so callers quote
            // their own.
            using (Process process = Start("mono", "\"" + Path.Combine(BinDir, exe) + "\" " + arguments, env))
            {
                // Reading to the end before waiting keeps a full output pipe from stalling the
                // child.
                string output = process.StandardOutput.ReadToEnd();
                // The 60-second limit makes a hung program fail the test instead of blocking it.
                Assert.True(process.WaitForExit(60000), exe + " did not end");
                return output;
            }
        }

        /// <summary>
        /// Waits for a file that a program the tested one started writes.
        /// </summary>
        public static string[] WaitForLines(string path)
        {
            // Polls every 100 ms up to 300 times, about 30 seconds; if the file never appears,
            // ReadAllLines throws.
            for (int i = 0; i < 300 && !File.Exists(path); i++)
            {
                Thread.Sleep(100);
            }
            // The extra 200 ms gives the writer time to finish after the file first appears.
            Thread.Sleep(200);
            return File.ReadAllLines(path);
        }
    }
}
