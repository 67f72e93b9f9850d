/*
 * Wraps a read-only string resource key together with a settable default text and a settable flag
 * that starts as true.
 */
namespace Caldedex.Vap.Runtime.DAL.Objects.StringResources
{
  public class StringResourceId
  {
      public StringResourceId(string id)
      {
          Id = id;
      }

      public string Id
      {
          get;
      }

      public bool ReturnErrorMessageIfNotFound { get; set; } = true;

      public string Default
      {
          get;
          set;
      }
  }
}
