/*
 * End-to-end tests of Updater.exe under Mono, each in its own temporary folder. Each folder holds
 * a Mono registry file, a self-signed certificate trusted through a per-test Mono certificate
 * store, and a Python server from the stubs folder. The updater reaches that server through
 * http_proxy. The first test records an old version and install folder, serves a small compiled
 * program, and checks that it replaces SeoComposer.exe, starts with the updater's arguments and
 * rewrites the registry values. The second test uses an empty registry and checks that no request
 * is made and no file is written.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace Tests
{
    public class UpdaterTests
    {
        /// <summary>
        /// The server's update time is later than the recorded one, while forceUpdate is the same
        /// on both sides.
        /// </summary>
        private const string OldDate = "2020/01/01/00/00/00";
        private const string NewDate = "2021/02/03/04/05/06";

        // Mono keeps HKLM\SOFTWARE\ValtaFen\SEOComposer here under MONO_REGISTRY_PATH.
        private static string ValuesFile(string registry)
        {
            return Path.Combine(registry, "LocalMachine", "software", "valtafen", "seocomposer", "values.xml");
        }

        private static string OpenSsl(string arguments)
        {
            using (Process openssl = Run.Start("openssl", arguments, new Dictionary<string, string>()))
            {
                // Output is read before waiting so a large output cannot block openssl.
                string output = openssl.StandardOutput.ReadToEnd();
                openssl.WaitForExit();
                return output.Trim();
            }
        }

        // The stand-in serves dir/served.exe, read only when it is asked for, over https only, with a
        // certificate for updates.example that Mono trusts from its store under dir/config.
        private static Process StartServer(string dir, List<string> requests)
        {
            // The server announces a newer update time, the unchanged forceUpdate time and version
            // 2.0.0.
            File.WriteAllText(Path.Combine(dir, "update.json"), "{\"update\": \"" + NewDate + "\", \"forceUpdate\": \"" + OldDate + "\", \"version\": \"2.0.0\"}");
            string key = Path.Combine(dir, "key.pem");
            string cert = Path.Combine(dir, "cert.pem");
            // One-day self-signed key and certificate for the test host name, which also goes in
            // subjectAltName.
            OpenSsl("req -x509 -newkey rsa:2048 -nodes -days 1 -subj /CN=updates.example -addext subjectAltName=DNS:updates.example -keyout " + key + " -out " + cert);
            string trust = Path.Combine(dir, "config", ".mono", "new-certs", "Trust");
            Directory.CreateDirectory(trust);
            // The copy is named by the certificate's subject hash plus .0, the OpenSSL
            // hashed-directory form.
            File.Copy(cert, Path.Combine(trust, OpenSsl("x509 -hash -noout -in " + cert) + ".0"));
            // Key and certificate in one file for the Python server.
            File.WriteAllText(Path.Combine(dir, "server.pem"), File.ReadAllText(key) + File.ReadAllText(cert));

            // Env later reads the port the server listens on from its first stdout line.
            Process server = Run.Start("python3", string.Join(" ", "\"" + Path.Combine(Run.Stubs, "update_server.py") + "\"", "0", Path.Combine(dir, "update.json"), Path.Combine(dir, "served.exe"), Path.Combine(dir, "server.pem")), new Dictionary<string, string>());
            // Every stderr line from the server is kept as a request; the lock guards the list
            // against the asynchronous reader.
            server.ErrorDataReceived += (sender, e) => { if (e.Data != null) { lock (requests) { requests.Add(e.Data); } } };
            server.BeginErrorReadLine();
            return server;
        }

        /// <summary>
        /// Reading the port blocks until the server prints it, so this runs once per server, after
        /// StartServer.
        /// </summary>
        private static Dictionary<string, string> Env(Process server, string dir)
        {
            // XDG_CONFIG_HOME points Mono at the trust store under config, MONO_IOMAP=all lets
            // Windows-style paths resolve, and MONO_REGISTRY_PATH moves the registry into the test
            // folder.
            return new Dictionary<string, string>
            {
                { "http_proxy", "http://127.0.0.1:" + server.StandardOutput.ReadLine().Trim() },
                { "XDG_CONFIG_HOME", Path.Combine(dir, "config") },
                { "MONO_IOMAP", "all" },
                { "MONO_REGISTRY_PATH", Path.Combine(dir, "registry") },
            };
        }

        [Fact]
        public void NewerServerDateReplacesTheExeRecordsTheVersionAndStartsIt()
        {
            string dir = Run.TempDir();
            string install = Path.Combine(dir, "install");
            string registry = Path.Combine(dir, "registry");
            Directory.CreateDirectory(install);
            // The content "old" lets the byte comparison below show that the file was replaced.
            File.WriteAllText(Path.Combine(install, "SeoComposer.exe"), "old");
            Directory.CreateDirectory(Path.GetDirectoryName(ValuesFile(registry)));
            string Value(string name, string value) => "<value name=\"" + name + "\" type=\"string\">" + value + "</value>";
            // Recorded state: version 1.0.0, the install folder, and both times at the older
            // value.
            File.WriteAllText(ValuesFile(registry), "<values>" + Value("version", "1.0.0") + Value("InstallationDirectory", install) + Value("update", OldDate) + Value("forceUpdate", OldDate) + "</values>");
            // The served program writes its arguments one per line to started.txt, showing that
            // the updater started it and with what arguments.
            File.WriteAllText(Path.Combine(dir, "p.cs"), "class P { static void Main(string[] a) { System.IO.File.WriteAllLines(@\"" + Path.Combine(dir, "started.txt") + "\", a); } }");
            // mcs compiles it into served.exe, the file the server hands out.
            Run.Start("mcs", "-out:\"" + Path.Combine(dir, "served.exe") + "\" \"" + Path.Combine(dir, "p.cs") + "\"", new Dictionary<string, string>()).WaitForExit();
            Process server = StartServer(dir, new List<string>());
            try
            {
                // The quoted "b c" must reach the started program as one of three arguments.
                Run.Mono("Updater.exe", "a \"b c\" d", Env(server, dir));

                Assert.Equal(new[] { "a", "b c", "d" }, Run.WaitForLines(Path.Combine(dir, "started.txt")));
                Assert.Equal(File.ReadAllBytes(Path.Combine(dir, "served.exe")), File.ReadAllBytes(Path.Combine(install, "SeoComposer.exe")));
                Dictionary<string, string> values = XElement.Load(ValuesFile(registry)).Elements("value").ToDictionary(v => (string)v.Attribute("name"), v => v.Value);
                Assert.Equal("2.0.0", values["version"]);
                Assert.Equal(NewDate, values["update"]);
                // forceUpdate keeps its recorded value.
                Assert.Equal(OldDate, values["forceUpdate"]);
            }
            finally
            {
                // In finally, so a failed assertion does not leave the server running.
                server.Kill();
            }
        }

        [Fact]
        public void MissingRegistryKeyEndsWithoutARequestOrAFile()
        {
            string dir = Run.TempDir();
            string registry = Path.Combine(dir, "registry");
            // An empty registry folder means the key the updater reads is absent.
            Directory.CreateDirectory(registry);
            List<string> requests = new List<string>();
            Process server = StartServer(dir, requests);
            try
            {
                Run.Mono("Updater.exe", "", Env(server, dir));
            }
            finally
            {
                server.Kill();
                // Waiting for exit lets the stderr reader deliver its last lines before requests
                // is checked.
                server.WaitForExit();
            }

            Assert.Empty(requests);
            // No values.xml anywhere means the updater created no registry key.
            Assert.Empty(Directory.GetFiles(dir, "values.xml", SearchOption.AllDirectories));
            Assert.Empty(Directory.GetFiles(dir, "SeoComposer.exe", SearchOption.AllDirectories));
        }
    }
}
