/*
 * Contract for an analytics backend: setup, events by name with optional parameters, and pause
 * notifications.
 */
using System.Collections.Generic;

namespace AFramework.Analytics
{
    public interface IAnalytic
    {
        void Init();

        void TrackEvent(string eventName);

        void TrackEvent(string eventName, Dictionary<string, object> parameters);

        void ApplicationOnPause(bool Paused);
    }
}
