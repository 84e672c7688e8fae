public enum LanguageCode
{
	/// <summary>
	/// Two-letter codes of the game languages. The name is the language button name, the suffix of
	/// the language prefabs and the name of the string table under Resources/Languages.
	/// </summary>
	EN,
	FR,
	DE,
	IT,
	ES,
	PT,
	RU,
	JA,
	KO,
	ZH
}
