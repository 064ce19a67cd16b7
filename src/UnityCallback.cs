/*
 * Lets Java code call a C# action: the proxy implements the Java interface
 * com.tj.sdk.UnityCallback and hands each OnCallback string to the action, doing nothing when the
 * action is null.
 */
using UnityEngine;
using System;

public class UnityCallback : AndroidJavaProxy
{
      private Action<string> onCallback;

       public UnityCallback(Action<string> action) : base("com.tj.sdk.UnityCallback")
    {
        onCallback = action;
    }

    //安卓调用此方法
    public void OnCallback(string data)
    {
        if (null != onCallback)
        {
            onCallback(data);
        }
    }
}
