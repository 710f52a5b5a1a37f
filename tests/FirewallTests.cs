/*
 * Runs addFireWallConsole.exe under Mono with the stubs folder first on PATH, so the netsh it
 * starts is the one found there. The tests read the added rules from the file named by
 * NETSH_RULES.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Tests
{
    public class FirewallTests
    {
        private static Dictionary<string, string> Env(string rules)
        {
            return new Dictionary<string, string>
            {
                { "PATH", Run.Stubs + ":" + System.Environment.GetEnvironmentVariable("PATH") },
                { "NETSH_RULES", rules },
            };
        }

        [Fact]
        public void AddsTheRuleThroughNetshWithQuotesStripped()
        {
            string rules = Path.Combine(Run.TempDir(), "rules.txt");

            // Both the name and the program path contain escaped quotes; the expected rule line
            // has them removed and its fields separated by tabs.
            Run.Mono("addFireWallConsole.exe", "\"My \\\"Rule\\\"\" \"/opt/my app/\\\"seo\\\".exe\"", Env(rules));

            Assert.Equal(new[] { "name=My Rule\tdir=in\taction=allow\tprogram=/opt/my app/seo.exe\tenable=yes" }, Run.WaitForLines(rules));
        }

        [Fact]
        public void WrongArgumentCountIsReportedAndAddsNoRule()
        {
            string rules = Path.Combine(Run.TempDir(), "rules.txt");

            string output = Run.Mono("addFireWallConsole.exe", "onlyone", Env(rules));

            // A single argument prints this message, and no rules file appears because nothing was
            // added.
            Assert.Equal("1引数がおかしい[1]", output.Trim());
            Assert.False(File.Exists(rules));
        }
    }
}
