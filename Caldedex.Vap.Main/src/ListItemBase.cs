using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Caldedex.Vap.Main.Code.Localization;
using AppHost = Caldedex.Vap.Runtime.BLL.Base.AppHost;
using Caldedex.Vap.Runtime.DAL.Objects.StringResources;

// ReSharper disable CheckNamespace

[Serializable()]
public abstract class ListItemBase<T,D> : IWeakEventListener,INotifyPropertyChanged,IDisposable
  where T : ListItemBase<T,D>,new() {

  #region Constructors

  /// <summary>
  /// A weak listener lets the settings object drop items that are no longer referenced; Dispose
  /// still removes the listener at once.
  /// </summary>
  protected ListItemBase() {
    CultureChangedWeakEventManager.Current.AddListener(AppHost.Host.Current.Settings,this);
  }

  ~ListItemBase() {
    // Nothing is unregistered from the finalizer; the weak reference stops delivering events once
    // the item is collected.
    dispose(false);
  }

  #endregion

  public static T[] GetItemsFromArray(D[] items) {
    return GetItemsFromArray(items,null);
  }

  /// <summary>
  /// Null items give an empty array. Each D is wrapped through T's parameterless constructor, then
  /// sorted; List.Sort is not stable, so equal items may change order.
  /// </summary>
  public static T[] GetItemsFromArray(D[] items,Comparison<T> sort) {
    var result=new System.Collections.Generic.List<T>();
    if ( items != null ) {
      result.AddRange(items.Select(item => new T { Item=item }));
    }
    if ( sort != null ) {
      result.Sort(sort);
    }
    return result.ToArray();
  }

  public D Item { get; set; }

  public StringResources ResMan {
    get { return AppHost.Host.Current.ResMan; }
  }

  #region Implementation of IWeakEventListener
  /// <summary>
  ///   Receives events from the centralized event manager.
  /// </summary>
  /// <returns>
  ///   <see langword="true" /> if the listener handled the event. It is considered an error by the
  ///   <see cref="T:System.Windows.WeakEventManager" /> handling in WPF to register a listener for an event that the listener
  ///   does not handle. Regardless, the method should return <see langword="false" /> if it receives an event that it does
  ///   not recognize or handle.
  /// </returns>
  /// <param name="managerType">The type of the <see cref="T:System.Windows.WeakEventManager" /> calling this method.</param>
  /// <param name="sender">Object that originated the event.</param>
  /// <param name="e">Event data.</param>
  public bool ReceiveWeakEvent(Type managerType,object sender,EventArgs e) {
    // Culture changes call the virtual invokePropertyChanged(), which does nothing here;
    // subclasses override it to raise PropertyChanged for their localized properties.
    if ( managerType == typeof(CultureChangedWeakEventManager) ) {
      invokePropertyChanged();
      return true;
    }
    return false;
  }
  #endregion

  private PropertyChangedEventHandler _propertyChanged;

  public event PropertyChangedEventHandler PropertyChanged {
    add { _propertyChanged+=value; }
    remove { _propertyChanged-=value; }
  }

  protected virtual void invokePropertyChanged() { }

  protected void invokePropertyChanged(string propertyName) {
    if ( _propertyChanged != null ) {
      _propertyChanged(this,new PropertyChangedEventArgs(propertyName));
    }
  }

  #region IDisposable Members

  /// <summary>
  /// Führt anwendungsspezifische Aufgaben durch, die mit dem Freigeben, Zurückgeben oder Zurücksetzen von nicht verwalteten Ressourcen zusammenhängen.
  /// </summary>
  public void Dispose() {
    dispose(true);
    GC.SuppressFinalize(this);
  }
  #endregion
  private void dispose(bool disposing) {

    if ( disposing ) {
      CultureChangedWeakEventManager.Current.RemoveListener(AppHost.Host.Current.Settings,this);
    }
  }

}
