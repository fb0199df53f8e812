// Stand-in for the two servers the app calls: the customer (loyalty) API at api.clienttoolbox.com
// and the rewards portal at www.rewards-portal.example. It answers from its data file, keeping
// changes in memory. Usage: dotnet run --project stubs/Server [DATA.xml] [ADDRESS:PORT]
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

var here = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "..", "..", ".."));
var server = new Server.PortalServer(args.Length > 0 ? args[0] : Path.Combine(here, "data.xml"), args.Length > 1 ? args[1] : "127.0.0.1:5080");
server.Start();
Console.WriteLine("listening on " + server.Address);
Thread.Sleep(Timeout.Infinite);

namespace Server
{
	public sealed class PortalServer : IDisposable
	{
		public const string Baby = "1334510611625117";
		public readonly XElement Data;
		public readonly string Address;
		readonly string pictures;
		readonly HttpListener listener = new HttpListener();

		public PortalServer(string dataFile, string address)
		{
			Data = XElement.Load(dataFile);
			pictures = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(dataFile)), "pictures");
			Address = address;
			listener.Prefixes.Add("http://" + address + "/");
		}

		public void Start()
		{
			listener.Start();
			new Thread(() =>
			{
				while (listener.IsListening)
				{
					HttpListenerContext context;
					try { context = listener.GetContext(); } catch (HttpListenerException) { return; } catch (ObjectDisposedException) { return; }
					int status = 200;
					byte[] body;
					lock (Data)
						try { body = Answer(context.Request.Url.AbsolutePath, context.Request.QueryString, ref status); }
						catch (Exception e) { status = 500; body = Encoding.UTF8.GetBytes(e.Message); }
					try
					{
						context.Response.StatusCode = status;
						context.Response.OutputStream.Write(body);
						context.Response.Close();
					}
					catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is IOException) { }
				}
			}) { IsBackground = true }.Start();
		}

		public void Dispose() => listener.Close();

		XElement Member(string card) => Data.Elements("member").FirstOrDefault(m => card != null && (string)m.Attribute("card") == card);

		static XElement Campaign(XElement member, string id) => member.Elements("campaign").First(c => (string)c.Attribute("id") == id);

		static byte[] Text(string s) => Encoding.UTF8.GetBytes(s);

		static byte[] Response(string status, params object[] content) => Text(new XElement("response", new XAttribute("status", status), content).ToString());

		byte[] Answer(string path, NameValueCollection q, ref int status)
		{
			if (path == "/")
				return Customer(q);
			if (path.StartsWith("/pictures/") && File.Exists(Path.Combine(pictures, Path.GetFileName(path))))
				return File.ReadAllBytes(Path.Combine(pictures, Path.GetFileName(path)));
			if (path == "/app/app_get_inbox.php")
			{
				var messages = Data.Elements("message").ToList();
				return Text(messages.Count + "<br>" + string.Concat(messages.Select(m => string.Concat(new[] { "id", "text", "", "picture", "subject", "date" }
					.Select(a => (a == "" ? "" : (string)m.Attribute(a)) + "<br>")))));
			}
			var member = Member(q["id"]);
			var tickets = member?.Elements("ticket").Select(t => t.Value).ToList();
			switch (member == null ? null : path)
			{
				case "/app/app_get_user_tickets.php":
					return Text(tickets.Count + "<br>" + string.Concat(tickets.Select(t => t + "<br>")));
				case "/app/app_check_tickets.php":
					return Text("TEI<br>" + tickets.Count);
				case "/alltogether/app_convert_babypoints.php":
					var baby = Campaign(member, Baby);
					int balance = (int)baby.Attribute("balance");
					if (!int.TryParse(q["mount"], out var mount) || mount <= 0 || mount % 10 != 0 || mount > balance)
					{
						status = 400;
						return Text("mount must be a positive multiple of 10, at most " + balance);
					}
					baby.SetAttributeValue("balance", balance - mount);
					member.Add(new XElement("transaction", new XAttribute("id", Data.Descendants("transaction").Max(t => (int?)t.Attribute("id")) + 1 ?? 1),
						new XAttribute("date", DateTime.Today.ToString("yyyy-MM-dd")), new XAttribute("description", "Baby points to E-Lottery tickets"),
						new XAttribute("redeemed", "Y"), new XAttribute("amount", mount), new XAttribute("merchant", "Rewards portal"), new XAttribute("campaign", Baby)));
					int next = Data.Descendants("ticket").Max(t => (int?)t) + 1 ?? 100001;
					for (int k = 0; k < mount / 10; k++)
						member.Add(new XElement("ticket", next + k));
					return Text("OK<br>" + mount / 10);
			}
			status = 404;
			return Text("not found");
		}

		byte[] Customer(NameValueCollection q)
		{
			var member = Member(q["card_number"]);
			if (member == null)
				return Response("error", new XElement("message", "unknown member"));
			switch (q["type"])
			{
				case "validate_customer_password":
					return Response((string)member.Attribute("password") == q["customer_password"] ? "success" : "failure");
				case "customer_info":
					return Response("success", new XElement("customer", new XElement("card_number", member.Attribute("card").Value),
						new XElement("campaigns", member.Elements("campaign").Select(c => new XElement("campaign",
							new XElement("id", c.Attribute("id").Value), new XElement("balance", c.Attribute("balance").Value),
							new XElement("cumulative", c.Attribute("cumulative").Value))))));
				case "customer_balance":
					return Response("success", new XElement("transactions", member.Elements("transaction").Select(t => new XElement("transaction",
						new[] { "id", "date", "description", "redeemed", "amount", "merchant", "campaign" }.Zip(
						new[] { "id", "date", "authorization", "redeemed", "amount", "user_name", "campaign" },
						(a, e) => new XElement(e, t.Attribute(a).Value))))));
			}
			return Response("error", new XElement("message", "unknown type"));
		}
	}
}
