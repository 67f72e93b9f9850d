using Caldedex.Vap.Runtime.DAL.Objects.Misc;

/// <summary>
/// One certificate of the article, shown as a link that opens the certificate form.
/// </summary>
public class CertificationTypeListItem : ListItemBase<CertificationTypeListItem, CertificationType>
{
	/// <summary>
	/// The link text: the certificate's own text.
	/// </summary>
	public override string ToString()
	{
		return Item.ToString();
	}
}
