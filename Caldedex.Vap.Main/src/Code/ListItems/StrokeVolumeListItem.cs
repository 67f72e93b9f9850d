using Caldedex.Vap.Runtime.DAL.Objects;

namespace Caldedex.Vap.Main.Code.ListItems
{
	/// <summary>
	/// One stroke volume; its Tag is the <see cref="ArticleSizeListItem"/> whose articles of that
	/// volume are shown, or the <see cref="ArticleListItem"/> to open.
	/// </summary>
	public class StrokeVolumeListItem : ListItemBase<StrokeVolumeListItem, StrokeVolume>
	{
	}
}
