/*
 * Checks whether an installed application is out of date and, if so, replaces its executable and
 * relaunches it. Main reads the install directory and two timestamps from HKLM, POSTs an empty
 * form to the update endpoint and parses the JSON reply into UpdateData. It then compares the
 * server timestamps with the local ones. If either server timestamp is later, it deletes the old
 * executable, downloads the new one to the same path, writes the server values back to the
 * registry, and starts it. A failure at any stage shows a message box and ends the run.
 */
using System;
using System.Linq;
using System.Text;
using System.Net;
using System.IO;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using Microsoft.Win32;
using System.Diagnostics;

namespace Updater
{
	public static class WebRequestExtensions
	{
		/// <summary>
		/// Streams the response body into fileName in 1 KB chunks, creating or truncating the file.
		/// All three streams are disposed even if a read or write throws.
		/// </summary>
		public static void DownloadFileTo(this WebRequest request, string fileName)
		{
			using (WebResponse response = request.GetResponse())
			using (Stream inputStream = response.GetResponseStream())
			using (FileStream outputStream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
			{
				int i;
				byte[] buffer = new byte[1024];
				// Read returns 0 only at end of stream, and a short read writes only the i bytes
				// actually received.
				while ((i = inputStream.Read(buffer, 0, buffer.Length)) > 0)
				{
					outputStream.Write(buffer, 0, i);
				}
			}
		}

	}
	class Program
	{
		private const string DLURL = "https://updates.example/updater/v2/SeoComposer.exe";
		private const string UPDATEURL = "http://updates.example/updatev2.php";
		private const string RegistryPath = "SOFTWARE\\ValtaFen\\SEOComposer";

		/// <summary>
		/// Expects at least six slash-separated integers in year, month, day, hour, minute, second
		/// order, and extra parts are ignored. Fewer parts or non-numeric text throws, and Main's
		/// outer handler catches it.
		/// </summary>
		private static DateTime ParseDate(string value)
		{
			string[] parts = value.Split('/');
			return new DateTime(Convert.ToInt32(parts[0]), Convert.ToInt32(parts[1]), Convert.ToInt32(parts[2]),
				Convert.ToInt32(parts[3]), Convert.ToInt32(parts[4]), Convert.ToInt32(parts[5]));
		}

		/// <summary>
		/// Quotes value by the Windows command-line rule, where backslashes are literal unless they
		/// precede a quote. A run of n backslashes before an embedded quote becomes 2n+1, and a
		/// trailing run is doubled. Example: a\"b becomes "a\\\"b", and C:\dir\ becomes "C:\dir\\".
		/// </summary>
		private static string QuoteArgument(string value)
		{
			StringBuilder quoted = new StringBuilder("\"");
			int backslashes = 0;
			foreach (char ch in value) {
				if (ch == '\\') {
					backslashes++;
					// Backslashes are held back until the next character decides how many to emit.
					continue;
				}
				quoted.Append('\\', ch == '"' ? backslashes * 2 + 1 : backslashes);
				quoted.Append(ch);
				backslashes = 0;
			}
			quoted.Append('\\', backslashes * 2);
			quoted.Append('"');
			return quoted.ToString();
		}

