// Stand-in for Firebase (analytics service): nothing is sent; each call prints one line
// "Firebase: ..." with its arguments.
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus { Available, UnavailableOther }

    public class FirebaseApp
    {
        /// <summary>
        /// Always reports Available at once, unlike Firebase, whose check can report a missing or
        /// outdated dependency.
        /// </summary>
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync() => Task.FromResult(DependencyStatus.Available);
    }
}

namespace Firebase.Analytics
{
    public class Parameter
    {
        readonly string text;
        public Parameter(string parameterName, string parameterValue) { text = parameterName + "=" + parameterValue; }
        public override string ToString() => text;
    }

    public static class FirebaseAnalytics
    {
        public const string EventAppOpen = "app_open";

        public static void LogEvent(string name, params Parameter[] parameters) => Print("LogEvent", new object[] { name }.Concat(parameters).ToArray());
        public static void SetAnalyticsCollectionEnabled(bool enabled) => Print("SetAnalyticsCollectionEnabled", enabled);
        public static void SetCurrentScreen(string screenName, string screenClass) => Print("SetCurrentScreen", screenName, screenClass);

        static void Print(string call, params object[] args) => Console.WriteLine($"Firebase: {call}({string.Join(", ", args)})");
    }
}
