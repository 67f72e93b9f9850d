/*
 * Marks an article as real or ghost, stored as 0 or 1.
 */
namespace Caldedex.Vap.Runtime.DAL.Objects.Article
{
	public enum GhostArticleState
	{
		Real = 0,
		Ghost = 1
	}
}
