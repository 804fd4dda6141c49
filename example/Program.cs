// The Unity player's part for AdsControl; README.md lists its commands.
using System;
using UnityEngine;

// Screen size comes from the first two command-line arguments.
Screen.width = int.Parse(args[0]);
Screen.height = int.Parse(args[1]);
string line;
while ((line = Console.ReadLine()) != null)
{
    // Commands are words split on single spaces; an unknown first word is skipped, while a missing
    // or malformed argument throws.
    string[] word = line.Split(' ');
    switch (word[0])
    {
        case "load": MonoBehaviour.Load<AdsControl>(); break;
        case "pref": PlayerPrefs.SetInt(word[1], int.Parse(word[2])); break;
        // Reflection reaches public fields only, and the value must parse as a bool.
        case "set": typeof(AdsControl).GetField(word[1]).SetValue(AdsControl.Instance, bool.Parse(word[2])); break;
        case "send": AdsControl.Instance.SendMessage(word[1]); break;
        case "tap": AdsControl.Instance.Tap(float.Parse(word[1]), float.Parse(word[2])); break;
        case "wait": MonoBehaviour.Wait(float.Parse(word[1])); break;
        case "video": AppTrackerAndroid.onMediaFinishedEvent(bool.Parse(word[1])); break;
    }
}
