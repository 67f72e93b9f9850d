/*
 * Marks an article as Real (0, the default) or Ghost (1).
 */
namespace Caldedex.Runtime.DataLayer.Article {

    public enum GhostArticleState : int
    {
        Real = 0,
        Ghost = 1
    }
}
