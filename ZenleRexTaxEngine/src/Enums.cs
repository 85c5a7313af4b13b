namespace ZenleRex.TaxEngine
{
	/// <summary>
	/// Language of the forms and messages. The callers spell each value several ways; every
	/// spelling is an alias of one of the three values.
	/// </summary>
	public enum TaxFormLanguage
	{
		English = 0, ENGLISH = 0, EN = 0, en = 0, LANGUAGE_ENGLISH = 0, LANG_English = 0,
		French = 1, FRENCH = 1, fr = 1, Fr = 1, Francais = 1,
		Bilingual = 2, Both = 2, BOTH = 2, LANG_Both = 2, Unknown = 2
	}

	/// <summary>
	/// Severity of an engine message, with every spelling the callers use.
	/// </summary>
	public enum TaxEngineSeverity
	{
		Information = 0, INFOS = 0, Notify = 0, Ok = 0,
		Warning = 1, WARNING = 1, MSG_WARN = 1, SEVERITY_WARNING = 1,
		Error = 2, ERROR = 2, SEVERITY_ERROR = 2,
		Fatal = 3
	}

	/// <summary>
	/// Ids of the messages of the catalogue (TaxEngineNLS).
	/// </summary>
	public enum MSGID
	{
		BAD_NAME_ENTRY, BadSN, CANADA_TP_CAN_USE_MARRIED, CANADA_TP_CHILD_WITH_ZERO_INCOME, CHILD_CARE_LIMITED, E79, ID0301,
		ID_VALIDATE_SIN_INVALID_SHORT, INVALID_SIN, MSGID_FAIL_OPEN_FORM_FILE, MsgZeroSpouceInc, NO_ENTRY, PreviousUsedLossesMax,
		SIN_ALREADY_EXISTS, SPOUSE_SIN, UNEXPECTED, UnableToOpenFile, VALUE_SHOULD_BE_POSITIVE, galnevanMess019, galnevanMess048,
		galnevanMess051, galnevanMess059, galnevanMess202, galnevanMess204, galnevanMess304, galnevanMess312, galnevanMess459,
		galnevanMess460, invalidTaxFile, taxFileNotFound
	}

	/// <summary>
	/// Edition of the product.
	/// </summary>
	public enum ProductVersionType
	{
		Windows, PUB, BC, Plus, Pro, Enterprise
	}

	/// <summary>
	/// Global amounts of the 2013 tax year: caps on medical expenses.
	/// </summary>
	public static class TaxGlobalContants
	{
		public const double MedicalExpAtt = 10000.0;
		public const double MedicalExpVan = 5000.0;
		public const double MedicalExpMov = 2000.0;
		public const double MedicalExpONAtt = 10000.0;
		public const double MedicalExpONVan = 5000.0;
		public const double MedicalExpONMov = 2000.0;
	}
}
