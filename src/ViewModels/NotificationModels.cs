/*
 * Plain data carriers for notifications, an empty push-notification type and dashboard widget
 * entries, with no logic.
 */
using System;
using System.Collections.Generic;

namespace B2BAdmin.ViewModels
{
    public class NotificationModel
    {
        public Guid Uid { get; set; }
        public Guid? UserUid { get; set; }
        public string Subject { get; set; }
        public string Message { get; set; }
        public string Content { get; set; }
        public DateTime CreateDate { get; set; }
    }

    public class PushNotificationModel
    {
    }

    public class DashboardModel
    {
        public string Widget { get; set; }
        public int Order { get; set; }
        /// <summary>
        /// Null until assigned; keys and values are both strings.
        /// </summary>
        public Dictionary<string, string> Parametars { get; set; }
    }
}
