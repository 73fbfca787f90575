// Stands in for the game's server: sign-in, coupons and Android purchase validation over HTTP on 127.0.0.1.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace GameServer
{
	public class Server : IDisposable
	{
		static readonly string[] CouponFields = { "Gold", "MagicStone", "SwordMaterial", "ArmorMaterial", "ShieldMaterial", "HelmetMaterial", "AutoSkillBuff", "AutoBlessBuff", "AutoHealBuff", "GameSpeed", "GoldBuff", "Wave" };
		public const string MarketURL = "market://details?id=com.example.heroprotect";

		HttpListener listener;
		Thread thread;
		Dictionary<string, long[]> coupons = new Dictionary<string, long[]>();

		public int Port { get; private set; }
		public string Url { get { return "http://127.0.0.1:" + Port + "/"; } }
		public string LatestVersion = "1.0.0";
		// uuid -> last push token sent to sign/sign
		public ConcurrentDictionary<string, string> PushTokens = new ConcurrentDictionary<string, string>();
		// purchase tokens marked by iap/android/consume
		public ConcurrentDictionary<string, bool> ConsumedTokens = new ConcurrentDictionary<string, bool>();
		// "METHOD path" of every request, in order
		public ConcurrentQueue<string> Requests = new ConcurrentQueue<string>();

		public Server(int port, string couponFile = null)
		{
			if (port == 0)
			{
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			Port = port;
			foreach (string line in File.ReadAllLines(couponFile ?? Path.Combine(Path.GetDirectoryName(typeof(Server).Assembly.Location), "coupons.txt")))
			{
				string[] parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				if (parts.Length != CouponFields.Length + 1 || parts[0].StartsWith("#"))
					continue;
				long[] values = new long[CouponFields.Length];
				for (int i = 0; i < values.Length; i++)
					values[i] = long.Parse(parts[i + 1]);
				coupons[parts[0]] = values;
			}
		}

		public void Start()
		{
			listener = new HttpListener();
			listener.Prefixes.Add(Url);
			listener.Start();
			thread = new Thread(Loop);
			thread.IsBackground = true;
			thread.Start();
		}

		public void Stop()
		{
			if (listener == null)
				return;
			listener.Close();
			listener = null;
			thread.Join();
		}

		public void Dispose()
		{
			Stop();
		}

		void Loop()
		{
			HttpListener l = listener;
			while (true)
			{
				HttpListenerContext context;
				try
				{
					context = l.GetContext();
				}
				catch (Exception)
				{
					return;
				}
				int status = 200;
				string answer;
				try
				{
					answer = Handle(context.Request);
					if (answer == null)
						status = 404;
				}
				catch (Exception e)
				{
					status = 500;
					answer = e.Message;
				}
				byte[] bytes = Encoding.UTF8.GetBytes(answer ?? "Not Found");
				context.Response.StatusCode = status;
				context.Response.ContentType = status == 200 ? "application/json" : "text/plain";
				context.Response.ContentLength64 = bytes.Length;
				context.Response.OutputStream.Write(bytes, 0, bytes.Length);
				context.Response.Close();
			}
		}

		string Handle(HttpListenerRequest request)
		{
			string path = request.Url.AbsolutePath.Trim('/');
			Requests.Enqueue(request.HttpMethod + " " + path);
			Dictionary<string, object> answer = new Dictionary<string, object>();
			if (request.HttpMethod == "POST" && (path == "sign/sign" || path == "sign/coupon"))
			{
				JsonElement body;
				using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
					body = JsonDocument.Parse(reader.ReadToEnd()).RootElement;
				if (path == "sign/sign")
				{
					PushTokens[Text(body, "uuid")] = Text(body, "token");
					if (CompareVersion(Text(body, "AppVersion"), LatestVersion) >= 0)
						answer["result"] = 0;
					else
					{
						answer["result"] = 1;
						answer["marketURL"] = MarketURL;
					}
				}
				else
				{
					long[] values;
					if (coupons.TryGetValue(Text(body, "CouponCode"), out values))
					{
						answer["result"] = 1;
						for (int i = 0; i < values.Length; i++)
							answer[CouponFields[i]] = values[i];
					}
					else
						answer["result"] = -2;
				}
			}
			else if (request.HttpMethod == "GET" && path == "iap/android/validation")
			{
				string token = request.QueryString["purchaseToken"] ?? "";
				int code;
				int.TryParse(request.QueryString["validationCode"], out code);
				answer["status"] = token != "" && !string.IsNullOrEmpty(request.QueryString["productId"]) ? 1 : 0;
				answer["consumption"] = ConsumedTokens.ContainsKey(token) ? 1 : 0;
				answer["purchaseToken"] = token;
				answer["validationCode"] = code ^ 0x781C2E63;
			}
			else if (request.HttpMethod == "GET" && path == "iap/android/consume")
			{
				string token = request.QueryString["purchaseToken"] ?? "";
				ConsumedTokens[token] = true;
				answer["result"] = 1;
				answer["purchaseToken"] = token;
			}
			else
				return null;
			return JsonSerializer.Serialize(answer);
		}

		static string Text(JsonElement body, string name)
		{
			JsonElement value;
			if (!body.TryGetProperty(name, out value) || value.ValueKind == JsonValueKind.Null)
				return "";
			return value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText();
		}

		// Numeric dotted compare; missing parts count as 0.
		public static int CompareVersion(string a, string b)
		{
			string[] x = a.Split('.');
			string[] y = b.Split('.');
			for (int i = 0; i < Math.Max(x.Length, y.Length); i++)
			{
				int p = 0, q = 0;
				if (i < x.Length)
					int.TryParse(x[i], out p);
				if (i < y.Length)
					int.TryParse(y[i], out q);
				if (p != q)
					return p < q ? -1 : 1;
			}
			return 0;
		}
	}
}
