using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace helpwriterlibrary
{
    /// <summary>
    /// A help project: its pages in table-of-contents order and its options. An index is a
    /// page's position in that list, and an index out of range throws.
    /// </summary>
    public class HWProject
    {
        private List<HWPages> pages = new List<HWPages>();

        private string defaultpage = string.Empty;

        private string language = string.Empty;

        private string search = "internal";

        private string index = "internal";

        private string stylesheet = string.Empty;

        /// <summary>
        /// The .hwpj file the project was read from or last written to; empty when it has none.
        /// </summary>
        private string filename = string.Empty;

        public HWProject()
        {
        }

        /// <summary>
        /// Reads a project file written by Save.
        /// </summary>
        public HWProject(string filename)
        {
            XElement root = XDocument.Load(filename, LoadOptions.PreserveWhitespace).Root;
            defaultpage = root.Element("defaultpage").Value;
            language = root.Element("language").Value;
            search = root.Element("search").Value;
            index = root.Element("index").Value;
            stylesheet = root.Element("stylesheet").Value;
            foreach (XElement page in root.Elements("page"))
            {
                pages.Add(new HWPages(page.Element("title").Value, page.Element("parent").Value, page.Element("contentid").Value,
                    page.Element("body").Value, page.Elements("keyword").Select(keyword => keyword.Value).ToList()));
            }
            this.filename = filename;
        }

        /// <summary>
        /// Writes the project as XML. Line breaks are written as entities so that bodies come
        /// back with the ones they had.
        /// </summary>
        public void Save(string filename)
        {
            XElement root = new XElement("project",
                new XElement("defaultpage", defaultpage),
                new XElement("language", language),
                new XElement("search", search),
                new XElement("index", index),
                new XElement("stylesheet", stylesheet),
                pages.Select(page => new XElement("page",
                    new XElement("title", page.title),
                    new XElement("parent", page.parent),
                    new XElement("contentid", page.contentid),
                    page.keywords.Select(keyword => new XElement("keyword", keyword)),
                    new XElement("body", page.body))));
            XmlWriterSettings settings = new XmlWriterSettings { Indent = true, NewLineHandling = NewLineHandling.Entitize };
            using (XmlWriter writer = XmlWriter.Create(filename, settings))
            {
                root.Save(writer);
            }
            this.filename = filename;
        }

        public string GetFileName()
        {
            return filename;
        }

        public void AddContent(HWPages page)
        {
            checktitle(page.title);
            checkparent(-1, page);
            pages.Add(page);
        }

        /// <summary>
        /// When the title changed, the children of the old title follow the new one.
        /// </summary>
        public void replacepage(int i, HWPages page)
        {
            checktitle(page.title);
            checkparent(i, page);
            movechildren(pages[i].title, page.title);
            pages[i] = page;
        }

        public HWPages getpage(int i)
        {
            return pages[i];
        }

        /// <summary>
        /// The index of the first page with this title, or -1.
        /// </summary>
        public int findtitle(string title)
        {
            return pages.FindIndex(page => page.title == title);
        }

        /// <summary>
        /// The titles of the pages under this parent heading, in list order.
        /// </summary>
        public List<string> getheading(string parent)
        {
            return pages.Where(page => page.parent == parent).Select(page => page.title).ToList();
        }

        public List<string> gettitles()
        {
            return pages.Select(page => page.title).ToList();
        }

        public List<string> getallheadings()
        {
            return gettitles();
        }

        public int getnumchilds(int i)
        {
            return getheading(pages[i].title).Count;
        }

        public void moveuptoc(int i)
        {
            swapsibling(i, -1);
        }

        public void movedowntoc(int i)
        {
            swapsibling(i, 1);
        }

        /// <summary>
        /// Page i takes the place of the nearest page in that direction with the same parent.
        /// </summary>
        private void swapsibling(int i, int step)
        {
            HWPages page = pages[i];
            for (int j = i + step; j >= 0 && j < pages.Count; j += step)
            {
                if (pages[j].parent == page.parent)
                {
                    pages[i] = pages[j];
                    pages[j] = page;
                    return;
                }
            }
        }

        /// <summary>
        /// Throws when page i is not titled oldtitle. The children and the default page follow.
        /// </summary>
        public void updatetitle(int i, string oldtitle, string newtitle)
        {
            HWPages page = pages[i];
            if (page.title != oldtitle)
            {
                throw new ArgumentException("Page " + i + " is not titled " + oldtitle);
            }
            replacepage(i, new HWPages(newtitle, page.parent, page.contentid, page.body, page.keywords));
            if (defaultpage == oldtitle)
            {
                defaultpage = newtitle;
            }
        }

        public List<string> getkeywords(int i)
        {
            return pages[i].keywords;
        }

        public void changekeywords(int i, List<string> keywords)
        {
            pages[i].keywords = keywords;
        }

        public void deleteart(int i)
        {
            pages.RemoveAt(i);
        }

        /// <summary>
        /// Removes page i and every page below it; returns how many were below it.
        /// </summary>
        public int DeleteAll(int i)
        {
            string title = pages[i].title;
            pages.RemoveAt(i);
            int below = 0;
            int child;
            while ((child = pages.FindIndex(page => page.parent == title)) != -1)
            {
                below += 1 + DeleteAll(child);
            }
            return below;
        }

        /// <summary>
        /// Removes page i and gives its children its parent; returns how many moved up.
        /// </summary>
        public int DeleteRenameChilds(int i)
        {
            HWPages page = pages[i];
            pages.RemoveAt(i);
            return movechildren(page.title, page.parent);
        }

        /// <summary>
        /// Gives the children of oldparent the parent newparent; returns how many there were.
        /// </summary>
        private int movechildren(string oldparent, string newparent)
        {
            List<HWPages> children = pages.Where(page => page.parent == oldparent).ToList();
            foreach (HWPages page in children)
            {
                page.parent = newparent;
            }
            return children.Count;
        }

        /// <summary>
        /// A title is a key of the heading tree and the root key is empty, so an empty title
        /// would make a page its own child.
        /// </summary>
        private static void checktitle(string title)
        {
            if (string.IsNullOrEmpty(title))
            {
                throw new ArgumentException("A page needs a title.");
            }
        }

        /// <summary>
        /// Throws when page i, or a page with this title, would be the page's parent or stand
        /// above it, as the heading tree would then have no end.
        /// </summary>
        private void checkparent(int i, HWPages page)
        {
            for (int j = findtitle(page.parent); j != -1; j = findtitle(pages[j].parent))
            {
                if (j == i || pages[j].title == page.title)
                {
                    throw new ArgumentException("A page cannot be placed under itself.");
                }
            }
        }

        /// <summary>
        /// A content ID that no page has yet.
        /// </summary>
        public string makeContentID()
        {
            int number = pages.Count + 1;
            while (containscontentid("page" + number, -2))
            {
                number++;
            }
            return "page" + number;
        }

        /// <summary>
        /// True when a page other than page i has this content ID; -2 stands for a page not
        /// stored yet and excludes none.
        /// </summary>
        public bool containscontentid(string contentid, int i)
        {
            return pages.Where((page, j) => j != i).Any(page => page.contentid == contentid);
        }

        public string GetDefaultPage()
        {
            return defaultpage;
        }

        public void SetDefaultPage(string title)
        {
            defaultpage = title;
        }

        public string GetLanguage()
        {
            return language;
        }

        public void SetLanguage(string language)
        {
            this.language = language;
        }

        public string GetSearch()
        {
            return search;
        }

        public void SetSearch(string search)
        {
            this.search = search;
        }

        public string GetIndex()
        {
            return index;
        }

        public void SetIndex(string index)
        {
            this.index = index;
        }

        public string getstylesheet()
        {
            return stylesheet;
        }

        public void setstylesheet(string stylesheet)
        {
            this.stylesheet = stylesheet;
        }
    }
}
