// Stand-in for the NETFILE web service, which cannot be reached here. It listens on http://127.0.0.1:<port>/
// (port: first argument, default 8413) and takes a return by HTTP POST: the text of TaxProcessor.GenNetfileData,
// one "key,value" line each (identification keys SIN, LNAME, FNAME, DOB, ADDR, CITY, PROV, PC; T1 lines by number).
// It checks the SIN (Luhn), the names, the date of birth, the address and the lines 150, 260, 435 and 484 or 485,
// and answers "OK <confirmation>" (made from a hash of the SIN and the data) or "ERRORS" then one error a line.
// A SIN it has accepted once is refused afterwards (the return was already filed), as long as it runs.
// It stands in for Revenu Québec's service too: on the path /tp1/ it takes a Québec resident's TP-1 (the text of
// GenNetfileData(true): identification, then the TP-1 lines by number), checks it the same way with the lines
// 199, 275, 450 and 474 or 475, and answers likewise; a TP-1 is refused once one was accepted for its SIN.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace NetfileService
{
	public class NetfileServer
	{
		HttpListener listener;
		readonly Dictionary<string, string> filed = new Dictionary<string, string>();

		/// <summary>
		/// Starts serving on 127.0.0.1:port, in the background.
		/// </summary>
		public static NetfileServer Start(int port)
		{
			NetfileServer s = new NetfileServer();
			s.listener = new HttpListener();
			s.listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			s.listener.Start();
			new Thread(s.Serve) { IsBackground = true }.Start();
			return s;
		}

		public void Stop()
		{
			listener.Close();
		}

		void Serve()
		{
			while (true)
			{
				HttpListenerContext ctx;
				try
				{
					ctx = listener.GetContext();
				}
				catch (Exception)
				{
					return;
				}
				string data;
				using (StreamReader rd = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
				{
					data = rd.ReadToEnd();
				}
				bool tp1 = ctx.Request.Url.AbsolutePath.StartsWith("/tp1");
				string text = Answer(data, tp1), sin = (tp1 ? "TP1 " : "") + SinOf(data), conf;
				lock (filed)
				{
					if (text.StartsWith("OK ")  &&  filed.TryGetValue(sin, out conf))
					{
						text = "ERRORS\nA " + (tp1 ? "TP-1" : "return") + " for SIN " + SinOf(data) + " was already filed (confirmation " + conf + ")\n";
					}
					else if (text.StartsWith("OK "))
					{
						filed[sin] = text.Substring(3).Trim();
					}
				}
				byte[] answer = Encoding.UTF8.GetBytes(text);
				ctx.Response.ContentType = "text/plain; charset=utf-8";
				ctx.Response.OutputStream.Write(answer, 0, answer.Length);
				ctx.Response.Close();
			}
		}

		/// <summary>
		/// The answer to a return (with <paramref name="tp1"/> a TP-1): "OK " and its confirmation number, or "ERRORS" and the errors found.
		/// </summary>
		public static string Answer(string data, bool tp1 = false)
		{
			string[] ln = tp1 ? new[] { "199", "275", "450", "474", "475" } : new[] { "150", "260", "435", "484", "485" };
			Dictionary<string, string> v = Values(data);
			List<string> errors = new List<string>();
			string sin = Get(v, "SIN");
			if (!LuhnValid(sin))
			{
				errors.Add("Social insurance number missing or not valid: " + sin);
			}
			foreach (string[] k in new string[][] { new[] { "LNAME", "Last name" }, new[] { "FNAME", "First name" }, new[] { "ADDR", "Address" },
				new[] { "CITY", "City" }, new[] { "PROV", "Province" }, new[] { "PC", "Postal code" }, new[] { ln[0], "Line " + ln[0] }, new[] { ln[1], "Line " + ln[1] }, new[] { ln[2], "Line " + ln[2] } })
			{
				if (Get(v, k[0]).Length == 0)
				{
					errors.Add(k[1] + " missing");
				}
			}
			DateTime dob;
			if (!DateTime.TryParseExact(Get(v, "DOB"), "yyyyMMdd", null, System.Globalization.DateTimeStyles.None, out dob))
			{
				errors.Add("Date of birth missing or not valid");
			}
			if (Get(v, ln[3]).Length == 0  &&  Get(v, ln[4]).Length == 0)
			{
				errors.Add("Line " + ln[3] + " or " + ln[4] + " missing");
			}
			if (errors.Count > 0)
			{
				return "ERRORS\n" + string.Join("\n", errors.ToArray()) + "\n";
			}
			using (SHA1 sha = SHA1.Create())
			{
				byte[] h = sha.ComputeHash(Encoding.UTF8.GetBytes(sin + "\n" + data));
				return "OK " + BitConverter.ToString(h, 0, 4).Replace("-", "") + "\n";
			}
		}

		static Dictionary<string, string> Values(string data)
		{
			Dictionary<string, string> v = new Dictionary<string, string>();
			foreach (string line in data.Split('\n'))
			{
				int i = line.IndexOf(',');
				if (i > 0)
				{
					v[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
				}
			}
			return v;
		}

		static string SinOf(string data)
		{
			return Get(Values(data), "SIN");
		}

		static string Get(Dictionary<string, string> v, string key)
		{
			string s;
			return v.TryGetValue(key, out s) ? s : string.Empty;
		}

		/// <summary>
		/// True for nine digits whose Luhn sum is a multiple of 10.
		/// </summary>
		public static bool LuhnValid(string sin)
		{
			if (sin.Length != 9)
			{
				return false;
			}
			int sum = 0;
			for (int i = 0; i < 9; i++)
			{
				if (!char.IsDigit(sin[i]))
				{
					return false;
				}
				int d = (sin[i] - '0') * (i % 2 == 1 ? 2 : 1);
				sum += d > 9 ? d - 9 : d;
			}
			return sum % 10 == 0;
		}

		static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 8413;
			Start(port);
			Console.WriteLine("NETFILE stand-in listening on http://127.0.0.1:" + port + "/ (Ctrl-C stops it)");
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
