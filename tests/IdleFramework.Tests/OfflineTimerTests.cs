/*
 * Walks one OfflineTimer through a leave-and-return cycle, sending Unity's messages by reflection
 * and reading the time it stores under offlineTime in PlayerPrefs. Leaving must record the current
 * time, and later leave messages must keep that first record. Returning must report the time away
 * once. Only a fresh leave after MarkOfflineModeExpended may produce another report.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using NUnit.Framework;
using UnityEngine;

namespace IdleEngine.Tests
{
    public class OfflineTimerTests
    {
        private static void Send(OfflineTimer timer, string message, params object[] args)
        {
            typeof(OfflineTimer).GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(timer, args);
        }

        [Test]
        public void ReportsTimeAwayUntilMarkedExpended()
        {
            OfflineTimer timer = new OfflineTimer();
            List<TimeSpan> reports = new List<TimeSpan>();
            Send(timer, "Awake");
            timer.OnOfflineModeFinished.AddListener(reports.Add);
            Send(timer, "OnEnable");
            Assert.AreEqual(0, reports.Count);

            DateTime before = DateTime.Now;
            Send(timer, "OnApplicationFocus", false);
            DateTime left = DateTime.Parse(PlayerPrefs.GetString("offlineTime"), CultureInfo.InvariantCulture);
            Assert.That(left, Is.InRange(before, DateTime.Now));
            // The stored time is moved an hour back so the report can be checked without waiting.
            string anHourAgo = DateTime.Now.AddHours(-1).ToString(CultureInfo.InvariantCulture);
            PlayerPrefs.SetString("offlineTime", anHourAgo);
            Send(timer, "OnApplicationPause", true);
            Send(timer, "OnApplicationQuit");
            Assert.AreEqual(anHourAgo, PlayerPrefs.GetString("offlineTime"));

            Send(timer, "OnApplicationFocus", true);
            Assert.AreEqual(1, reports.Count);
            // Five seconds of slack cover the run time and the fractional seconds that the
            // invariant text drops.
            Assert.That(reports[0], Is.EqualTo(TimeSpan.FromHours(1)).Within(TimeSpan.FromSeconds(5)));

            timer.MarkOfflineModeExpended();
            Send(timer, "OnApplicationPause", false);
            Send(timer, "OnApplicationFocus", true);
            Send(timer, "OnEnable");
            Assert.AreEqual(1, reports.Count);

            Send(timer, "OnApplicationPause", true);
            Send(timer, "OnApplicationFocus", true);
            Assert.AreEqual(2, reports.Count);
        }
    }
}
