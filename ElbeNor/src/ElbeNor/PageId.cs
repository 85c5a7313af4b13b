
/*
 * Holds page titles as string constants, so other code can name each page through one shared field
 * instead of repeating its text.
 */
namespace ElbeNor
{
	/// <summary>
	/// Each value is const and is copied into the code that reads it at compile time, so changing
	/// one needs that code rebuilt.
	/// </summary>
	class PageId
	{
		public const string InstructionPage = "Instructions";
		public const string TransOptionPage = "Transmission Options";
		public const string InfoChgPage = "Information changes";
		public const string GstIncHighPage = "GST claim";
		public const string NetfileExclusionPage = "Exlusion list";
		public const string ErrorsPage = "Errors";
		public const string PrmtPage = "Prompts";
		public const string FilePage = "File path and name";
		public const string TermCndPage = "CRA Terms and Conditions";
		public const string CraWebServPage = "CRA Web service";
		public const string CraNetfileReadPage = "Netfile Ready";
		public const string PaymentPage = "Payment";
		public const string LastErrorPage = "Netfile fail";
	}
}
