/*
 * Carries one image's identifiers, URL and height.
 */
namespace Obsalin
{
    public class OlxUserImages
    {
        public string external_id { get; set; }

        public int height { get; set; }

        /// <summary>
        /// Stored as a long, unlike the int id on OlxUserData.
        /// </summary>
        public long id { get; set; }

        public string url { get; set; }

        public OlxUserImages()
            : base()
        {
        }
    }
}
