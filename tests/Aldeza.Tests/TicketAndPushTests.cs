using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace Aldeza.Tests
{
	public class TicketAndPushTests
	{
		static Phone FirstHomeVisit()
		{
			var p = new Phone();
			p.SignedIn(Phone.B, prome: "0");
			p.Until(() => p.Device.Service<flexi_service>() != null);
			Assert.Equal(("1", "1"), (p.Prefs.GetString("prome", "0"), p.Prefs.GetString("ticket", "")));
			p.Member(Phone.B).Add(new XElement("ticket", 200001), new XElement("ticket", 200002));
			return p;
		}

		[Fact]
		public void Later_home_visit_notifies_each_new_ticket()
		{
			using var p = FirstHomeVisit();
			var main = p.Device.Top;
			p.Ready();
			p.Device.Tap("lhome");
			p.Until(() => p.Device.Notifications.Count == 2);
			Assert.Equal("3", p.Prefs.GetString("ticket", ""));
			p.Device.Open(1);
			p.Until(() => p.Device.Top is MainActivity && p.Device.Top != main);
		}

		[Fact]
		public void Hourly_check_notifies_each_ticket_above_the_stored_count()
		{
			using var p = FirstHomeVisit();
			p.Device.Service<flexi_service>().GetFullPoints();
			p.Until(() => p.Device.Notifications.Count == 2);
			p.Until(() => p.Prefs.GetString("ticket", "") == "3");
			Assert.All(p.Device.Notifications, n => Assert.Equal("Flexi-Life", n.Title));
		}

		[Fact]
		public void Global_message_shows_without_its_code_and_opens_the_inbox()
		{
			using var p = new Phone();
			var main = p.SignedIn(Phone.B);
			p.Until(() => p.Device.Push("/topics/global", "Hello<<|7|"));
			var note = p.Device.Notifications.Single(n => n.Title == "Member Club");
			Assert.Equal(("Hello", "Hello"), (note.Text, note.BigText));
			Assert.True(p.Device.Push("12345", "Hi"));
			Assert.Single(p.Device.Notifications, n => n.Title == "Member Club");
			p.Device.Open(p.Device.Notifications.IndexOf(note) + 1);
			p.Until(() => p.Device.Top is MainActivity && p.Device.Top != main);
			p.See("#dashnode_exercisetitle \"Holiday draw\"");
		}

		[Fact]
		public void Registration_follows_start_token_refresh_and_boot()
		{
			using (var p = new Phone())
			{
				p.SignedIn(Phone.B);
				p.Until(() => p.Device.Push("/topics/global", "one"));
				p.Device.Refresh();
				Assert.False(p.Device.Push("/topics/global", "lost"));
				p.Until(() => p.Device.Push("/topics/global", "two"));
				Assert.Equal(new[] { "one", "two" }, p.Device.Notifications.Where(n => n.Title == "Member Club").Select(n => n.Text));
			}
			using (var p = new Phone())
			{
				Assert.False(p.Device.Push("/topics/global", "lost"));
				p.Device.Boot();
				p.Until(() => p.Device.Push("/topics/global", "three"));
				Assert.Equal("three", p.Device.Notifications.Single().Text);
			}
		}
	}
}
