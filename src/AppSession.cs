/*
 * Holds the working state of one named session: its code and name, search inputs, page and scroll
 * positions, status flags, settings, and the lists of targets, results, logs and ID strings that a
 * run fills, plus three counters and a UTC timestamp. The constructor gives every field a usable
 * starting value. SetData later swaps in new result and log lists. OlxUser is a separate JSON
 * wrapper whose payload sits under a "data" key.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obsalin
{
    public class AppSession
    {
        public string Code { get; set; }

        public string Name { get; set; }

        public string LastProcess { get; set; }

        public string SearchKeyword { get; set; }

        public string Category { get; set; }

        public int TargetLimit { get; set; }

        public bool IsDebug { get; set; }

        public bool IsLoadImage { get; set; }

        public int Page { get; set; }

        public int ScrollKe { get; set; }

        public bool IsProcessing { get; set; }

        public bool IsStopScroll { get; set; }

        public Obsalin.AppSettings Cfg { get; set; }

        public System.Collections.Generic.List<Obsalin.LeadTarget> Targets { get; set; }

        public System.Collections.Generic.List<Obsalin.Lead> Results { get; set; }

        public System.Collections.Generic.List<Obsalin.Log> Logs { get; set; }

        public System.Collections.Generic.List<string> ListIds { get; set; }

        public System.Collections.Generic.List<string> ListIdsStr { get; set; }

        public int JmlInsert { get; set; }

        public int JmlUpdate { get; set; }

        public int JmlIgnored { get; set; }

        public System.DateTime LastUpdate { get; set; }

        /// <summary>
        /// Strings start empty rather than null and every list starts empty, so readers need no
        /// null checks on a fresh session. TargetLimit defaults to 10, Page and ScrollKe start at
        /// 1, the three counters start at 0, and LastUpdate records the creation time in UTC.
        /// </summary>
        public AppSession(string code, string name, Obsalin.AppSettings cfg)
        {
            this.Code = code;
            this.Name = name;
            this.LastProcess = "";
            this.SearchKeyword = "";
            this.Category = "";
            this.TargetLimit = 10;
            this.IsDebug = false;
            this.IsLoadImage = false;
            this.Page = 1;
            this.ScrollKe = 1;
            this.IsProcessing = false;
            this.IsStopScroll = false;
            this.Cfg = cfg;
            this.Targets = new System.Collections.Generic.List<Obsalin.LeadTarget>();
            this.Results = new System.Collections.Generic.List<Obsalin.Lead>();
            this.Logs = new System.Collections.Generic.List<Obsalin.Log>();
            this.ListIds = new System.Collections.Generic.List<string>();
            this.ListIdsStr = new System.Collections.Generic.List<string>();
            this.JmlInsert = 0;
            this.JmlUpdate = 0;
            this.JmlIgnored = 0;
            this.LastUpdate = System.DateTime.UtcNow;
        }

        /// <summary>
        /// Keeps the caller's list objects themselves, so later changes the caller makes to them
        /// also show here. Null is not checked, so Results or Logs can become null. Targets, the ID
        /// lists and the counters are left as they are, and LastUpdate is refreshed.
        /// </summary>
        public void SetData(System.Collections.Generic.List<Obsalin.Lead> results, System.Collections.Generic.List<Obsalin.Log> logs)
        {
            this.Results = results;
            this.Logs = logs;
            this.LastUpdate = System.DateTime.UtcNow;
        }
    }

    public class OlxUser
    {
        /// <summary>
        /// Json.NET reads and writes this property under the JSON name "data".
        /// </summary>
        [JsonProperty("data")]
        public OlxUserData UserData { get; set; }

        /// <summary>
        /// UserData stays null until deserialization or a caller sets it.
        /// </summary>
        public OlxUser()
        {
        }
    }
}
