// Stand-in for ICSharpCode.AvalonEdit (not served here): the text editor control, a plain WPF
// TextBox (Text, IsReadOnly, VerticalScrollBarVisibility, AppendText, ScrollToEnd come from it).
using System.Windows.Controls;
using ICSharpCode.AvalonEdit.Document;

namespace ICSharpCode.AvalonEdit
{
    public class TextEditor : TextBox
    {
        public TextDocument Document => new TextDocument(this);
    }
}
