using System;

namespace Caldedex.Vap.Main.Code.Interfaces
{
  /// <summary>
  /// Дополнительные параметры при возникновении события выбора дополнения для расчета АВПКМ.
  /// </summary>
  public class ApplicationSelectedEventArgs : EventArgs
  {
    private readonly string _applicationVersion;

    public ApplicationSelectedEventArgs(string applicationVersion)
    {
      // The version is set only here, so handlers can read it but not change it.
      _applicationVersion = applicationVersion;
    }

    public string ApplicationVersion
    {
      get { return _applicationVersion; }
    }
  };
}
