// Stand-in for Unity Analytics (UnityEngine.Analytics.Analytics): nothing is sent anywhere; it keeps what it was given.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        /// <summary>
        /// The custom events, in order: each event's name and its data.
        /// </summary>
        public static List<KeyValuePair<string, IDictionary<string, object>>> customEvents = new List<KeyValuePair<string, IDictionary<string, object>>>();

        public static Gender userGender = Gender.Unknown;

        /// <summary>
        /// 0 until set.
        /// </summary>
        public static int userBirthYear;

        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            customEvents.Add(new KeyValuePair<string, IDictionary<string, object>>(customEventName, eventData));
        }

        public static void SetUserGender(Gender gender)
        {
            userGender = gender;
        }

        public static void SetUserBirthYear(int birthYear)
        {
            userBirthYear = birthYear;
        }
    }
}
