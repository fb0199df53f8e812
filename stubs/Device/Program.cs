// Stand-in for the phone's launcher and touch screen: starts the app's launcher activity on the
// device and reads the user's commands, one a line (README.md lists them).
// Settings: --data DIR (default stubs/Device/data), --hosts FILE (default stubs/Device/hosts), --sdk N.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Android;

var home = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "..", "..", ".."));
string Setting(string name, string fallback)
{
	int k = Array.IndexOf(args, "--" + name);
	return k >= 0 && k + 1 < args.Length ? args[k + 1] : fallback;
}
var hosts = File.ReadAllLines(Setting("hosts", Path.Combine(home, "hosts")))
	.Select(l => l.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)).Where(p => p.Length == 2)
	.ToDictionary(p => p[0], p => p[1]);
var device = new Device(typeof(Aldeza.intro_splash).Assembly, Setting("data", Path.Combine(home, "data")), hosts);
device.SdkInt = int.Parse(Setting("sdk", "23"));
bool quit = false;

void Run(string line)
{
	var words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
	string Arg(int k) => words.Length > k ? words[k] : throw new ArgumentException("missing argument");
	switch (words.FirstOrDefault())
	{
		case null: break;
		case "screen": Console.Write(device.Screen()); break;
		case "tap": device.Tap(Arg(1)); break;
		case "type": device.Enter(Arg(1), words.Length > 2 ? words[2] : ""); break;
		case "item": device.Item(Arg(1), int.Parse(Arg(2))); break;
		case "back": device.Back(); break;
		case "menu": device.Menu(); break;
		case "allow": device.Allow(); break;
		case "deny": device.Deny(); break;
		case "notifications": Console.Write(device.ListNotifications()); break;
		case "open": device.Open(int.Parse(Arg(1))); break;
		case "push": device.Push(Arg(1), words.Length > 2 ? words[2] : ""); break;
		case "refresh": device.Refresh(); break;
		case "boot": device.Boot(); break;
		case "quit": quit = true; break;
		default: Console.WriteLine("unknown command: " + words[0]); break;
	}
}

new Thread(() =>
{
	string line;
	while (!quit && (line = Console.ReadLine()) != null)
	{
		if (line.StartsWith("wait "))
			Thread.Sleep((int)(double.Parse(line.Substring(5)) * 1000));
		else
			device.Invoke(() =>
			{
				try { Run(line.Trim()); }
				catch (Exception e) when (e is ArgumentException || e is FormatException || e is ArgumentOutOfRangeException) { Console.WriteLine("error: " + e.Message); }
			});
	}
	quit = true;
}) { IsBackground = true }.Start();

device.Launch();
device.Pump(() => quit, int.MaxValue);
