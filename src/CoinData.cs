/*
 * Keeps the coin count, hint count and a start time in PlayerPrefs, so each property reads or
 * writes storage directly and the singleton holds no state of its own.
 */
using System;
using BelviNia;
using UnityEngine;

public class CoinData : MonoSingleton<CoinData>
{
    public int currentCoinNum
    {
        get { return PlayerPrefs.GetInt("CoinNum", 0); }
        set { PlayerPrefs.SetInt("CoinNum", value); }
    }

    public int hintNum
    {
        get { return PlayerPrefs.GetInt("HintNum", 0); }
        set { PlayerPrefs.SetInt("HintNum", value); }
    }

    public DateTime StartTime
    {
        // StartTime is stored as DateTime ticks in a string; when unset it gives 0 ticks, the
        // DateTime minimum.
        get { return new DateTime(long.Parse(PlayerPrefs.GetString("StartTime", "0"))); }
        set { PlayerPrefs.SetString("StartTime", value.Ticks.ToString()); }
    }
}
