using System;

namespace ValleRia.LocalNotifications
{
    /// <summary>
    /// A local notification: its ID, texts, the date it is shown at, and its icons (names of the
    /// app's icon resources; empty for the default icon).
    /// </summary>
    public struct SLocalNotification
    {
        public string ID;
        public string Title;
        public string Message;
        public DateTime Date;
        public string SmallIcon;
        public string LargeIcon;

        public SLocalNotification(string _id, string _title, string _message, DateTime _date, string _smallIcon, string _largeIcon)
        {
            ID = _id;
            Title = _title;
            Message = _message;
            Date = _date;
            SmallIcon = _smallIcon;
            LargeIcon = _largeIcon;
        }

        public override string ToString()
        {
            return string.Format("[SLocalNotification ID={0}, Title={1}, Message={2}, Date={3:yyyy-MM-dd HH:mm}, SmallIcon={4}, LargeIcon={5}]",
                ID, Title, Message, Date, SmallIcon, LargeIcon);
        }
    }
}
