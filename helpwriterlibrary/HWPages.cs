using System.Collections.Generic;

namespace helpwriterlibrary
{
    /// <summary>
    /// One page of a help project, which is also one heading of the table of contents. Its
    /// children are the pages whose parent is its title.
    /// </summary>
    public class HWPages
    {
        internal string title;

        /// <summary>
        /// The parent heading's title, or the root key for a top-level page.
        /// </summary>
        internal string parent;

        internal string contentid;

        internal string body;

        internal List<string> keywords;

        public HWPages(string title, string parent, string contentid, string body, List<string> keywords)
        {
            this.title = title;
            this.parent = parent;
            this.contentid = contentid;
            this.body = body;
            this.keywords = keywords;
        }

        public string GetTitle()
        {
            return title;
        }

        public string GetParent()
        {
            return parent;
        }

        public string GetIDNumber()
        {
            return contentid;
        }

        public string GetBody()
        {
            return body;
        }

        public List<string> getkeywords()
        {
            return keywords;
        }
    }
}
