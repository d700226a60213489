using System;
using System.Collections.Generic;
using System.Linq;
using Chogadia.Interfaces;
using Chogadia.Services;
using Chogadia.ViewsModels;
using Xamarin.Forms;
using static Chogadia.Models.GetData;

[assembly: Dependency(typeof(SetAlarmService))]
namespace Chogadia.Services
{
    public class SetAlarmService : ISetAlarm
    {
        // Each call replaces the alarms of the calls before it.
        static int generation;

        /// <summary>
        /// Notifies the user at the start of each of today's later periods whose kind is switched on.
        /// </summary>
        public void SetAlarmActivity()
        {
            int current = ++generation;
            var kinds = DependencyService.Get<ISQLite>().GetAllchecked().Select(a => a.ID).ToList();
            foreach (var alarm in UpcomingAlarms(ContentViewModel.SetUseralarm(), kinds, DateTime.Now))
            {
                Device.StartTimer(alarm.Key - DateTime.Now, () =>
                {
                    if (current == generation)
                        Application.Current.MainPage.DisplayAlert("Chogadia", alarm.Value + " Choghadiya has started", "OK");
                    return false;
                });
            }
        }

        /// <summary>
        /// Start and name of each period after now whose kind is one of the kinds. The periods run
        /// from today's sunrise, so a start earlier than the first one falls after midnight.
        /// </summary>
        public static List<KeyValuePair<DateTime, string>> UpcomingAlarms(List<ChogadiaData> periods, List<string> kinds, DateTime now)
        {
            var alarms = new List<KeyValuePair<DateTime, string>>();
            if (periods.Count == 0)
                return alarms;
            TimeSpan first = TimeSpan.Parse(periods[0].StartTime);
            foreach (var period in periods.Where(p => kinds.Contains(p.ChogadiaName)))
            {
                TimeSpan start = TimeSpan.Parse(period.StartTime);
                DateTime at = now.Date + start + (start < first ? TimeSpan.FromDays(1) : TimeSpan.Zero);
                if (at > now)
                    alarms.Add(new KeyValuePair<DateTime, string>(at, period.ChogadiaName));
            }
            return alarms;
        }
    }
}
