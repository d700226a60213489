/*
 * Builds a side-drawer page whose menu is a fixed list of eight items, each with an id, title and
 * icon, bound to a list view that is loaded from XAML. The constructor loads the XAML, fills the
 * list and shows UserContentPage as the starting detail page. Taps on list items reach
 * Handle_ItemTapped, which chooses an action by the item's id, closes the drawer and clears the
 * selection.
 */
[assembly: global::Xamarin.Forms.Xaml.XamlResourceId("Chogadia.Views.SideBar.xaml", "Views/SideBar.xaml", typeof(global::Chogadia.Views.SideBar))]

namespace Chogadia.Views
{
	[global::Xamarin.Forms.Xaml.XamlFilePathAttribute("Views\\SideBar.xaml")]
	[global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public class SideBar : global::Xamarin.Forms.MasterDetailPage
	{
		
		long _backPressedTime;
		
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private global::Xamarin.Forms.MasterDetailPage SidebarPage;
		
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private global::Xamarin.Forms.Grid BeforeLogin;
		
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private global::Xamarin.Forms.ListView navigationDrawerList;
		
		public global::System.Collections.Generic.List <global::Chogadia.Models.MasterPageItem> menuList { get; set;}

		public SideBar()
		{
			// This must run first because it loads the XAML and assigns navigationDrawerList,
			// which stays null until then and is used below.
			this.InitializeComponent ();
			// Hides the navigation bar when this page is hosted inside a NavigationPage.
			global::Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
			menuList = new global::System.Collections.Generic.List <global::Chogadia.Models.MasterPageItem>();

			// Handle_ItemTapped switches on these id values 1 to 8, so changing an id here means
			// changing the matching case there.
			global::Chogadia.Models.MasterPageItem itemChange = new global::Chogadia.Models.MasterPageItem() { id = 1, Title = "Change City", Icon = "changecity.png" };
			global::Chogadia.Models.MasterPageItem itemRateUs = new global::Chogadia.Models.MasterPageItem() { id = 2, Title = "Rate Us", Icon = "feedback.png" };
			global::Chogadia.Models.MasterPageItem itemFeedbak = new global::Chogadia.Models.MasterPageItem() { id = 3, Title = "Send Feedback ", Icon = "sendfeed.png" };
			global::Chogadia.Models.MasterPageItem itemOtherapps = new global::Chogadia.Models.MasterPageItem() { id = 4, Title = base.Title = "Other Apps", Icon = "otherapp.png" };
			global::Chogadia.Models.MasterPageItem itemWeb = new global::Chogadia.Models.MasterPageItem() { id = 5, Title = base.Title = "Obralin Website", Icon = "website.png" };
			global::Chogadia.Models.MasterPageItem itemYoutube = new global::Chogadia.Models.MasterPageItem() { id = 6, Title = base.Title = "Youtube Page", Icon = "you.png" };
			global::Chogadia.Models.MasterPageItem itemFacebook = new global::Chogadia.Models.MasterPageItem() { id = 7, Title = base.Title = "Facebook Page", Icon = "facebook.png" };
			global::Chogadia.Models.MasterPageItem itemShare = new global::Chogadia.Models.MasterPageItem() { id = 8, Title = base.Title = "Share Application", Icon = "share.png" };

			// The order of adding sets the order in which items appear in the drawer.
			menuList.Add(itemChange);
			menuList.Add(itemRateUs);
			menuList.Add(itemFeedbak);
			menuList.Add(itemOtherapps);
			menuList.Add(itemWeb);
			menuList.Add(itemYoutube);
			menuList.Add(itemFacebook);
			menuList.Add(itemShare);

			// Binding the list object once means items added later to menuList will not appear by
			// themselves, because List does not raise change notifications.
			navigationDrawerList.ItemsSource = menuList;

			// Initial Screen Menu
			Detail = new global::Xamarin.Forms.NavigationPage(new global::Chogadia.Views.UserContentPage());
			
		}

		/// <summary>
		/// Runs the action for the tapped item's id. Ids outside 1 to 8 match no case, so only the
		/// selection reset at the end runs for them.
		/// </summary>
		async void Handle_ItemTapped(object sender, global::Xamarin.Forms.ItemTappedEventArgs e)
		{
			var id = (e.Item as global::Chogadia.Models.MasterPageItem).id;
			switch (id)
			{

				case 1:


					// Clears data through the platform's ISQLite implementation, then replaces
					// Detail with a new UserContentPage instead of pushing onto the old stack.
					global::Xamarin.Forms.DependencyService.Get<global::Chogadia.Interfaces.ISQLite>().Deletedata();
					Detail = new global::Xamarin.Forms.NavigationPage(new global::Chogadia.Views.UserContentPage());
					// Setting IsPresented to false closes the drawer so the detail page is
					// visible.
					IsPresented = false;
					break;
				case 2:
					// The store link uses the running app's package name, so it follows whatever
					// package the app is installed under. This call is not awaited.
					global::Xamarin.Forms.Device.OpenUri(
                         new global::System.Uri("http://play.google.com/store/apps/details?id=" + global::Xamarin.Essentials.AppInfo.PackageName));
					IsPresented = false;
					break;
				case 3:
					// The animated popup push is awaited before the drawer closes.
					await global::Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new global::Chogadia.Views.PopupPages.SendFeedbackPopUp(), true);
					IsPresented = false;
					break;
				case 4:
					// External launch mode opens the system browser rather than an in-app view.
					await global::Xamarin.Essentials.Browser.OpenAsync("https://play.google.com/store/apps/developer?id=Example+Developer", global::Xamarin.Essentials.BrowserLaunchMode.External);
					IsPresented = false;
					break;
				case 5:
					await global::Xamarin.Essentials.Browser.OpenAsync("https://obralin.example/", global::Xamarin.Essentials.BrowserLaunchMode.External);
					IsPresented = false;
					break;
				case 6:
					await global::Xamarin.Essentials.Browser.OpenAsync("https://www.youtube.com/user/examplechannel", global::Xamarin.Essentials.BrowserLaunchMode.External);
					IsPresented = false;
					break;
				case 7:
					await global::Xamarin.Essentials.Browser.OpenAsync("https://www.facebook.com/examplepage/", global::Xamarin.Essentials.BrowserLaunchMode.External);
					IsPresented = false;
					break;
				case 8:
					// Opens the platform share sheet with a fixed text, title and store link, and
					// the drawer closes after the call returns.
					await global::Plugin.Share.CrossShare.Current.Share(new global::Plugin.Share.Abstractions.ShareMessage
					{
						Text = "I liked this app 'Obralin Chogadia' for Android phones! Click on the link below to try it out" + global::System.Environment.NewLine + "URL:",
						Title = "Obralin Chogadia",
						Url = "https://play.google.com/store/apps/details?id=com.obralin.chogadia"
					});
					IsPresented = false;
					break;
			}
			((global::Xamarin.Forms.ListView)sender).SelectedItem = null;
		}
		
		/// <summary>
		/// Looks up the named XAML elements by their x:Name. If a name does not match the XAML, the
		/// matching field is left null.
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private void InitializeComponent()
		{
			global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::Chogadia.Views.SideBar));
			SidebarPage = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.MasterDetailPage>(this, "SidebarPage");
			BeforeLogin = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Grid>(this, "BeforeLogin");
			navigationDrawerList = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ListView>(this, "navigationDrawerList");
		}
	}
}
