using UnityEngine;

class PrivariaConfig {

    /// <summary>
    /// Runs once when the runtime loads, with no object in the scene needed, and sets a 60 fps
    /// target.
    /// </summary>
    [RuntimeInitializeOnLoadMethod]
    static void OnRuntimeMethodLoad ()
    {
        PrivariaLogger.Log("Setting target fps to 60");
        Application.targetFrameRate = 60;

        AddNotificationsManager();
    }

 /// <summary>
    /// Add a "Notifications Manager" game object to the scene.
    /// This object will be in charge of scheduling and handling
    /// local notifications.
    /// </summary>
    static void AddNotificationsManager()
    {
        GameObject gameObject = new GameObject("Notifications Manager");
        gameObject.AddComponent<NotificationsManager>();
    }
}
