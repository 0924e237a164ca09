/*
 * Entities for sales routes: a Route may be assigned to a user, and a RouteClient places a client
 * on a route.
 */
using System;

namespace B2BAdmin.Models
{
    public class User
    {
        public Guid uid { get; set; }
        public string Name { get; set; }
        public double? latitude { get; set; }
        public double? longitude { get; set; }
    }

    public class Route
    {
        public Guid uid { get; set; }
        public string name { get; set; }
        public Guid? current_user_uid { get; set; }
        public User User { get; set; }
    }

    public class RouteClient
    {
        public Guid uid { get; set; }
        public Guid client_uid { get; set; }
        /// <summary>
        /// The position is nullable, so a client can sit on a route without one, and any ordering
        /// by it has to decide where nulls go.
        /// </summary>
        public int? order { get; set; }
        public Client Client { get; set; }
        public Route Route { get; set; }
    }
}
