using Caldedex.Vap.Runtime.BLL.Collections;

/// <summary>
/// One language the user can choose; its text is the language code the settings store (e.g. "de").
/// </summary>
public class LanguageStringListItem : ListItemBase<LanguageStringListItem, LanguageString>
{
	/// <summary>
	/// The code of <see cref="Caldedex.Vap.Runtime.BLL.Base.AppHost.HostSettings.UserLanguage"/>,
	/// in lower case (e.g. "de", "zh-cn").
	/// </summary>
	public string Code
	{
		get { return Item.LanguageCode.ToLower(); }
	}

	public override string ToString()
	{
		return Code;
	}
}
