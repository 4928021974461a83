/*
 * Property classes for users, the messages sent between them, and activity records. DbHelper maps
 * them by property name.
 */
using System;

namespace QuasaLia.WAModel.Users
{
    public enum MessageCategory { Message }

    public enum MessageStatus { UnRead, Received }

    public class User
    {
        public int UserID { get; set; }
        public string NickName { get; set; }
        public string Email { get; set; }
    }

    public class Message
    {
        public string Content { get; set; }
        public string CreatedBy { get; set; }
        public DateTime CreatedTime { get; set; }
        public int From { get; set; }
        public int To { get; set; }
        public string MsgCategory { get; set; }
        /// <summary>
        /// Text form of a MessageStatus; the Payforback test reads back UnRead.
        /// </summary>
        public string Status { get; set; }
        public int ProjectId { get; set; }
    }

    public class Active
    {
        public int ActiveTypeId { get; set; }
        public DateTime OccurDate { get; set; }
        public int ProjectId { get; set; }
        public int UpdateId { get; set; }
        public int UserId { get; set; }
    }
}
