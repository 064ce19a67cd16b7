// Stands in for the TJ SDK's ad service: banners print, a rewarded ad "plays" unless the host switched ads off
using System;
using System.Collections.Generic;
using BelviNia.TJAndroid.TJMiniAd;
using UnityEngine;

public static class TJAds
{
    public enum Place { 进入关卡界面 }

    public class Param
    {
        public Place place;
        public Dictionary<TJ.DevKit.EventType, Action> cbi = new Dictionary<TJ.DevKit.EventType, Action>();
    }

    public static void ShowBanner(Param p)
    {
        Debug.Log("[ads] banner " + p.place);
    }

    public static void ShowReward(Param p)
    {
        if (TJCfg.adOpen)
        {
            Debug.Log("[ads] reward played");
            p.cbi[TJ.DevKit.EventType.发放奖励]();
        }
        else
        {
            Debug.Log("[ads] no ad");
            if (p.cbi.TryGetValue(TJ.DevKit.EventType.没有广告, out Action noAd))
            {
                noAd();
            }
        }
    }
}
