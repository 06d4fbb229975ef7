using System;
using System.Collections.Generic;
using System.IO;
using helpwriterlibrary;
using Xunit;

namespace helpwriterlibrary.Tests
{
    public class HWProjectTests
    {
        /// <summary>
        /// The parent the editors give a top-level page: the root key, empty in this build.
        /// </summary>
        private const string Root = "";

        private static HWPages Page(string title, string parent, string contentid)
        {
            return new HWPages(title, parent, contentid, "<p>" + title + "</p>", new List<string>());
        }

        /// <summary>
        /// Guide (Start, Topics (Detail)), Appendix; stored in the order Guide, Start, Appendix,
        /// Topics, Detail.
        /// </summary>
        private static HWProject Sample()
        {
            HWProject project = new HWProject();
            project.AddContent(Page("Guide", Root, "guide"));
            project.AddContent(Page("Start", "Guide", "start"));
            project.AddContent(Page("Appendix", Root, "appendix"));
            project.AddContent(Page("Topics", "Guide", "topics"));
            project.AddContent(Page("Detail", "Topics", "page6"));
            return project;
        }

        [Fact]
        public void SavingPagesAsTheEditorsDo()
        {
            HWProject project = Sample();
            string contentid = project.makeContentID();
            Assert.False(project.containscontentid(contentid, -2));
            Assert.True(project.containscontentid("start", -2));
            Assert.False(project.containscontentid("start", 1));
            project.AddContent(Page("New", Root, contentid));
            Assert.Equal(new[] { "Guide", "Appendix", "New" }, project.getheading(Root));

            project.replacepage(3, Page("Chapters", "Guide", "topics"));
            Assert.Equal(new[] { "Start", "Chapters" }, project.getheading("Guide"));
            Assert.Equal(new[] { "Detail" }, project.getheading("Chapters"));
        }

        [Fact]
        public void MovingAHeadingSwapsItWithItsNearestSibling()
        {
            HWProject project = Sample();
            project.movedowntoc(0);
            project.moveuptoc(project.findtitle("Topics"));
            project.moveuptoc(project.findtitle("Topics"));
            Assert.Equal(new[] { "Appendix", "Topics", "Guide", "Start", "Detail" }, project.gettitles());
        }

        [Fact]
        public void RenamingAHeadingTakesItsChildrenKeywordsAndTheDefaultPage()
        {
            HWProject project = Sample();
            project.SetDefaultPage("Topics");
            project.changekeywords(3, new List<string> { "chapters" });
            project.updatetitle(3, "Topics", "Chapters");
            Assert.Equal(new[] { "Detail" }, project.getheading("Chapters"));
            Assert.Equal("Chapters", project.GetDefaultPage());
            Assert.Equal(new[] { "chapters" }, project.getkeywords(3));
            // A title that page 0 does not have.
            Assert.Throws<ArgumentException>(() => project.updatetitle(0, string.Empty, "Other"));
        }

        [Fact]
        public void DeletesCountWhatWasBelowThePage()
        {
            HWProject project = Sample();
            Assert.Equal(2, project.getnumchilds(0));
            Assert.Equal(3, project.DeleteAll(0));
            Assert.Equal(new[] { "Appendix" }, project.gettitles());

            project = Sample();
            Assert.Equal(2, project.DeleteRenameChilds(0));
            Assert.Equal(new[] { "Start", "Appendix", "Topics" }, project.getheading(Root));
            project.deleteart(project.findtitle("Detail"));
            Assert.Equal(new[] { "Start", "Appendix", "Topics" }, project.gettitles());
        }

        [Fact]
        public void NoSelectionEmptyTitlesAndPagesUnderThemselvesThrowAndChangeNothing()
        {
            HWProject empty = new HWProject();
            foreach (Action action in new Action[] { () => empty.getpage(0), () => empty.moveuptoc(0), () => empty.movedowntoc(0),
                () => empty.getkeywords(0), () => empty.changekeywords(0, new List<string>()), () => empty.getnumchilds(0),
                () => empty.deleteart(0), () => empty.DeleteAll(0), () => empty.DeleteRenameChilds(0), () => empty.updatetitle(0, "", "New") })
            {
                Assert.Throws<ArgumentOutOfRangeException>(action);
            }

            HWProject project = Sample();
            Assert.Throws<ArgumentException>(() => project.AddContent(Page(string.Empty, Root, "empty")));
            Assert.Throws<ArgumentException>(() => project.replacepage(0, Page(string.Empty, Root, "guide")));
            Assert.Throws<ArgumentException>(() => project.updatetitle(0, "Guide", string.Empty));
            // The editors' parent lists hold the page itself and the pages below it.
            Assert.Throws<ArgumentException>(() => project.replacepage(3, Page("Topics", "Detail", "topics")));
            Assert.Throws<ArgumentException>(() => project.AddContent(Page("Guide", "Guide", "again")));
            Assert.Equal(new[] { "Guide", "Start", "Appendix", "Topics", "Detail" }, project.gettitles());
            Assert.Equal(new[] { "Start", "Topics" }, project.getheading("Guide"));
        }

        [Fact]
        public void AWrittenProjectFileComesBackAsItWas()
        {
            HWProject project = Sample();
            project.SetDefaultPage("Start");
            project.SetLanguage("de-DE");
            project.SetSearch("external");
            project.SetIndex("external");
            project.setstylesheet("p {\r\n  color: red;\r\n}");
            project.AddContent(new HWPages("Markup", "Appendix", "markup", "<p class=\"a\">x &amp; <b>y</b></p>\r\n\t ", new List<string> { "one", " " }));
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".hwpj");
            project.Save(file);
            HWProject read = new HWProject(file);
            File.Delete(file);

            Assert.Equal(file, read.GetFileName());
            Assert.Equal(new[] { "Start", "de-DE", "external", "external", project.getstylesheet() },
                new[] { read.GetDefaultPage(), read.GetLanguage(), read.GetSearch(), read.GetIndex(), read.getstylesheet() });
            Assert.Equal(project.gettitles(), read.gettitles());
            for (int i = 0; i < project.gettitles().Count; i++)
            {
                HWPages written = project.getpage(i);
                HWPages page = read.getpage(i);
                Assert.Equal(new[] { written.GetParent(), written.GetIDNumber(), written.GetBody() }, new[] { page.GetParent(), page.GetIDNumber(), page.GetBody() });
                Assert.Equal(written.getkeywords(), page.getkeywords());
            }
        }
    }
}
