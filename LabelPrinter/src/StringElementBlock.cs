/*
 * Renders a list of text lines as stacked ZPL text fields, one per entry, all starting at
 * Margin.X.
 */
using System.Collections.Generic;

namespace LabelPrinter
{
    public class StringElementBlock :ElementBase
    {
        public List<string> StringBlock { get; set;}
        public int Spacing { get; set; }
        public StringElementBlock()
        {
            StringBlock = new List<string>();
            Size = new System.Drawing.Size(40, 30);
            Spacing = 20;
            Margin = new System.Drawing.Point(5, 5);
        }

        public override string DataString { 
             get 
                { 
                    // Stays null when StringBlock is empty, so DataString then returns null.
                    string dataString = null;
                    for (int i = 0; i < StringBlock.Count;i++)
                    {
                        // Each line sits Spacing plus Size.Height below the previous; with
                        // defaults line i is at y = 5 + 50*i, e.g. 105 for the third.
                        dataString += string.Format("^FO{0},{1}^CWA,E:DAVID.FNT^CFA,{2},{3}^FD{4}^FS", Margin.X, (Margin.Y + (Spacing + Size.Height)*i), Size.Width, Size.Height, StringBlock[i]); 
                    }
                    return dataString;
                } 
        }
    }
}
