using System;
using Android;
using Xunit;

namespace Aldeza.Tests
{
	public class LaunchTests
	{
		[Fact]
		public void Old_system_opens_login_after_two_seconds_without_asking()
		{
			using var p = new Phone();
			p.Device.SdkInt = 22;
			var start = DateTime.UtcNow;
			p.Device.Launch();
			p.Until(() => p.Device.Top is login_frag);
			Assert.True(DateTime.UtcNow - start >= TimeSpan.FromSeconds(1.9));
			Assert.Empty(p.Device.Prompts);
		}

		[Fact]
		public void Allowed_permissions_open_login_now_and_at_the_next_launch()
		{
			var data = Phone.NewFolder();
			using (var p = new Phone(data))
			{
				p.Device.Launch();
				p.Until(() => p.Device.Prompts.Count == 1);
				Assert.Contains(Manifest.Permission.WriteExternalStorage, p.Device.Prompts[0]);
				p.Device.Allow();
				p.Until(() => p.Device.Top is login_frag);
				p.Device.Wait(2500);
				lock (p.Log) Assert.Single(p.Log, line => line == "activity: login_frag");
			}
			using (var p = new Phone(data))
			{
				p.Device.Launch();
				p.Until(() => p.Device.Top is login_frag);
				Assert.Empty(p.Device.Prompts);
			}
		}

		[Fact]
		public void Denied_permissions_keep_the_splash()
		{
			var data = Phone.NewFolder();
			using (var p = new Phone(data))
			{
				p.Device.Launch();
				p.Until(() => p.Device.Prompts.Count == 1);
				p.Device.Deny();
				Assert.Equal(new[] { "Permission is denied..." }, p.Device.Toasts);
				p.Device.Back();
				Assert.IsType<intro_splash>(p.Device.Top);
			}
			using (var p = new Phone(data))
			{
				p.Device.Launch();
				p.Until(() => p.Device.Toasts.Count == 1);
				Assert.Equal("Please allow permissions...", p.Device.Toasts[0]);
				p.Device.Wait(2500);
				Assert.IsType<intro_splash>(p.Device.Top);
				Assert.Empty(p.Device.Prompts);
			}
		}

		[Fact]
		public void Right_password_signs_in()
		{
			using var p = new Phone();
			p.Start(typeof(login_frag));
			p.Device.Enter("useredittext", Phone.A);
			p.Device.Enter("passwordedittext", "sunrise");
			p.Device.Tap("loginbutton");
			Assert.True(p.Shows("#loginbutton \"Signing in...\" (disabled)"));
			p.Until(() => p.Device.Top is MainActivity);
			Assert.Equal(Phone.A, p.Prefs.GetString("id", ""));
		}

		[Fact]
		public void Wrong_password_is_refused_and_the_button_comes_back()
		{
			using var p = new Phone();
			p.Start(typeof(login_frag));
			p.Device.Enter("useredittext", Phone.A);
			p.Device.Enter("passwordedittext", "moonlight");
			p.Device.Tap("loginbutton");
			p.Until(() => p.Device.Toasts.Count == 1);
			Assert.Equal("Wrong Username or Password", p.Device.Toasts[0]);
			Assert.True(p.Shows("#loginbutton \"Sign in\"\n"));
			Assert.IsType<login_frag>(p.Device.Top);
			Assert.Equal("", p.Prefs.GetString("id", ""));
		}

		[Fact]
		public void Signed_in_member_goes_straight_to_the_main_screen()
		{
			using var p = new Phone();
			p.Prefs.Edit().PutString("id", Phone.B).PutString("prome", "1").Commit();
			Android.App.Application.Context.StartActivity(typeof(login_frag));
			p.Until(() => p.Device.Top is MainActivity);
		}

		[Fact]
		public void Register_opens_the_enroll_page()
		{
			using var p = new Phone();
			p.Start(typeof(login_frag));
			p.Device.Tap("registerbutton");
			Assert.Equal(new[] { "https://www.rewards-portal.example/ui/enroll" }, p.Device.Browser);
		}
	}
}
