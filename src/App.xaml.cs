/*
 * Opens the SQLite connection into shared global state, upgrades the database when its stored
 * version lags, counts launches, and checks the store version at most once a day, then shows the
 * side bar inside a navigation page.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Chogadia.Models;
using Chogadia.Views;
using Chogadia.Interfaces;
using SQLite;
using Plugin.Connectivity;

namespace Chogadia
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();

            DLToolkit.Forms.Controls.FlowListView.Init();

            // Not awaited, but with no await inside it runs to completion here, before MainPage is
            // set.
            CheckDbVersion();

            MainPage = new NavigationPage(new SideBar());
        }

        public async Task CheckDbVersion()
        {
            // The connection is stored first, because the upgrade and table updates below run
            // after it.
            Global.SQLiteConnection = DependencyService.Get<ISQLite>().GetConnectionWithCreateDatabase();

            UpgradeDB();

            UpdateLikeAndUpdateTable();
        }

        private void UpgradeDB()
        {
            // Upgrades run only while the stored version is below the current one.
            if (Global.GetDatabaseVersion() < Global.DATABASE_VERSION)
            {
                Global.UpgradeDB();
            }
        }

        private void UpdateLikeAndUpdateTable()
        {
            ApplikeModel.Applike applike = ApplikeModel.Get();

            // Launches are counted only until the user opts out.
            if (applike.IsNeverShow == false)
            {
                applike.LikeCount = applike.LikeCount + 1;

                ApplikeModel.Update(applike);
            }

            AppUpdateModel.AppUpdate appUpdate = AppUpdateModel.Get();

            // Comparing the day string with the stored one makes the store version lookup run at
            // most once per calendar day.
            string strDateTime = DateTime.Now.ToString("dd/MM/yyyy");

            if (appUpdate.ShowDate != strDateTime)
            {
                appUpdate.ShowDate = strDateTime;

                AppUpdateModel.Update(appUpdate);

                Global.GetAndroidStoreAppVersion();
            }
        }

        protected override void OnStart()
        {

        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
