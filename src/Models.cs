/*
 * Plain data holders with no behaviour. LeadTarget keeps what its constructor is given, while Lead
 * and Log have only settable properties.
 */
using System;

namespace Obsalin
{
    /// <summary>
    /// Has no members; it is only passed from the host to the form.
    /// </summary>
    public class Account
    {
    }

    public class LeadTarget
    {
        public string ExtId { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// HasSameUrl compares this value with Lead.Url.
        /// </summary>
        public string Url { get; set; }
        public string ToolCode { get; set; }
        public string Keyword { get; set; }

        public LeadTarget(string extId, string name, string url, string toolCode, string keyword)
        {
            ExtId = extId;
            Name = name;
            Url = url;
            ToolCode = toolCode;
            Keyword = keyword;
        }
    }

    /// <summary>
    /// Shown in DataPanel&lt;Lead&gt;, which gives each public property its own column, headed by
    /// the split name, such as OpenHours as "Open Hours".
    /// </summary>
    public class Lead
    {
        public string Url { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Country { get; set; }
        public string Category { get; set; }
        /// <summary>
        /// HasSameExtId compares leads by this value.
        /// </summary>
        public string ExtId { get; set; }
        public string Phone { get; set; }
        public string Phone2 { get; set; }
        public string Website { get; set; }
        public string Reviews { get; set; }
        public string Rating { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public string Location { get; set; }
        public string OpenHours { get; set; }
        public int Progres { get; set; }
    }

    /// <summary>One line of the log.</summary>
    public class Log
    {
        public DateTime Time { get; set; }
        public string Tool { get; set; }
        public string Category { get; set; }
        public string Message { get; set; }
    }
}
