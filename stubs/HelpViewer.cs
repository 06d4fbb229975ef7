// Stand-in for the help viewer window of DThelpwriterlibrary, which is not part of this source:
// a plain window. Only PageEditor2.NewProject opens it, and nothing wires that handler.
using System.Windows;

namespace DThelpwriterlibrary
{
    public class HelpViewer : Window
    {
    }
}
