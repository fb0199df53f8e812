// Stand-in for the Android support libraries v4 and v7: fragments that take their container's
// place, the drawer layout, AppCompatActivity with its action bar, the drawer toggle and Toolbar.
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.Support.V4.App
{
	public class Fragment : Java.Lang.Object
	{
		internal FragmentActivity Host;

		/// <summary>Null once another fragment has taken its place or its activity has finished: Android has detached it.</summary>
		public FragmentActivity Activity => Host?.Finished == false ? Host : null;

		public Context Context => Activity;

		public virtual void OnCreate(Bundle savedInstanceState) { }

		public virtual Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;

		public void StartActivity(Intent intent) => Activity.StartActivity(intent);
	}

	public class FragmentActivity : Android.App.Activity
	{
		internal readonly Dictionary<int, Fragment> Added = new Dictionary<int, Fragment>();

		public FragmentManager SupportFragmentManager => new FragmentManager { activity = this };
	}

	public class FragmentManager : Java.Lang.Object
	{
		internal FragmentActivity activity;

		public FragmentTransaction BeginTransaction() => new FragmentTransaction { activity = activity };
	}

	public class FragmentTransaction : Java.Lang.Object
	{
		internal FragmentActivity activity;
		readonly List<(int container, Fragment fragment)> replaces = new List<(int, Fragment)>();

		public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag)
		{
			replaces.Add((containerViewId, fragment));
			return this;
		}

		public int CommitAllowingStateLoss()
		{
			activity.Dev.Post(() =>
			{
				foreach (var (id, fragment) in replaces)
				{
					var container = activity.FindViewById<ViewGroup>(id);
					if (activity.Added.TryGetValue(id, out var old)) old.Host = null;
					activity.Added[id] = fragment;
					fragment.Host = activity;
					fragment.OnCreate(null);
					var view = fragment.OnCreateView(LayoutInflater.From(activity), container, null);
					container.Kids.Clear();
					if (view != null) container.Kids.Add(view);
				}
			});
			return 0;
		}
	}
}

namespace Android.Support.V4.Widget
{
	/// <summary>The first child is the content; the rest is the drawer, shown only while open.</summary>
	public class DrawerLayout : ViewGroup
	{
		internal bool Open;

		internal override IEnumerable<Views.View> Shown => Open ? Kids : Kids.Take(1);

		public void AddDrawerListener(V7.App.ActionBarDrawerToggle listener) { }

		public void CloseDrawers() => Open = false;
	}
}

namespace Android.Support.V7.App
{
	public class AppCompatActivity : V4.App.FragmentActivity
	{
		public ActionBar SupportActionBar { get; private set; }

		public void SetSupportActionBar(V7.Widget.Toolbar toolbar) => SupportActionBar = new ActionBar();
	}

	public class ActionBar : Java.Lang.Object
	{
		public void SetDisplayShowHomeEnabled(bool showHome) { }
		public void SetHomeButtonEnabled(bool enabled) { }
		public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) { }
		public void SetDisplayShowTitleEnabled(bool showTitle) { }
	}

	public class ActionBarDrawerToggle : Java.Lang.Object
	{
		readonly V4.Widget.DrawerLayout drawer;

		public ActionBarDrawerToggle(Android.App.Activity activity, V4.Widget.DrawerLayout drawerLayout, int openDrawerContentDescRes, int closeDrawerContentDescRes)
		{
			drawer = drawerLayout;
		}

		public void SyncState() { }

		/// <summary>The toolbar's home item opens or closes the drawer.</summary>
		public bool OnOptionsItemSelected(IMenuItem item)
		{
			if (item.ItemId != Device.HomeItem) return false;
			drawer.Open = !drawer.Open;
			return true;
		}
	}
}

namespace Android.Support.V7.Widget
{
	public class Toolbar : ViewGroup { }
}
