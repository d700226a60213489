// Stand-in for a phone's Xamarin.Forms platform: one main loop that runs posted actions and
// timers, and the device's answers to Xamarin.Forms (named sizes, browser, closing the app).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Host
{
    public class MainLoop : SynchronizationContext
    {
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        readonly HashSet<Timer> timers = new HashSet<Timer>();
        Thread thread;

        public bool OnMainThread => Thread.CurrentThread == thread;

        public override void Post(SendOrPostCallback d, object state) => queue.Add(() => d(state));

        public override void Send(SendOrPostCallback d, object state) => Run(() => d(state));

        public void Post(Action action) => queue.Add(action);

        /// <summary>Runs the action on the main loop and waits for it.</summary>
        public void Run(Action action)
        {
            if (OnMainThread)
            {
                action();
                return;
            }
            var done = new ManualResetEventSlim();
            Exception error = null;
            queue.Add(() =>
            {
                try { action(); }
                catch (Exception e) { error = e; }
                finally { done.Set(); }
            });
            done.Wait();
            if (error != null)
                Console.WriteLine("[error] " + error.Message);
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => Post(() =>
            {
                if (callback())
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
                else
                    lock (timers) timers.Remove(timer);
            }), null, Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
            lock (timers) timers.Add(timer);
            timer.Change(interval, Timeout.InfiniteTimeSpan);
        }

        /// <summary>Makes the calling thread the main thread and runs posted actions for ever.</summary>
        public void Loop()
        {
            thread = Thread.CurrentThread;
            SetSynchronizationContext(this);
            foreach (var action in queue.GetConsumingEnumerable())
            {
                try { action(); }
                catch (Exception e) { Console.WriteLine("[error] " + e.Message); }
            }
        }
    }

    public class PlatformServices : IPlatformServices
    {
        readonly MainLoop loop;

        public PlatformServices(MainLoop loop) => this.loop = loop;

        public bool IsInvokeRequired => !loop.OnMainThread;

        /// <summary>
        /// This is always light here, where a phone reports its system setting.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => loop.Post(action);

        public Ticker CreateTicker() => new LoopTicker(loop);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) =>
            size switch { NamedSize.Micro => 10, NamedSize.Small => 12, NamedSize.Large => 22, _ => 16 };

        public Color GetNamedColor(string name) => Color.Default;

        /// <summary>
        /// This stub gives a null stream where the phone platforms fetch the address, so web images
        /// load nothing.
        /// </summary>
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Task.FromResult<Stream>(null);

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

        /// <summary>
        /// The link is only printed here; a phone would open it in the browser, store or mail app.
        /// </summary>
        public void OpenUriAction(Uri uri) => Console.WriteLine("[browser] " + uri);

        public void StartTimer(TimeSpan interval, Func<bool> callback) => loop.StartTimer(interval, callback);

        public void QuitApplication()
        {
            Console.WriteLine("[closed] the app closed");
            Environment.Exit(0);
        }

        /// <summary>
        /// Every native view measures 100 by 20 here, where a phone measures the view by its
        /// content.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
            new SizeRequest(new Size(100, 20));
    }

    class LoopTicker : Ticker
    {
        readonly MainLoop loop;
        Timer timer;

        public LoopTicker(MainLoop loop) => this.loop = loop;

        protected override void EnableTimer() =>
            timer = new Timer(_ => loop.Post(() => SendSignals()), null, 16, 16);

        protected override void DisableTimer() => timer?.Dispose();
    }

    class PhoneInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 1920);

        public override Size ScaledScreenSize => new Size(360, 640);

        public override double ScalingFactor => 3;
    }

    public class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
