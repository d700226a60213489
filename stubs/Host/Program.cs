// The phone: starts the app as a phone head's LoadApplication does, prints the shown screen as
// text after the start and after each command, and takes one command a line from standard input.
using System;
using System.Threading;
using Chogadia;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Host
{
    static class Program
    {
        static readonly MainLoop loop = new MainLoop();
        static readonly Screen screen = new Screen();

        static void Main()
        {
            Device.PlatformServices = new PlatformServices(loop);
            Device.Info = new PhoneInfo();
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            MessagingCenter.Subscribe<Page, AlertArguments>(screen, Page.AlertSignalName, (page, alert) =>
            {
                Console.WriteLine($"[alert] {alert.Title}: {alert.Message}");
                alert.SetResult(false);
            });
            new Thread(Phone) { IsBackground = true }.Start();
            loop.Loop();
        }

        static void Phone()
        {
            loop.Run(() => new App());
            Show();
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                // A transcript shows each command before what it brought.
                if (Console.IsInputRedirected)
                    Console.WriteLine("> " + line);
                string[] words = line.TrimStart().Split(' ', 2);
                if (words[0] == "wait")
                    Thread.Sleep(TimeSpan.FromSeconds(double.Parse(words[1])));
                else if (words[0] != "")
                    loop.Run(() => screen.Do(words[0], words.Length > 1 ? words[1] : null));
                Show();
            }
            Environment.Exit(0);
        }

        /// <summary>
        /// Lets the app's background work settle, gives new pages their platform (which sends
        /// their waiting alerts), then prints the screen.
        /// </summary>
        static void Show()
        {
            int enabled;
            do
            {
                Thread.Sleep(300);
                enabled = 0;
                loop.Run(() => enabled = screen.EnablePages());
            }
            while (enabled > 0);
            loop.Run(screen.Print);
        }
    }
}
