// Stand-in for the phone itself: its main thread, the activity stack, services, storage,
// permissions, network hosts, GCM and what it shows outside the app (toasts, notifications,
// browser pages, permission prompts). One device per process; the console and the tests drive it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Gcm;
using Android.Gms.Iid;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android
{
	public sealed class Device
	{
		public static Device Current { get; private set; }
		public const int HomeItem = 16908332;
		public readonly Assembly App;
		public readonly string DataDir;
		public int SdkInt = 23;
		public Action<string> Log = Console.WriteLine;
		public readonly List<string> Toasts = new List<string>(), Browser = new List<string>(), Prompts = new List<string>();
		public readonly List<Notification> Notifications = new List<Notification>();
		internal readonly Context AppContext;
		internal readonly List<Activity> Stack = new List<Activity>();
		readonly Loop loop = new Loop();
		readonly IDictionary<string, string> hosts;
		readonly Dictionary<Type, Service> services = new Dictionary<Type, Service>();
		readonly Dictionary<string, Prefs> prefs = new Dictionary<string, Prefs>();
		readonly Dictionary<string, bool> permissions = new Dictionary<string, bool>();
		readonly HashSet<string> declared;
		(Activity who, string[] asked, int code) prompt;
		internal string Token;
		internal readonly HashSet<string> Topics = new HashSet<string>();
		int starts;

		public Device(Assembly app, string dataDir, IDictionary<string, string> hosts)
		{
			Current = this;
			App = app;
			DataDir = Directory.CreateDirectory(dataDir).FullName;
			this.hosts = hosts;
			SynchronizationContext.SetSynchronizationContext(loop);
			AppContext = new Context();
			Resources = new Res(app);
			var manifest = XDocument.Load(Path.Combine(Resources.Dir, "Properties", "AndroidManifest.xml"));
			declared = manifest.Descendants("uses-permission").Select(e => (string)e.Attribute(Res.Android + "name")).ToHashSet();
			foreach (var line in Lines("permissions"))
				permissions[line.Split('=')[0]] = line.EndsWith("=granted");
			foreach (var host in hosts.Keys)
				foreach (var scheme in new[] { "http://", "https://" })
					WebRequest.RegisterPrefix(scheme + host + "/", Redirect.Instance);
		}

		internal readonly Res Resources;

		public Activity Top => Stack.LastOrDefault();

		// Main thread

		public bool OnMainThread => Environment.CurrentManagedThreadId == loop.Thread;

		public void Post(Action a) => loop.Post(_ => a(), null);

		public void Invoke(Action a) => loop.Send(_ => a(), null);

		internal void RunOnUiThread(Action a)
		{
			if (OnMainThread) a(); else Post(a);
		}

		/// <summary>Runs the main thread until the condition holds or the time is up.</summary>
		public bool Pump(Func<bool> until, int ms = 10000)
		{
			var end = DateTime.UtcNow.AddMilliseconds(ms);
			while (!until())
			{
				var left = (int)(end - DateTime.UtcNow).TotalMilliseconds;
				if (left <= 0) return false;
				var work = loop.Take(Math.Min(left, 50));
				if (work != null) Guard(work);
			}
			return true;
		}

		public void Wait(int ms) => Pump(() => false, ms);

		internal void Guard(Action a)
		{
			try { a(); }
			catch (Exception e) { Log("crash: " + e.GetType().Name + ": " + e.Message); }
		}

		// Activities

		public void Launch() => StartActivity(new Intent(AppContext, App.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)));

		internal void StartActivity(Intent i)
		{
			if (i.Action == Intent.ActionView)
			{
				Show(Browser, "browser: " + i.Data);
				return;
			}
			Interlocked.Increment(ref starts);
			Post(() => Start(i));
		}

		void Start(Intent i)
		{
			starts--;
			if (i.Flags.HasFlag(ActivityFlags.ClearTop))
				foreach (var old in Stack.SkipWhile(a => a.GetType() != i.Component).ToList())
					Remove(old);
			if (Top?.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
				Remove(Top);
			var activity = (Activity)Activator.CreateInstance(i.Component);
			activity.Intent = i;
			Stack.Add(activity);
			Log("activity: " + i.Component.Name);
			activity.OnCreate(null);
			if (!activity.Finished) activity.OnResume();
		}

		internal void Finish(Activity a)
		{
			bool wasTop = a == Top;
			Remove(a);
			if (wasTop && Top != null)
			{
				Log("activity: " + Top.GetType().Name);
				Top.OnResume();
			}
			Post(() => { if (Stack.Count == 0 && starts == 0) Log("app closed"); });
		}

		void Remove(Activity a)
		{
			a.Finished = true;
			Stack.Remove(a);
		}

		// Services and other components

		internal void StartService(Intent i) => Post(() => Service(i.Component).OnStartCommand(i, 0, 0));

		internal Service Service(Type t)
		{
			if (!services.TryGetValue(t, out var s))
			{
				services[t] = s = (Service)Activator.CreateInstance(t);
				s.OnCreate();
			}
			return s;
		}

		public T Service<T>() where T : Service => services.Values.OfType<T>().FirstOrDefault();

		IEnumerable<Type> Filtering(Type kind, string action) => App.GetTypes().Where(t => kind.IsAssignableFrom(t)
			&& t.GetCustomAttribute<IntentFilterAttribute>()?.Actions.Contains(action) == true);

		// Storage

		internal ISharedPreferences Prefs(string name)
		{
			lock (prefs)
				return prefs.TryGetValue(name, out var p) ? p : prefs[name] = new Prefs(this, name);
		}

		internal IEnumerable<string> Lines(string file)
		{
			var path = Path.Combine(DataDir, file);
			return File.Exists(path) ? File.ReadAllLines(path) : new string[0];
		}

		internal void Save(string file, IEnumerable<string> lines) => File.WriteAllLines(Path.Combine(DataDir, file), lines);

		// Permissions

		internal Permission Check(string p) => permissions.TryGetValue(p, out var g) && g ? Permission.Granted : Permission.Denied;

		internal bool Rationale(string p) => permissions.TryGetValue(p, out var g) && !g;

		internal void Request(Activity who, string[] asked, int code)
		{
			prompt = (who, asked, code);
			var shown = asked.Where(declared.Contains).ToList();
			if (shown.Count > 0)
				Show(Prompts, "permission prompt: " + string.Join(", ", shown));
			else
				Post(() => Answer(false));
		}

		public void Allow() => Answer(true);

		public void Deny() => Answer(false);

		void Answer(bool allow)
		{
			var (who, asked, code) = prompt;
			if (who == null) return;
			prompt = default;
			var results = asked.Select(p => allow && declared.Contains(p) ? Permission.Granted : Permission.Denied).ToArray();
			for (int k = 0; k < asked.Length; k++)
				permissions[asked[k]] = results[k] == Permission.Granted;
			Save("permissions", permissions.Select(p => p.Key + "=" + (p.Value ? "granted" : "denied")));
			if (who.Finished) return;
			who.OnRequestPermissionsResult(code, asked, results);
			who.OnResume();
		}

		// What the phone shows outside the app

		void Show(List<string> list, string line)
		{
			lock (list) list.Add(line.Substring(line.IndexOf(": ") + 2));
			Log(line);
		}

		internal void Toast(string text) => Show(Toasts, "toast: " + text);

		internal void Notify(int id, Notification n)
		{
			n.Id = id;
			lock (Notifications)
			{
				Notifications.RemoveAll(o => o.Id == id);
				Notifications.Add(n);
			}
			Log("notification: " + n.Title + ": " + n.Text);
		}

		public string ListNotifications()
		{
			lock (Notifications)
				return string.Concat(Notifications.Select((n, k) => $"{k + 1}. {n.Title}: {n.Text}" + (n.BigText != null && n.BigText != n.Text ? " / " + n.BigText : "")
					+ (n.ContentIntent != null ? " (opens " + n.ContentIntent.intent.Component.Name + ")" : "") + "\n"));
		}

		/// <summary>The user taps notification number n (from 1).</summary>
		public void Open(int n)
		{
			Notification note;
			lock (Notifications)
			{
				note = Notifications[n - 1];
				if (note.AutoCancel) Notifications.Remove(note);
			}
			note.ContentIntent?.Send();
		}

		// Network

		internal System.Uri Map(System.Uri uri)
		{
			if (!hosts.TryGetValue(uri.Host, out var to)) return null;
			var parts = to.Split(':');
			return new UriBuilder(uri) { Scheme = "http", Host = parts[0], Port = parts.Length > 1 ? int.Parse(parts[1]) : 80 }.Uri;
		}

		sealed class Redirect : IWebRequestCreate
		{
			public static readonly Redirect Instance = new Redirect();
			public WebRequest Create(System.Uri uri) => WebRequest.CreateDefault(Current.Map(uri) ?? throw new WebException("host not reached: " + uri.Host));
		}

		// GCM

		/// <summary>GCM brings a message; false when it does not reach the app.</summary>
		public bool Push(string from, string text)
		{
			lock (Topics)
				if (Token == null || from.StartsWith("/topics/") && !Topics.Contains(from)) return false;
			var listener = Filtering(typeof(GcmListenerService), "com.google.android.c2dm.intent.RECEIVE").FirstOrDefault();
			if (listener == null) return false;
			GcmListenerService service = null;
			Invoke(() => service = (GcmListenerService)Service(listener));
			var data = new Bundle();
			data.Values["message"] = text;
			Task.Run(() => Guard(() => service.OnMessageReceived(from, data))).Wait();
			return true;
		}

		public void Refresh()
		{
			lock (Topics)
			{
				Token = null;
				Topics.Clear();
			}
			foreach (var t in Filtering(typeof(InstanceIDListenerService), "com.google.android.gms.iid.InstanceID"))
				Post(() => ((InstanceIDListenerService)Service(t)).OnTokenRefresh());
		}

		public void Boot()
		{
			foreach (var t in Filtering(typeof(BroadcastReceiver), Intent.ActionBootCompleted))
				Post(() => ((BroadcastReceiver)Activator.CreateInstance(t)).OnReceive(AppContext, new Intent(Intent.ActionBootCompleted)));
		}

		// The screen

		public string Screen()
		{
			var top = Top;
			if (top == null) return "(no app)\n";
			var w = new StringWriter();
			w.WriteLine(top.GetType().Name);
			Dump(top.Content, 1, w);
			return w.ToString();
		}

		void Dump(View v, int depth, StringWriter w)
		{
			if (v == null || v.Visibility != ViewStates.Visible) return;
			w.WriteLine(new string(' ', depth * 2) + v.GetType().Name + (v.Id != 0 ? " #" + Resources.IdName(v.Id) : "") + v.Describe());
			foreach (var c in v.Shown) Dump(c, depth + 1, w);
		}

		public View Find(string id)
		{
			int n = Resources.Id(id);
			return Visible(Top?.Content).FirstOrDefault(v => v.Id == n && v.Enabled) ?? throw new ArgumentException("no visible, enabled view " + id);
		}

		IEnumerable<View> Visible(View v)
		{
			if (v == null || v.Visibility != ViewStates.Visible) return Enumerable.Empty<View>();
			return new[] { v }.Concat(v.Shown.SelectMany(Visible));
		}

		public void Tap(string id) => Find(id).PerformClick();

		public void Enter(string id, string text) => ((EditText)Find(id)).Text = text;

		public void Item(string id, int n)
		{
			var list = (ListView)Find(id);
			list.PerformItemClick(list.Rows[n], n, n);
		}

		public void Back() => Top?.OnBackPressed();

		public void Menu() => Top?.OnOptionsItemSelected(new MenuItem { ItemId = HomeItem });

		sealed class Loop : SynchronizationContext
		{
			readonly Queue<Action> queue = new Queue<Action>();
			public readonly int Thread = Environment.CurrentManagedThreadId;

			public override void Post(SendOrPostCallback d, object state)
			{
				lock (queue)
				{
					queue.Enqueue(() => d(state));
					Monitor.Pulse(queue);
				}
			}

			public override void Send(SendOrPostCallback d, object state)
			{
				if (Environment.CurrentManagedThreadId == Thread) { d(state); return; }
				using var done = new ManualResetEventSlim();
				Post(_ => { try { d(state); } finally { done.Set(); } }, null);
				done.Wait();
			}

			public override SynchronizationContext CreateCopy() => this;

			public Action Take(int ms)
			{
				lock (queue)
				{
					if (queue.Count == 0) Monitor.Wait(queue, ms);
					return queue.Count > 0 ? queue.Dequeue() : null;
				}
			}
		}
	}

	sealed class Prefs : ISharedPreferences, ISharedPreferencesEditor
	{
		readonly Device device;
		readonly string file;
		readonly Dictionary<string, string> values = new Dictionary<string, string>();
		readonly Dictionary<string, string> pending = new Dictionary<string, string>();

		public Prefs(Device device, string name)
		{
			this.device = device;
			file = name + ".prefs";
			foreach (var line in device.Lines(file))
				values[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
		}

		public string GetString(string key, string defValue)
		{
			lock (values) return values.TryGetValue(key, out var v) ? v : defValue;
		}

		public ISharedPreferencesEditor Edit() => this;

		public ISharedPreferencesEditor PutString(string key, string value)
		{
			lock (values) pending[key] = value;
			return this;
		}

		public bool Commit()
		{
			lock (values)
			{
				foreach (var p in pending) values[p.Key] = p.Value;
				pending.Clear();
				device.Save(file, values.Select(p => p.Key + "=" + p.Value));
			}
			return true;
		}
	}

	/// <summary>The app's resources: Resource.designer.cs, found through its attribute, and the files beside the app.</summary>
	sealed class Res
	{
		public static readonly XNamespace Android = "http://schemas.android.com/apk/res/android";
		public readonly string Dir;
		readonly Dictionary<string, Dictionary<string, int>> kinds = new Dictionary<string, Dictionary<string, int>>();
		readonly Dictionary<string, string> strings;

		public Res(Assembly app)
		{
			Dir = Path.GetDirectoryName(app.Location);
			var designer = app.GetType(app.GetCustomAttribute<Runtime.ResourceDesignerAttribute>().FullName);
			foreach (var kind in designer.GetNestedTypes())
				kinds[kind.Name] = kind.GetFields().ToDictionary(f => f.Name, f => (int)f.GetValue(null));
			strings = XDocument.Load(Path.Combine(Dir, "Resources", "values", "Strings.xml")).Root.Elements("string")
				.ToDictionary(e => (string)e.Attribute("name"), e => e.Value);
		}

		public int Id(string name) => kinds["Id"].TryGetValue(name, out var v) ? v : throw new ArgumentException("no Resource.Id." + name);

		string Name(string kind, int value) => kinds[kind].FirstOrDefault(p => p.Value == value).Key;

		public string IdName(int id) => Name("Id", id);

		public string Drawable(int id) => Name("Drawable", id);

		public XElement Layout(int id) => XDocument.Load(Path.Combine(Dir, "Resources", "layout", Name("Layout", id) + ".xml")).Root;

		public string Text(string value) => value != null && value.StartsWith("@string/") ? strings[value.Substring(8)] : value;

		public int Ref(string value, string kind) => kinds[kind][value.Substring(value.IndexOf('/') + 1)];
	}
}
