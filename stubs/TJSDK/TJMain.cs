// Stands in for the TJ SDK's mini-ad service: the cross-promotion icon, ready at once with a blank sprite and a URL
using UnityEngine;

namespace BelviNia.TJAndroid.TJMiniAd
{
    public class TJMain
    {
        public static TJMain Instance = new TJMain();

        TJDataItem icon = new TJDataItem { iconSprite = new Sprite { name = "TJMiniAd/icon" }, url = "https://example.com/tjminiad" };

        public bool isIconReady()
        {
            return icon != null;
        }

        public TJDataItem GetIconData()
        {
            return icon;
        }

        public void ShowIconEvent()
        {
            Debug.Log("[ads] icon shown");
        }

        public void OpenIconUrl(string url)
        {
            Application.OpenURL(url ?? icon.url);
        }
    }
}
