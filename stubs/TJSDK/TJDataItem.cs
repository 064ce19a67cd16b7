// Stands in for the TJ SDK's mini-ad item: the cross-promotion icon and its link
using UnityEngine;

namespace BelviNia.TJAndroid.TJMiniAd
{
    public class TJDataItem
    {
        public Sprite iconSprite;
        public string url;

        public override string ToString()
        {
            return url;
        }
    }
}
