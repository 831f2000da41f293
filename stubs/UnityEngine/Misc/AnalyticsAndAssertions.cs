// Stand-in for UnityEngine.Analytics (events go nowhere: no network) and UnityEngine.Assertions (failures throw
// AssertionException, as Unity's Assert does with raiseExceptions set). The game only imports these namespaces.
using System;
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok, NotInitialized, AnalyticsDisabled, TooManyItems, SizeLimitReached, TooManyRequests, InvalidData, UnsupportedPlatform }

    public static partial class Analytics
    {
        public static bool enabled { get; set; }
        /// <summary>
        /// Both overloads send nothing and return Ok whatever enabled says; Unity sends the event
        /// and may report failure.
        /// </summary>
        public static AnalyticsResult CustomEvent(string customEventName) => AnalyticsResult.Ok;
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData) => AnalyticsResult.Ok;
    }
}

namespace UnityEngine.Assertions
{
    public partial class AssertionException : Exception
    {
        public AssertionException(string message, string userMessage) : base(userMessage == null ? message : message + "\n" + userMessage) { }
    }

    public static partial class Assert
    {
        public static bool raiseExceptions = true;
        static void Fail(string message, string userMessage)
        {
            if (raiseExceptions) throw new AssertionException(message, userMessage);
            Debug.LogAssertion(userMessage == null ? message : message + "\n" + userMessage);
        }
        /// <summary>
        /// These checks always run; Unity's Assert methods are conditional on UNITY_ASSERTIONS and
        /// vanish from builds without it.
        /// </summary>
        public static void IsTrue(bool condition, string message = null) { if (!condition) Fail("Value was False", message); }
        public static void IsFalse(bool condition, string message = null) { if (condition) Fail("Value was True", message); }
        public static void IsNull(object value, string message = null) { if (!(value == null || value is Object o && o == null)) Fail("Value was not Null", message); }
        public static void IsNotNull(object value, string message = null) { if (value == null || value is Object o && o == null) Fail("Value was Null", message); }
        public static void AreEqual<T>(T expected, T actual, string message = null) { if (!EqualityComparer<T>.Default.Equals(expected, actual)) Fail("Values are not equal.\nExpected: " + expected + " == " + actual, message); }
        public static void AreNotEqual<T>(T expected, T actual, string message = null) { if (EqualityComparer<T>.Default.Equals(expected, actual)) Fail("Values are equal.\nExpected: " + expected + " != " + actual, message); }
    }
}
