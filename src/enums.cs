namespace QuasaVan.Spell
{
    using System;

    ///<Summary>
	///	Options for the SpellChecking API
	///</Summary>
	[Flags]
	public enum SpellCheckOptions : uint
	{
		//	
		//	Word options
		//

		IgnoreCappedWord			= 0x0000001,			// Ignore capitalized first char or interior chars
		IgnoreMixedCase				= 0x0000002,			// Ignore words with mixed case
		IgnoreMixedDigits			= 0x0000004,			// Ignore words with mixed letters and digits
		IgnoreAllCapsWord			= 0x0000008,			// Ignore acronyms
		ReportUncapped				= 0x0000010,			// Report uncapped first letter
		ReportMixedCase				= 0x0000020,			// Report words with mixed case
		ReportMixedDigits			= 0x0000040,			// Report words with mixed letters and digits
		ReportSpelling				= 0x0000080,			// Report words not found in lexicon
		ReportDoubled				= 0x0000100,			// Report double words
		ReportCaseSensitive			= 0x0000200,			// Case-specific checking for all dictionary words
		SplitHyphenated				= 0x0000400,			// Check for hyphenated words in the lexicon
		SplitContracted				= 0x0000800,			// Check for contracted words in the lexicon
		SplitWords					= 0x0001000,			// Automatically split concatenated words into constituent words even though the concatenation is in the lexicon
		SuggestSplitWords			= 0x0002000,			// Split words to create suggestions
		SuggestPhonetic				= 0x0004000,			// Phonetically match words to create suggestions
		SuggestTypographical		= 0x0008000,			// Perform match on alternate keyboard fingerings to create suggestions
		StripPossessives			= 0x0010000,			// Remove trailing ' or 's from apostrophized words
		IgnoreNonAlpha				= 0x0020000,			// Ignore words that include non-alphabetic characters, such as "887"
		IgnoreDomainName			= 0x0040000,			// Ignore words that match domain names, like "microsoft.com"
		AllocAccentedCaps			= 0x0080000,			// Don't require accents in initial caps
		/// <summary>
		/// Bit 0x0100000 has no member.
		/// </summary>
		IgnoreHtmlMarkup			= 0x0200000,			// Ignore html markup such as	<bf> and <ef>
		BackupLex					= 0x0400000,			// create a .spb backup file whenever a dictionary is modified
		/// <summary>
		/// This member has the high bit set and also shares bit 0x2 with IgnoreMixedCase, so it is
		/// not independent of the other flags.
		/// </summary>
		LanguageOpt					= 0x80000002			// Use MAKELONG( option, language ) for options which require a language
	};

	///<Summary>
	///	Result Codes returned from the SpellChecking API
	///</Summary>
	[Flags]
	public enum SpellCheckResults : uint
	{
		/// <summary>
		/// These are flags; one result can carry several problems at once, and AskUserForCorrection
		/// chooses among them by priority.
		/// </summary>
		OK							= 0x0000000,			// Word has no errors
		Misspelled					= 0x0000001,			// Word is misspelled
		AutoChange					= 0x0000002,			// Word matches a word in the auto-change lexicon
		ConditionalChange			= 0x0000004,			// Word matches a word in the conditional-change lexicon
		Uncapped					= 0x0000008,			// Word is capitalized, but should be all lower-case
		MixedCase					= 0x0000010,			// Word has mixed upper and lower case
		MixedDigits					= 0x0000020,			// Word has mixed letters and digits
		/// <summary>
		/// BlockEnd and TextEnd share one value, so a check cannot tell them apart.
		/// </summary>
		BlockEnd					= 0x0000040,			// Word/Line complete - end of block
		TextEnd						= 0x0000040,			// Word/Line complete - end of block
		DoubleWord					= 0x0000080				// Word has double word error
	}

	///<Summary>
	///	Action Codes for placement in Dictionaries<br>
	///	Detail information may be found under SDK-Action_Codes.html
	///<Summary>
	public enum ActionCode
	{
		/// <summary>
		/// Zero marks a plain entry with no action attached.
		/// </summary>
		None						= 0,					// None of the following:

		AutoChange					= 'a',					// Automatically change occurrences of specified word
															// (correcting)
		AutoChangePreserveCase		= 'A',					// As 'a' but match case of occurrence if possible

		ConditionalChange			= 'c',					// Automatically changes a specified word
															// (correctly spelled correctly) after asking for confirmation from the user
		ConditionalChangePreserveCase = 'C',				// As 'c' but match case of occurrence if possible

		Exclude						= 'e',					// Consider as misspelled
															// misspelled words which are in the main lexicon
		Ignore						= 'i'					// Don't report as misspelled
	}
}
