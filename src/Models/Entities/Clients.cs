/*
 * Plain data shapes for clients, client groups, comment types, ClientDirrection records, API keys
 * and logged key calls, with no behavior. They sit in B2BAdmin.Models, not under B2BAdmin50, so
 * code elsewhere must import that namespace.
 */
using System;

namespace B2BAdmin.Models
{
    public class Client
    {
        public Guid uid { get; set; }
        public string name { get; set; }
        public string code { get; set; }
        public string external_uid { get; set; }
        public string giro { get; set; }
    }

    public class ClientGroup
    {
        public Guid uid { get; set; }
        public string GroupName { get; set; }
    }

    public class ClientCommentType
    {
        public Guid uid { get; set; }
        public string name { get; set; }
    }

    public class ClientDirrection
    {
        public Guid uid { get; set; }
        public string dirrection_type { get; set; }
        public string dirrection { get; set; }
        public string city { get; set; }
        public string country { get; set; }
    }

    public class ApiKey
    {
        public string api_key { get; set; }
        /// <summary>
        /// Nullable, so a key may be active, inactive or unset; test it with == true.
        /// </summary>
        public bool? active { get; set; }
    }

    public class ApiKeyCall
    {
        public Guid uid { get; set; }
        public DateTime create_date { get; set; }
        public string url { get; set; }
        public ApiKey api_key { get; set; }
    }
}