		private static void Main(string[] args)
		{
			string update = "";
			string forceUpdate = "";
			string exePath = "";
			RegistryKey key = null;
			try {
				key = Registry.LocalMachine.OpenSubKey(RegistryPath, false);
				// A missing key means there is nothing to update, so the updater exits without a
				// message.
				if (key == null) {
					return;
				}
				string version = (string)key.GetValue("version");
				exePath = (string)key.GetValue("InstallationDirectory") + "\\SeoComposer.exe";
				update = (string)key.GetValue("update");
				forceUpdate = (string)key.GetValue("forceUpdate");
			} catch (Exception) {
				MessageBox.Show("アップデートに失敗しました。再度、アップデートを行ってください。ERROR[レジストリ異常]");
				return;
			} finally {
				if (key != null) {
					key.Close();
				}
			}

			Stream responseStream = null;
			StreamReader reader = null;
			string json = "";
			try {
				// Sends the POST body without first waiting for a 100-Continue reply from the
				// server.
				ServicePointManager.Expect100Continue = false;
				WebRequest request = WebRequest.Create(UPDATEURL);
				request.Method = "POST";
				request.Timeout = 5000;
				request.ContentType = "application/x-www-form-urlencoded";
				string postData = "";
				Stream requestStream = request.GetRequestStream();
				StreamWriter writer = new StreamWriter(requestStream);
				writer.Write(postData);
				writer.Close();
				WebResponse response = request.GetResponse();
				responseStream = response.GetResponseStream();
				// The reply body is decoded as Shift-JIS text.
				reader = new StreamReader(responseStream, Encoding.GetEncoding("SHIFT-JIS"));
				json = reader.ReadToEnd();
			} catch (Exception) {
				MessageBox.Show("アップデートに失敗しました。再度、アップデートを行ってください。ERROR[アップデート情報取得失敗]");
				return;
			} finally {
				if (reader != null) {
					reader.Close();
				}
				if (responseStream != null) {
					responseStream.Close();
				}
			}

			try {
				DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(UpdateData));
				// Re-encodes the text as UTF-16, which the JSON serializer detects from the bytes.
				MemoryStream jsonStream = new MemoryStream(Encoding.Unicode.GetBytes(json));
				UpdateData data = (UpdateData)serializer.ReadObject(jsonStream);

				DateTime serverForceUpdate = ParseDate(data.forceUpdate);
				DateTime serverUpdate = ParseDate(data.update);
				DateTime localForceUpdate = ParseDate(forceUpdate);
				DateTime localUpdate = ParseDate(update);

				// An update runs when either server timestamp is strictly later than its local
				// counterpart.
				if (localForceUpdate.CompareTo(serverForceUpdate) < 0 || localUpdate.CompareTo(serverUpdate) < 0) {
					try {
						// Retries the delete, ignoring errors, until the file is gone or 100000
						// attempts pass, which waits out a still-running old executable.
						for (int i = 0; File.Exists(exePath) && i < 100000; i++) {
							try {
								File.Delete(exePath);
							} catch (Exception) {
							}
						}
						ServicePointManager.Expect100Continue = false;
						WebRequest.Create(DLURL).DownloadFileTo(exePath);

						// The earlier key was already closed, so this reset keeps the finally
						// block from closing it again.
						key = null;
						try {
							key = Registry.LocalMachine.CreateSubKey(RegistryPath);
							key.SetValue("version", data.version);
							key.SetValue("update", data.update);
							key.SetValue("forceUpdate", data.forceUpdate);
						} catch (Exception ex) {
							MessageBox.Show("アップデーターのエラーが発生しました。お手数ですが、販売者までお問い合わせください。ERROR[" + ex.Message + "]TRACE[" + ex.StackTrace + "]");
						} finally {
							if (key != null) {
								key.Close();
							}
						}

						ProcessStartInfo startInfo = new ProcessStartInfo();
						startInfo.FileName = exePath;
						startInfo.CreateNoWindow = true;
						// CreateNoWindow takes effect only when UseShellExecute is false.
						startInfo.UseShellExecute = false;
						startInfo.WindowStyle = ProcessWindowStyle.Hidden;
						// Arguments are forwarded only when exactly three were received; otherwise
						// the application starts with none.
						if (args.Length == 3) {
							startInfo.Arguments = QuoteArgument(args[0]) + " " + QuoteArgument(args[1]) + " " + QuoteArgument(args[2]);
						}
						Process.Start(startInfo);
					} catch (Exception ex) {
						Console.WriteLine("error:{0}", ex.Message);
						MessageBox.Show("e:" + ex.Message + " path:" + exePath);
					}
				} else {
					MessageBox.Show("SEO Composerは最新版です。");
				}
			} catch (Exception) {
				MessageBox.Show("アップデートに失敗しました。再度、アップデートを行ってください。");
			}
		}
	}

	/// <summary>
	/// The server reply's shape, where update and forceUpdate must be in the format ParseDate
	/// expects.
	/// </summary>
	[DataContract]
	public class UpdateData
	{
		[DataMember]
		public string update { get; set; }

		[DataMember]
		public string forceUpdate { get; set; }

		[DataMember]
		public string version { get; set; }
	}
}
