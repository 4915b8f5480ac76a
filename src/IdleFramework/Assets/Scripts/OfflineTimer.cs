/*
 * Measures how long the app was away and raises OnOfflineModeFinished with that span. Losing
 * focus, pausing or quitting saves the local time in PlayerPrefs and clears a stored expended
 * flag. Enabling or regaining focus while the flag is cleared reports now minus the saved time.
 * Only MarkOfflineModeExpended sets the flag again, so until a listener calls it each return
 * reports the span from the first save.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.Events;

namespace IdleEngine
{
    public class OfflineTimer : MonoBehaviour
    {
        /// <summary>
        /// A missing key reads as Expended, so a first launch raises no event.
        /// </summary>
        private const int NotExpended = 0;
        private const int Expended = 1;
        private readonly string offlinetimeKey="offlineTime";
        private readonly string offlinetimeExpendedKey = "offlineTimeExpended";
        public OfflineModeFinished OnOfflineModeFinished;

        void Awake()
        {
            // Awake runs before OnEnable, so the event exists when OnEnable invokes it.
            OnOfflineModeFinished = new OfflineModeFinished();
            OnOfflineModeFinished.AddListener(LogTimeOffline);
            Debug.Log("Added listener");
        }

        void OnEnable()
        {
            if (LoadOfflineTimeExpended() == NotExpended)
            {
                TimeSpan timeDelta = CalculateOfflineModeTimeSpan();
                OnOfflineModeFinished.Invoke(timeDelta);
            }
        }

        private int LoadOfflineTimeExpended()
        {
            return PlayerPrefs.GetInt(offlinetimeExpendedKey, Expended);
        }

        public void MarkOfflineModeExpended()
        {
            PlayerPrefs.SetInt(offlinetimeExpendedKey, Expended);
        }

        public void MarkOfflineModeNotExpended()
        {
            PlayerPrefs.SetInt(offlinetimeExpendedKey, NotExpended);
        }

        private static void LogTimeOffline(TimeSpan delta)
        {
            Debug.Log("Time span: " + delta);
        }

        void OnApplicationFocus(bool hasFocus)
        {
            if (hasFocus)
            {
                InvokeOfflineTimeModeEventIfNotExpended();
            }
            else
            {
                SaveGoingIntoOfflineModeDate();
            }
        }

        private void InvokeOfflineTimeModeEventIfNotExpended()
        {
            if (LoadOfflineTimeExpended() == NotExpended) {
                TimeSpan timeDelta = CalculateOfflineModeTimeSpan();
                OnOfflineModeFinished.Invoke(timeDelta);
            }
        }

        private void SaveGoingIntoOfflineModeDate()
        {
            // Only the first departure after an expended period records a time; later pause,
            // focus-loss or quit calls keep that timestamp.
            if (LoadOfflineTimeExpended() == Expended) { 
                // Written before the flag is cleared, in the round-trip "o" format that LoadTime
                // parses back.
                string dateTime = DateTime.Now.ToString("o", CultureInfo.InvariantCulture);
                PlayerPrefs.SetString(offlinetimeKey, dateTime);
                MarkOfflineModeNotExpended();
            }
        }

        DateTime LoadTime()
        {
            string date = PlayerPrefs.GetString(offlinetimeKey);
            return DateTime.Parse(date, CultureInfo.InvariantCulture);
        }

        void OnApplicationQuit()
        {
            SaveGoingIntoOfflineModeDate();
        }

        void OnApplicationPause(bool pauseStatus)
        {
            if (pauseStatus) SaveGoingIntoOfflineModeDate();
        }

        private TimeSpan CalculateOfflineModeTimeSpan()
        {
            return DateTime.Now - LoadTime();
        }

        [Serializable]
        public class OfflineModeFinished : UnityEvent<TimeSpan>
        {
        }
        
    }
}
