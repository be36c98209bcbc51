// Stand-in for ICSharpCode.AvalonEdit.Document (not served here): the editor's text. DebugViewModel
// imports this namespace; the document reads and writes the text of its editor.
namespace ICSharpCode.AvalonEdit.Document
{
    public class TextDocument
    {
        private readonly TextEditor _editor;

        internal TextDocument(TextEditor editor) { _editor = editor; }

        public string Text
        {
            get => _editor.Text;
            set => _editor.Text = value;
        }
    }
}
