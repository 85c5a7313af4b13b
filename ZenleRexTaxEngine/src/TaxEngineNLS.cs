using System;
using System.Collections.Generic;
using System.IO;

namespace ZenleRex.TaxEngine
{
	/// <summary>
	/// Message catalogue: the English and French text of every <see cref="MSGID"/>, read from the
	/// engine's Messages.txt resource (one "id|English|French" line per message).
	/// </summary>
	public static class TaxEngineNLS
	{
		static Dictionary<string, string[]> messages;

		/// <summary>
		/// Loads the catalogue. Called once at start; the other members load it when needed.
		/// </summary>
		public static void InitAllMessages()
		{
			Dictionary<string, string[]> msgs = new Dictionary<string, string[]>();
			using (Stream s = typeof(TaxEngineNLS).Assembly.GetManifestResourceStream("ZenleRexTaxEngine.Messages.txt"))
			using (StreamReader rd = new StreamReader(s))
			{
				string line;
				while ((line = rd.ReadLine()) != null)
				{
					string[] parts = line.Split('|');
					if (parts.Length == 3  &&  !line.StartsWith("#"))
					{
						msgs[parts[0]] = new string[] { parts[1], parts[2] };
					}
				}
			}
			messages = msgs;
		}

		/// <summary>
		/// True when the current form language is French.
		/// </summary>
		public static bool IsFrensh
		{
			get { return TaxApplication.taxFormLanguage == TaxFormLanguage.French; }
		}

		/// <summary>
		/// The text of a message in the current language.
		/// </summary>
		public static string ErrorMessage(MSGID id)
		{
			if (messages == null)
			{
				InitAllMessages();
			}
			string[] txt;
			if (!messages.TryGetValue(id.ToString(), out txt))
			{
				return id.ToString();
			}
			return IsFrensh ? txt[1] : txt[0];
		}

		public static string ErrorMessage1(MSGID id, string arg)
		{
			return string.Format(ErrorMessage(id), arg);
		}

		public static string ErrorMessage2(MSGID id, string arg1, string arg2)
		{
			return string.Format(ErrorMessage(id), arg1, arg2);
		}
	}
}
