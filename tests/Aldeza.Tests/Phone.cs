using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Android;
using Android.Content;
using Server;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Aldeza.Tests
{
	/// <summary>A new phone with its own data folder, and the server stand-in on a port of its own.</summary>
	public sealed class Phone : IDisposable
	{
		public const string A = "4000123412341234", B = "4000567856785678";
		static int port = 5300;
		public readonly PortalServer Server;
		public readonly Device Device;
		/// <summary>What the device printed: activities, toasts, notifications and the app's crashes.</summary>
		public readonly List<string> Log = new List<string>();

		public Phone(string dataDir = null)
		{
			var address = "127.0.0.1:" + Interlocked.Increment(ref port);
			Server = new PortalServer(Path.Combine(AppContext.BaseDirectory, "server", "data.xml"), address);
			Server.Start();
			var hosts = new Dictionary<string, string> { ["api.clienttoolbox.com"] = address, ["www.rewards-portal.example"] = address };
			Device = new Device(typeof(intro_splash).Assembly, dataDir ?? NewFolder(), hosts);
			Device.Log = line => { lock (Log) Log.Add(line); };
		}

		public static string NewFolder() => Path.Combine(Path.GetTempPath(), "aldeza-" + Guid.NewGuid());

		public void NoCrash()
		{
			lock (Log) Assert.DoesNotContain(Log, line => line.StartsWith("crash"));
		}

		public ISharedPreferences Prefs => Android.App.Application.Context.GetSharedPreferences("Flexi", FileCreationMode.Private);

		public void Until(Func<bool> condition, int ms = 10000) => Assert.True(Device.Pump(condition, ms));

		public bool Shows(string text) => Device.Screen().Contains(text);

		public void See(string text) => Until(() => Shows(text));

		public void Start(Type activity)
		{
			Android.App.Application.Context.StartActivity(activity);
			Until(() => Device.Top?.GetType() == activity);
		}

		/// <summary>The main screen, as a signed-in member reaches it.</summary>
		public MainActivity SignedIn(string card, string prome = "1")
		{
			Prefs.Edit().PutString("id", card).PutString("prome", prome).PutString("firstyask", "1").Commit();
			Start(typeof(MainActivity));
			return (MainActivity)Device.Top;
		}

		/// <summary>Waits out the main screen's guard against double taps.</summary>
		public void Ready() => Until(() => ((MainActivity)Device.Top).ready);

		public XElement Member(string card) => Server.Data.Elements("member").Single(m => (string)m.Attribute("card") == card);

		public void Dispose() => Server.Dispose();
	}
}
