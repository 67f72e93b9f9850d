using System.Collections.Generic;

namespace Caldedex.Vap.Main.Code.Data
{
  /// <summary>
  /// Представляет коллекцию типовых значений для объектов вводов.
  /// </summary>
  public class PredefinedValueCollection : Dictionary<string, object>
  {
  }
}
