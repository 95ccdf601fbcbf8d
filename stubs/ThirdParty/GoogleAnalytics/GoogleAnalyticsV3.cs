// Stands in for the Google Analytics plugin's GoogleAnalyticsV3 component: screens and events are written to the log.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public static GoogleAnalyticsV3 instance;

    void Awake()
    {
        if (instance != null)
        {
            Destroy(this);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void LogScreen(string title)
    {
        Debug.Log("[analytics] screen: " + title);
    }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Debug.Log(string.Format("[analytics] event: {0} / {1} / {2} / {3}", eventCategory, eventAction, eventLabel, value));
    }
}
