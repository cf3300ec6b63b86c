/*
 * Forwards a payment request from Unity to a PayStart method on the current Android activity,
 * through one lazily created shared instance, and only while the static Ispay flag is true.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class AndroidTools
{
    public  static bool Ispay = false;
    private static AndroidTools _instance = null;
    AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
    public static AndroidTools Instance
    {
       get {
           if(_instance==null)
           {
                _instance = new AndroidTools();
           }
           return _instance;
       }
    }

    public void Pay(string ParamId,int ParamNum,string ParamName,string gameobject,string function)
    {
        // With Ispay false the call does nothing and no payment starts.
        if (Ispay)
        {
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("PayStart",ParamId,ParamNum,ParamName,gameobject,function); 
        }

    }
}
