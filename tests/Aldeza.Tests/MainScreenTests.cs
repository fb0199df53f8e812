using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace Aldeza.Tests
{
	public class MainScreenTests
	{
		[Theory]
		[InlineData("alrightBtn", "#txtDescription")]
		[InlineData("nextimeBtn", "#fbBtn")]
		public void First_run_question_is_asked_once(string answer, string next)
		{
			using var p = new Phone();
			p.Prefs.Edit().PutString("id", Phone.B).Commit();
			p.Start(typeof(MainActivity));
			p.See("#alrightBtn");
			p.Ready();
			p.Device.Tap(answer);
			p.See(next);
			Assert.Equal("1", p.Prefs.GetString("firstyask", "0"));
			p.Start(typeof(MainActivity));
			p.See("#txtDescription");
		}

		[Fact]
		public void Home_shows_the_members_points_chat_and_turning_banner()
		{
			using var p = new Phone();
			p.SignedIn(Phone.B);
			p.See("#txtDescription \"75\"");
			p.See("#txtTitle \"8\"");
			p.See("#txtN \"12\"");
			p.Device.Tap("linearLayout17");
			Assert.Equal(new[] { "http://www.rewards-portal.example/live_chat_script/live_chat.html" }, p.Device.Browser);
			p.See("[IMAGE_1]");
			p.See("[IMAGE_7]");
		}

		[Fact]
		public void Baby_points_become_tickets_and_home_reloads_with_the_rest()
		{
			using var p = new Phone();
			p.SignedIn(Phone.A);
			p.See("#txtTitle \"5\"");
			Assert.Equal(4, p.Member(Phone.A).Elements("ticket").Count());
		}

		[Fact]
		public void Merchants_tab_lists_ten_covers()
		{
			using var p = new Phone();
			p.SignedIn(Phone.B);
			p.Ready();
			p.Device.Tap("lmerch");
			p.See("[merchant_cover_06]");
			Assert.Equal(10, Regex.Matches(p.Device.Screen(), @"#layout_merchants_adapter1_ivBG \[merchant_cover_\d\d\]").Count);
		}

		[Fact]
		public void History_shows_earned_and_redeemed_rows_of_two_campaigns()
		{
			using var p = new Phone();
			p.SignedIn(Phone.A);
			p.Ready();
			p.Device.Tap("lhistory");
			p.See("#txtPoints \"Earned 35 points\" (green)");
			var screen = p.Device.Screen();
			Assert.Contains("#txtName \"Date: 2026-11-10\"", screen);
			Assert.Contains("#txtPoints \"Redeemed 120 points\" (red)", screen);
			Assert.Contains("#txtCompany \"At: Baby World\"", screen);
			Assert.DoesNotContain("Fuel", screen);
		}

		[Fact]
		public void History_left_before_its_download_ends()
		{
			using var p = new Phone();
			p.SignedIn(Phone.B);
			p.See("#txtN \"12\"");
			p.Ready();
			lock (p.Server.Data)
			{
				p.Device.Tap("lhistory");
				p.See("#listView1");
				p.Ready();
				p.Device.Back();
			}
			p.See("#txtN \"12\"");
			p.NoCrash();
		}

		[Fact]
		public void Inbox_message_opens_with_its_picture_and_back_returns()
		{
			using var p = new Phone();
			p.SignedIn(Phone.B);
			p.Ready();
			p.Device.Tap("linbox");
			p.See("#dashnode_exercisetitle \"New store\"");
			p.Ready();
			p.Device.Item("ListView1", 1);
			p.See("#sub \"Double points weekend\"");
			p.See("#dashnodebackgroundimage [bitmap");
			Assert.True(p.Shows("#txt \"Earn double points at Super Mart this weekend.\""));
			p.Device.Back();
			p.See("#dashnode_exercisetitle \"Holiday draw\"");
			Assert.Empty(p.Device.Toasts);
		}

		[Theory]
		[InlineData("not an address")]
		[InlineData("http://pictures.unreachable.example/holiday.png")]
		public void Picture_that_cannot_be_loaded_shows_a_toast(string picture)
		{
			using var p = new Phone();
			p.Server.Data.Element("message").SetAttributeValue("picture", picture);
			p.SignedIn(Phone.B);
			p.Ready();
			p.Device.Tap("linbox");
			p.See("#dashnode_exercisetitle \"Holiday draw\"");
			p.Ready();
			p.Device.Item("ListView1", 0);
			p.Until(() => p.Device.Toasts.Count == 1);
			Assert.Equal("Error loading picture...", p.Device.Toasts[0]);
			Assert.True(p.Shows("#sub \"Holiday draw\""));
		}

		[Fact]
		public void Read_screen_left_before_its_picture_fails()
		{
			using var p = new Phone();
			p.SignedIn(Phone.B);
			p.Ready();
			p.Device.Tap("linbox");
			p.See("#dashnode_exercisetitle \"Holiday draw\"");
			p.Server.Dispose();
			var silent = new TcpListener(IPEndPoint.Parse(p.Server.Address));
			silent.Start();
			p.Ready();
			p.Device.Item("ListView1", 0);
			p.See("#sub \"Holiday draw\"");
			p.Ready();
			p.Device.Back();
			p.See("#ListView1");
			silent.Stop();
			p.Device.Wait(1000);
			p.NoCrash();
			Assert.Empty(p.Device.Toasts);
		}

		[Fact]
		public void Lottery_tab_shows_the_members_tickets()
		{
			using var p = new Phone();
			p.SignedIn(Phone.B);
			p.Ready();
			p.Device.Tap("lelottery");
			p.See("#titlel \"You have 1 E-Lottery Tickets\"");
			Assert.True(p.Shows("#textView1 \"100233\""));
		}

		[Fact]
		public void Drawer_about_and_log_out()
		{
			using var p = new Phone();
			p.SignedIn(Phone.B);
			p.Device.Menu();
			Assert.True(p.Shows("#text1 \"About Flexi-Life\""));
			p.Ready();
			p.Device.Item("left_drawer", 1);
			p.See("#fbBtn");
			Assert.False(p.Shows("#left_drawer"));
			p.Device.Tap("fbBtn");
			p.Device.Tap("videoBtn");
			Assert.Equal(new[] { "https://www.facebook.com/examplebrand/", "https://www.facebook.com/examplebrand/videos/000000000000000/" }, p.Device.Browser);
			p.Ready();
			p.Device.Tap("greatBtn");
			p.See("#txtDescription");
			p.Device.Menu();
			p.Device.Item("left_drawer", 0);
			p.Until(() => p.Device.Top is login_frag);
			Assert.True(p.Shows("#useredittext"));
			Assert.Equal(("", "0"), (p.Prefs.GetString("id", "-"), p.Prefs.GetString("prome", "-")));
		}

		[Fact]
		public void Back_goes_home_then_closes_the_app()
		{
			using var p = new Phone();
			p.SignedIn(Phone.B);
			p.Ready();
			p.Device.Tap("lhistory");
			p.See("#listView1");
			p.Device.Back();
			p.See("#txtDescription");
			p.Device.Back();
			Assert.Null(p.Device.Top);
		}
	}
}
