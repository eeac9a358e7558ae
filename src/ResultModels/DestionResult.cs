/*
 * Plain data classes that hold one result. It has audit data, a list of destinations, an error
 * object and the integers From, To and Total. Each destination nests a Name object, zones and
 * group zones. No class here has any logic.
 */
using System;
using System.Collections.Generic;

namespace WebApplicationBedsRateApi.ResultModels
{
    public class DestionResult
    {
        public AuditData AuditData { get; set; }
        public List<Destination> Destinations { get; set; }
        public Error Error { get; set; }
        /// <summary>
        /// From, To and Total are plain integers, and nothing here checks that From is at most To
        /// or that either lies within Total.
        /// </summary>
        public int From { get; set; }
        public int To { get; set; }
        public int Total { get; set; }
    }

    public class AuditData
    {
        public List<string> Environment { get; set; }
        public string ProcessTime { get; set; }
        public string Release { get; set; }
        public string RequestHost { get; set; }
        public string ServerId { get; set; }
        public DateTime Timestamp { get; set; }
    }

    public class Name
    {
        public string Content { get; set; }
        public string LanguageCode { get; set; }
    }

    public class GroupZone
    {
        public string GroupZoneCode { get; set; }
        public Name Name { get; set; }
        /// <summary>
        /// Zones is a bare list of integers rather than Zone objects, so linking it to
        /// Zone.ZoneCode is up to the caller.
        /// </summary>
        public List<int> Zones { get; set; }
    }

    public class Zone
    {
        /// <summary>
        /// Description reuses the Name type (content plus language code), while the zone's own Name
        /// is a bare string.
        /// </summary>
        public Name Description { get; set; }
        public string Name { get; set; }
        public int ZoneCode { get; set; }
    }

    public class Destination
    {
        public string Code { get; set; }
        public string CountryCode { get; set; }
        public List<GroupZone> GroupZones { get; set; }
        public string IsoCode { get; set; }
        public Name Name { get; set; }
        public List<Zone> Zones { get; set; }
    }

    public class Error
    {
        public string Code { get; set; }
        public string Message { get; set; }
    }



}
