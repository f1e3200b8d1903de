// Stands in for the device's local-notification service: keeps what the game scheduled.
using System.Collections.Generic;

namespace Device
{
    public static class LocalNotifications
    {
        public class Scheduled
        {
            public string Id;
            public int DelaySeconds;
            public string Message;
        }

        private static readonly List<Scheduled> scheduled = new List<Scheduled>();

        /// <summary>What is scheduled now, in the order it was scheduled.</summary>
        public static IReadOnlyList<Scheduled> List { get { return scheduled; } }

        public static void RequestPermission()
        {
        }

        /// <summary>A notification scheduled again under the same id replaces the pending one.</summary>
        public static void Schedule(string id, int delaySeconds, string message)
        {
            scheduled.RemoveAll(n => n.Id == id);
            scheduled.Add(new Scheduled { Id = id, DelaySeconds = delaySeconds, Message = message });
        }

        public static void CancelAll()
        {
            scheduled.Clear();
        }
    }
}
