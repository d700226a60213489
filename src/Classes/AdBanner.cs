/*
 * Declares a Xamarin.Forms view that holds a chosen banner size and starts with the accent color
 * as its background.
 */
using Xamarin.Forms;

namespace Chogadia.Classes
{
    public class AdBanner : View
    {
        public enum Sizes
        {
            Standardbanner,
            LargeBanner,
            MediumRectangle,
            FullBanner,
            Leaderboard,
            SmartBannerPortrait
        }
        public Sizes Size { get; set; }

        public AdBanner()
        {
            BackgroundColor = Color.Accent;
        }
    }
}
