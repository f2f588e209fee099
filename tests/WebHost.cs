/*
 * Runs the web tests against a live server and posts pages the way a browser would. WebHostFixture
 * checks whether the base URL answers and, if not, starts start-web.sh from the repository root
 * and polls until it does. The "web" collection shares that fixture among its test classes.
 * WebPage fetches a page, collects the first form's fields into name/value pairs, and posts them.
 * Each post returns a new WebPage that shares the same cookies, so session state carries over
 * while earlier pages stay readable.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
	/// <summary>Starts start-web.sh from the repository root when the base URL does not answer; stops it on Dispose.</summary>
	public class WebHostFixture : IDisposable
	{
		/// <summary>
		/// WEB_BASE_URL overrides the address; the trailing slash is trimmed so paths beginning
		/// with "/" can be appended.
		/// </summary>
		public static readonly string BaseUrl = (Environment.GetEnvironmentVariable("WEB_BASE_URL") ?? "http://127.0.0.1:8089").TrimEnd('/');
		/// <summary>
		/// Stays null when a server was already answering, so Dispose leaves that server alone.
		/// </summary>
		private Process host;

		public WebHostFixture()
		{
			if (Answers())
			{
				return;
			}
			string root = AppDomain.CurrentDomain.BaseDirectory;
			// Climbs from the test binary until a folder holds start-web.sh; the trim uses '/',
			// the Unix separator.
			while (!File.Exists(Path.Combine(root, "start-web.sh")))
			{
				root = Path.GetDirectoryName(root.TrimEnd('/'));
			}
			ProcessStartInfo info = new ProcessStartInfo("bash", "start-web.sh");
			info.WorkingDirectory = root;
			info.UseShellExecute = false;
			info.RedirectStandardOutput = true;
			// The script is told the port of the base URL, 8089 when no override is set.
			info.EnvironmentVariables["WEB_PORT"] = new Uri(BaseUrl).Port.ToString();
			host = Process.Start(info);
			// Output is redirected and read asynchronously with an empty handler so the pipe is
			// drained and a full buffer cannot block the script.
			host.OutputDataReceived += delegate { };
			host.BeginOutputReadLine();
			// At most 120 polls 500 ms apart, about a minute plus request timeouts; if the server
			// never answers, the constructor returns anyway and requests fail in the tests.
			for (int i = 0; i < 120 && !Answers(); i++)
			{
				System.Threading.Thread.Sleep(500);
			}
		}

		/// <summary>
		/// Any response, or an error response below 500, counts as up, so a 404 at the root still
		/// means the server listens.
		/// </summary>
		private static bool Answers()
		{
			try
			{
				HttpWebRequest request = (HttpWebRequest)WebRequest.Create(BaseUrl + "/");
				request.Timeout = 2000;
				request.GetResponse().Close();
				return true;
			}
			catch (WebException e)
			{
				// nginx answers 502 until the FastCGI server listens
				return e.Response != null && (int)((HttpWebResponse)e.Response).StatusCode < 500;
			}
		}

		public void Dispose()
		{
			// Only a host this fixture started is stopped.
			if (host != null && !host.HasExited)
			{
				// SIGTERM, so the script's trap stops nginx and the FastCGI server
				Process.Start("kill", host.Id.ToString()).WaitForExit();
				// Waits up to ten seconds for the script to end after the signal.
				host.WaitForExit(10000);
			}
		}
	}

	[CollectionDefinition("web")]
	public class WebCollection : ICollectionFixture<WebHostFixture>
	{
	}

	/// <summary>One fetched page; PostBack and Click post its first form and keep its cookies.</summary>
	public class WebPage
	{
		/// <summary>
		/// An attribute value may be double-quoted, single-quoted or bare, captured in groups 2, 3
		/// or 4.
		/// </summary>
		private static readonly Regex Attr = new Regex("([\\w:-]+)\\s*=\\s*(?:\"([^\"]*)\"|'([^']*)'|([^\\s>]+))");
		/// <summary>
		/// Singleline lets select and textarea matches span lines, through to their closing tags.
		/// </summary>
		private static readonly Regex Field = new Regex("<input\\b[^>]*>|<select\\b[^>]*>.*?</select>|<textarea\\b[^>]*>.*?</textarea>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
		/// <summary>
		/// Shared by every page posted from the one Open created, so the server's session cookies
		/// persist.
		/// </summary>
		private readonly CookieContainer cookies;
		public string Url { get; private set; }
		public string Html { get; private set; }
		public string ContentType { get; private set; }
		public string ContentDisposition { get; private set; }

		private WebPage(CookieContainer cookies)
		{
			this.cookies = cookies;
		}

		public static WebPage Open(string path)
		{
			// Each Open starts a new cookie container, and with it a new session.
			return new WebPage(new CookieContainer()).Send(WebHostFixture.BaseUrl + path, null);
		}

		/// <summary>
		/// The form's fields go first, then the event target and argument, then extra name,value
		/// pairs; Post keeps the last value given for a repeated name.
		/// </summary>
		public WebPage PostBack(string eventTarget, string eventArgument, params string[] extraNameValuePairs)
		{
			List<string> pairs = Inputs(null);
			pairs.AddRange(new string[] { "__EVENTTARGET", eventTarget, "__EVENTARGUMENT", eventArgument });
			pairs.AddRange(extraNameValuePairs);
			return Post(pairs);
		}

		/// <summary>
		/// Only the submit button named submitName is posted, as a browser posts just the clicked
		/// button.
		/// </summary>
		public WebPage Click(string submitName)
		{
			return Post(Inputs(submitName));
		}

		/// <summary>
		/// A repeated name keeps its first position but takes its last value: a hidden
		/// __EVENTTARGET "" followed by __EVENTTARGET "g" posts once as "g".
		/// </summary>
		private WebPage Post(List<string> pairs)
		{
			Dictionary<string, string> values = new Dictionary<string, string>();
			List<string> order = new List<string>();
			for (int i = 0; i < pairs.Count; i += 2)
			{
				if (!values.ContainsKey(pairs[i]))
				{
					order.Add(pairs[i]);
				}
				values[pairs[i]] = pairs[i + 1];
			}
			StringBuilder body = new StringBuilder();
			foreach (string name in order)
			{
				// A null value, such as a null event argument, is posted as empty.
				body.Append(body.Length > 0 ? "&" : "").Append(Uri.EscapeDataString(name)).Append('=').Append(Uri.EscapeDataString(values[name] ?? ""));
			}
			Match action = Regex.Match(FirstForm(), "<form\\b[^>]*>", RegexOptions.IgnoreCase);
			// A relative action is resolved against this page's URL; with no form or no action the
			// post goes back to Url.
			string target = Attrs(action.Value).TryGetValue("action", out string a) ? new Uri(new Uri(Url), a).ToString() : Url;
			// A new page is returned, leaving this one unchanged so a test can post twice from it.
			return new WebPage(cookies).Send(target, body.ToString());
		}

		private WebPage Send(string url, string body)
		{
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
			request.CookieContainer = cookies;
			// GET when body is null, POST of the form-encoded body otherwise.
			request.Timeout = 120000;
			if (body != null)
			{
				request.Method = "POST";
				request.ContentType = "application/x-www-form-urlencoded";
				byte[] bytes = Encoding.UTF8.GetBytes(body);
				using (Stream stream = request.GetRequestStream())
				{
					stream.Write(bytes, 0, bytes.Length);
				}
			}
			HttpWebResponse response;
			try
			{
				response = (HttpWebResponse)request.GetResponse();
			}
			catch (WebException e)
			{
				if (e.Response == null)
				{
					throw;
				}
				response = (HttpWebResponse)e.Response;
			}
			using (response)
			using (StreamReader reader = new StreamReader(response.GetResponseStream()))
			{
				// ResponseUri is the address after redirects, and the next post resolves its
				// action against it.
				Url = response.ResponseUri.ToString();
				ContentType = response.ContentType;
				ContentDisposition = response.Headers["Content-Disposition"];
				Html = reader.ReadToEnd();
			}
			return this;
		}

		private string FirstForm()
		{
			// Only the first form is posted, up to its first </form>.
			return Regex.Match(Html, "<form\\b.*?</form>", RegexOptions.IgnoreCase | RegexOptions.Singleline).Value;
		}

		/// <summary>Name,value pairs of the first form's fields as a browser would post them.</summary>
		private List<string> Inputs(string clicked)
		{
			List<string> pairs = new List<string>();
			foreach (Match m in Field.Matches(FirstForm()))
			{
				// The opening tag, up to its first '>'.
				string tag = m.Value.Substring(0, m.Value.IndexOf('>') + 1);
				Dictionary<string, string> at = Attrs(tag);
				if (!at.TryGetValue("name", out string name))
				{
					continue;
				}
				// For select and textarea the six letters after '<' give "select" or "textar"; an
				// input without type is text.
				string kind = tag.StartsWith("<input", StringComparison.OrdinalIgnoreCase) ? (at.TryGetValue("type", out string t) ? t.ToLowerInvariant() : "text") : tag.Substring(1, 6).ToLowerInvariant();
				// A checkbox or radio with no value posts "on".
				string value = at.TryGetValue("value", out string v) ? v : kind == "checkbox" || kind == "radio" ? "on" : "";
				if (kind == "select")
				{
					MatchCollection options = Regex.Matches(m.Value, "<option\\b[^>]*>", RegexOptions.IgnoreCase);
					value = null;
					foreach (Match o in options)
					{
						Dictionary<string, string> oa = Attrs(o.Value);
						// The first option is taken unless a later one is selected; the last
						// selected wins, and a select with no options is skipped.
						if (value == null || oa.ContainsKey("selected"))
						{
							value = oa.TryGetValue("value", out string ov) ? ov : "";
						}
					}
					if (value == null)
					{
						continue;
					}
				}
				else if (kind == "textar")
				{
					// Cuts the opening tag and the 11-character "</textarea>", then decodes
					// entities.
					value = WebUtility.HtmlDecode(m.Value.Substring(tag.Length, m.Value.Length - tag.Length - 11));
				}
				else if ((kind == "checkbox" || kind == "radio") && !at.ContainsKey("checked") || (kind == "submit" || kind == "image" || kind == "button" || kind == "file") && name != clicked)
				{
					continue;
				}
				pairs.Add(name);
				pairs.Add(value);
			}
			return pairs;
		}

		private static Dictionary<string, string> Attrs(string tag)
		{
			Dictionary<string, string> at = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			foreach (Match m in Attr.Matches(Regex.Replace(tag, "^<\\w+", "")))
			{
				// Entities in values are decoded, and a repeated attribute keeps its last value.
				at[m.Groups[1].Value] = WebUtility.HtmlDecode(m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Success ? m.Groups[3].Value : m.Groups[4].Value);
			}
			// Bare checked or selected are found after quoted values are removed, so these words
			// inside a value do not count; they are stored as empty when absent.
			foreach (Match m in Regex.Matches(Regex.Replace(tag, "(?:\"[^\"]*\"|'[^']*')", ""), "\\s(checked|selected)\\b", RegexOptions.IgnoreCase))
			{
				if (!at.ContainsKey(m.Groups[1].Value))
				{
					at[m.Groups[1].Value] = "";
				}
			}
			return at;
		}
	}
}
