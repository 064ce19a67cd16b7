// Stands in for the TJ SDK's mini-ad config: whether ads are open (the host's "ads on|off")
namespace BelviNia.TJAndroid.TJMiniAd
{
    public class TJCfg
    {
        public static bool adOpen = true;
    }
}
