/*
 * Sets up the processes the device tests run against and reads back their results. Storage starts
 * one blob storage emulator per test process on a free port, on first use, and stops it at process
 * exit. Every Phone starts a new API process on its own port and passes the storage connection
 * string to it and to the device. Run starts the device console on the Phone's own data folder,
 * writes one command per line and returns all it printed, so state kept in Data carries from one
 * Run to the next on the same Phone. After cuts one screen out of that transcript, and Get queries
 * the API as a logged-in user.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace SolmeMexDroid.Tests
{
    // Azurite, started once for the test run on a free port, stopped when the run ends.
    public sealed class Storage
    {
        /// <summary>
        /// Lazy creates the storage only once, on first access, even if tests ask for it at the
        /// same time.
        /// </summary>
        private static readonly Lazy<Storage> _instance = new Lazy<Storage>(() => new Storage());
        public static Storage Instance => _instance.Value;

        /// <summary>
        /// The port is picked before the emulator starts and is built into the connection string.
        /// </summary>
        public readonly int Port = Phone.FreePort();
        private readonly Process _azurite;

        public string ConnectionString => "DefaultEndpointsProtocol=http;AccountName=devstoreaccount1;" +
            "AccountKey=Eby8vdM02xNOcqFlqUwJPLlmEtlCDXJ1OUzFT50uSRZ6IFsuFq2UVErCz4I6tq/K1SZFPTOtr/KBHBeksoGMGw==;" +
            $"BlobEndpoint=http://127.0.0.1:{Port}/devstoreaccount1;";

        // The same storage with another account key: every upload is refused.
        public string DeniedConnectionString => ConnectionString.Replace("AccountKey=Eby8", "AccountKey=AAAA");

        private Storage()
        {
            var bin = Path.Combine(Phone.Root, "stubs/azurite/node_modules/.bin/azurite-blob");
            // Its data goes to a new temporary folder, so blobs from earlier test runs are not
            // seen.
            _azurite = Phone.Start(bin, $"--blobHost 127.0.0.1 --blobPort {Port} --location {Phone.TempDir("azurite")} --skipApiVersionCheck --silent --disableTelemetry", null, null);
            // Stops the emulator's process tree when the test process exits.
            AppDomain.CurrentDomain.ProcessExit += (a, b) => Phone.Stop(_azurite);
            Phone.WaitForPort(Port);
        }
    }

    // The API stand-in with a fresh seed, and the device console that runs the app against it.
    public sealed class Phone : IDisposable
    {
        public static readonly string Root = FindRoot();
        /// <summary>
        /// A new temporary folder for each Phone holds the device's files and preferences across
        /// its runs.
        /// </summary>
        public readonly string Data = TempDir("device");
        public readonly string Api;
        private readonly Storage _storage;
        private readonly Process _api;
        // The device's environment beyond the API and storage settings, or in their place (a culture, a refused storage).
        public readonly Dictionary<string, string> Env = new Dictionary<string, string>();

        public Phone()
        {
            var storage = _storage = Storage.Instance;
            var port = FreePort();
            Api = $"http://127.0.0.1:{port}/";
            // Runs the API from its own folder and points it at the shared storage.
            _api = Start("dotnet", $"{Path.Combine(Root, "stubs/Api/bin/Debug/net10.0/SolmeMex.Api.dll")} --urls http://127.0.0.1:{port}",
                Path.Combine(Root, "stubs/Api"), new Dictionary<string, string> { ["SOLMEMEX_STORAGE"] = storage.ConnectionString });
            // Returns only once the API accepts connections, or throws after about 30 seconds.
            WaitForPort(port);
        }

        /// <summary>
        /// Only the API process is stopped; the shared storage keeps running.
        /// </summary>
        public void Dispose() => Stop(_api);

        // Stops the API stand-in (the device then cannot reach it).
        public void StopApi() => Stop(_api);

        // Runs the app on the device with these console commands; answers what the console printed.
        public string Run(params string[] commands)
        {
            // Entries in Env are applied after these two, so they can replace them.
            var env = new Dictionary<string, string> { ["SOLMEMEX_API"] = Api, ["SOLMEMEX_STORAGE"] = _storage.ConnectionString };
            foreach (var pair in Env)
            {
                env[pair.Key] = pair.Value;
            }
            var device = Start("dotnet", $"{Path.Combine(Root, "stubs/Device/bin/Debug/net10.0/Device.dll")} --data {Data}", Root, env, true);
            // Reading starts before any command is written, so the device cannot stall on a full
            // output pipe while input is being sent.
            var output = device.StandardOutput.ReadToEndAsync();
            foreach (var command in commands)
            {
                device.StandardInput.WriteLine(command);
            }
            // Closing input marks the end of the script, after which the device is expected to
            // finish.
            device.StandardInput.Close();
            // If the output is not complete within three minutes, the device process tree is
            // killed and the run fails with the output read.
            if (!output.Wait(TimeSpan.FromMinutes(3)))
            {
                Stop(device);
                throw new TimeoutException("device did not finish: " + output.Result);
            }
            device.WaitForExit();
            return output.Result;
        }

        // The screen printed after the last command that starts with this text.
        public static string After(string transcript, string command)
        {
            // LastIndexOf makes a repeated command resolve to its final run, and the match is on a
            // prefix, so an echoed command with longer text also matches.
            var at = transcript.LastIndexOf("> " + command, StringComparison.Ordinal);
            Assert.True(at >= 0, $"no '{command}' in:\n{transcript}");
            // The screen ends at the next echoed command or at the end of the transcript.
            var next = transcript.IndexOf("\n> ", at + 2, StringComparison.Ordinal);
            return next < 0 ? transcript.Substring(at) : transcript.Substring(at, next - at);
        }

        // What the API holds now, as the given user sees it.
        public JToken Get(string path, string user = "driver", string password = "pass1")
        {
            // Each call logs in afresh and sends the returned access token as a bearer header.
            using var client = new HttpClient { BaseAddress = new Uri(Api) };
            var login = client.PostAsync("api/account/login", new StringContent(
                JsonConvert.SerializeObject(new { Username = user, Password = password }), Encoding.UTF8, "application/json")).Result;
            var token = JObject.Parse(login.Content.ReadAsStringAsync().Result)["access_token"].ToString();
            client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);
            return JToken.Parse(client.GetStringAsync(path).Result);
        }

        public static byte[] Download(string url)
        {
            using var client = new HttpClient();
            return client.GetByteArrayAsync(url).Result;
        }

        internal static string FindRoot()
        {
            // Walks up from the test binaries to the folder holding the solution file; TrimEnd
            // keeps GetDirectoryName from returning the same folder when the path ends in a slash.
            var dir = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "SolmeMex.sln")))
            {
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            }
            return dir;
        }

        internal static string TempDir(string name) => Directory.CreateTempSubdirectory("solmemex-" + name).FullName;

        internal static int FreePort()
        {
            // Port 0 lets the system choose a free loopback port, and the listener is stopped at
            // once so a child process can bind it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        internal static void WaitForPort(int port)
        {
            // 300 tries 100 ms apart make about 30 seconds.
            for (var i = 0; i < 300; i++)
            {
                try
                {
                    using var client = new TcpClient("127.0.0.1", port);
                    return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            throw new TimeoutException("nothing listens on " + port);
        }

        internal static Process Start(string file, string args, string dir, Dictionary<string, string> env, bool input = false)
        {
            // Input and output are redirected only when input is true, as for the device;
            // UseShellExecute must be false for redirection and for the environment settings, and
            // a null folder means Root.
            var info = new ProcessStartInfo(file, args)
            {
                RedirectStandardInput = input,
                RedirectStandardOutput = input,
                UseShellExecute = false,
                WorkingDirectory = dir ?? Root
            };
            foreach (var pair in env ?? new Dictionary<string, string>())
            {
                info.Environment[pair.Key] = pair.Value;
            }
            return Process.Start(info);
        }

        internal static void Stop(Process process)
        {
            try
            {
                // Kills the whole process tree and waits for it; an InvalidOperationException from
                // either call is swallowed.
                process.Kill(true);
                process.WaitForExit();
            }
            catch (InvalidOperationException)
            {
            }
        }
    }
}
