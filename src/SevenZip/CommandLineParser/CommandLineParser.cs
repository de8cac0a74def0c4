/*
 * Plain field containers with no behaviour. SwitchResult starts with ThereIs false and an empty
 * PostStrings list, CommandForm stores an id string and a mode flag, and CommandSubCharsSet
 * defaults to empty Chars with EmptyAllowed false.
 */
using System.Collections;

namespace SevenZip.CommandLineParser
{
    public class SwitchResult
    {
        public bool ThereIs;
        public bool WithMinus;
        public ArrayList PostStrings = new ArrayList();
        public int PostCharIndex;
        public SwitchResult()
        {
            ThereIs = false;
        }
    }

    public class CommandForm
    {
        public string IDString = "";
        public bool PostStringMode = false;

        public CommandForm(string idString, bool postStringMode)
        {
            IDString = idString;
            PostStringMode = postStringMode;
        }
    }

    class CommandSubCharsSet
    {
        public string Chars = "";
        public bool EmptyAllowed = false;
    }
}
