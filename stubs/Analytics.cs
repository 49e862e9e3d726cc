/*
 * Stand-in for the analytics plugin: the component the game reaches as GameManager.instance.GA.
 * The analytics service is not rebuilt; each hit is printed through Debug.Log.
 */
using UnityEngine;

public class AnalyticsTracker : MonoBehaviour
{
    public void LogScreen(string title) => Debug.Log("GA screen " + title);

    public void LogEvent(string category, string action, string label, long value) =>
        Debug.Log("GA event " + category + " " + action + " " + label + " " + value);
}
