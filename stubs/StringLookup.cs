// Stand-in for the program's own hidden strings, which are not part of this source. It decodes
// nothing and gives string.Empty for every id: PageEditor2 wraps a page body in two of these,
// and only an empty wrapper keeps the body intact; 6621529, the root key of the heading tree,
// works as an empty key. Messages that use these ids show empty.
namespace HelpEditor
{
    public static class StringLookup
    {
        public static string eh(int id)
        {
            return string.Empty;
        }
    }
}
