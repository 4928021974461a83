/*
 * Holds a page text stored under a page key.
 */
namespace QuasaLia.WAModel.Management
{
    public class PageMaintenance
    {
        public string PageKey { get; set; }
        public string Content { get; set; }
    }
}
