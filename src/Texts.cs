/*
 * English default texts for the tool's form, reached through BaseConfig<T>.Current.
 * TranslationTexts holds the form's labels, messages and tips. Core holds two messages that are
 * not tied to a single form.
 */
using Sunny.UI;

namespace Obsalin
{
    /// <summary>
    /// Current is a single shared instance per type. SaveSession and SetDataList show Successfully
    /// from it, and the settings dialog takes its title from OtherOptions.
    /// </summary>
    public class TranslationTexts : BaseConfig<TranslationTexts>
    {
        public string Category { get; set; } = "Category";
        public string LimitResults { get; set; } = "Limit results";
        public string Data { get; set; } = "Data";
        public string SaveToList { get; set; } = "Save to list";
        public string Options { get; set; } = "Options";
        public string IsDebug { get; set; } = "Debug";
        public string IsLoadImages { get; set; } = "Load images";
        public string Start { get; set; } = "Start";
        public string Stop { get; set; } = "Stop";
        public string Continue { get; set; } = "Continue";
        public string ExportToExcel { get; set; } = "Export to Excel";
        public string OtherOptions { get; set; } = "Other options";
        public string Actions { get; set; } = "Actions";
        public string ClearCache { get; set; } = "Clear cache";
        public string Test { get; set; } = "Test";
        public string Process { get; set; } = "Process";
        public string Results { get; set; } = "Results";
        public string Logs { get; set; } = "Logs";
        public string Starting { get; set; } = "Starting";
        /// <summary>
        /// Text to show when a run is started without a list picked in SaveToList.
        /// </summary>
        public string SelectListBeforeStart { get; set; } = "Select a list to save to before you start.";
        public string NoResultStop { get; set; } = "No results found, stopped.";
        public string GetDetail { get; set; } = "Getting details";
        /// <summary>
        /// Texts for cases met while getting a target's details.
        /// </summary>
        public string DetailDataNotFound { get; set; } = "Detail data not found";
        public string LinkToUserNotFound { get; set; } = "Link to user not found";
        /// <summary>
        /// Text for a lead that matches one already found.
        /// </summary>
        public string DuplicateData { get; set; } = "Duplicate data";
        public string Completed { get; set; } = "Completed";
        public string Successfully { get; set; } = "Successfully";
    }

    public class Core : BaseConfig<Core>
    {
        public string ReadyToStart { get; set; } = "Ready to start.";
        /// <summary>
        /// The [NamaCrawl] mark stays as it is; nothing in this class replaces it.
        /// </summary>
        public string SessionNotCompleted { get; set; } = "The last [NamaCrawl] session was not completed. Continue it?";
    }
}
