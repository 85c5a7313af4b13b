using System;

using MonoMac.Foundation;
using MonoMac.AppKit;

namespace ElbeNor
{
	/// <summary>
	/// Limits what a text field takes while typing: at most maxLength characters, and by type
	/// digits only (INT_ONLY), an amount with one '.' and two decimals (AMOUNT), or a half postal
	/// code, letter-digit-letter (PC1) or digit-letter-digit (PC2), letters made upper case.
	/// </summary>
	[Register ("StudioTaxTextFormater")]
	public class StudioTaxTextFormater : NSFormatter
	{
		int _maxLength;
		StudioTaxTextFormaterType _type;

		public StudioTaxTextFormater (int maxLength, StudioTaxTextFormaterType type)
		{
			_maxLength = maxLength;
			_type = type;
		}

		public override string StringFor (NSObject value)
		{
			return value == null ? string.Empty : value.ToString ();
		}

		public override bool IsPartialStringValid (string partialString, out string newString, out NSString error)
		{
			newString = null;
			error = null;
			if (IsValid (partialString))
				return true;
			// Postal codes typed in lower case are taken, upper-cased.
			string upper = partialString.ToUpperInvariant ();
			if ((_type == StudioTaxTextFormaterType.PC1 || _type == StudioTaxTextFormaterType.PC2) && IsValid (upper)) {
				newString = upper;
				return true;
			}
			return false;
		}

		internal bool IsValid (string s)
		{
			if (s.Length > _maxLength)
				return false;
			int dot = s.IndexOf ('.');
			for (int i = 0; i < s.Length; i++) {
				char c = s [i];
				switch (_type) {
				case StudioTaxTextFormaterType.AMOUNT:
					if (!((c >= '0' && c <= '9') || (c == '.' && i == dot)) || (dot >= 0 && i > dot + 2))
						return false;
					break;
				case StudioTaxTextFormaterType.PC1:
				case StudioTaxTextFormaterType.PC2:
					// PC1 wants a letter at even positions, PC2 a digit.
					bool letter = (i % 2 == 0) == (_type == StudioTaxTextFormaterType.PC1);
					if (letter ? !(c >= 'A' && c <= 'Z') : !(c >= '0' && c <= '9'))
						return false;
					break;
				default:
					if (!(c >= '0' && c <= '9'))
						return false;
					break;
				}
			}
			return true;
		}
	}
}
