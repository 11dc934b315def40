/*
 * Plain data types for command-line switch parsing: a per-switch result with flags and collected
 * post strings, a switch ID with its mode, and a character set.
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
		public bool EmptyAllowed;
	}

}
