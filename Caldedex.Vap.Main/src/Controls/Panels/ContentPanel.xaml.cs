/*
 * Shows the content for whatever the user selected and keeps the breadcrumb in step with it. Load
 * clears the panel and picks a child control by the runtime type of the data: menu node, size,
 * article, search hit or stroke volume. It then rebuilds the breadcrumb for that item and raises
 * the bubbling ContentLoaded event with the same data. Each breadcrumb entry carries either a
 * string tag, which switches the content view, or a data object, which is fed back into Load.
 * Clicking a crumb and going back therefore follow the same path.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Caldedex.Vap.Runtime.DAL.Objects.Article;
using Caldedex.Vap.Main.Code.Base;
using Caldedex.Vap.Main.Code.ListItems;
using Caldedex.Vap.Main.Code.Localization;
using Caldedex.Vap.Main.Code.Navigation;
using Caldedex.Vap.Main.Controls.Content;
using Caldedex.Vap.Main.Controls.Content.Article;
using MenuStructureItem = Caldedex.Vap.Runtime.BLL.MenuStructure.StructureItem;
using Caldedex.Vap.Runtime.Windows.Controls;

namespace Caldedex.Vap.Main.Controls.Panels
{
  /// <summary>
  /// Interaction logic for ContentPanel.xaml
  /// </summary>
  public partial class ContentPanel
  {

    #region events

    /// <summary>
    /// Carries the object that was passed to Load, so listeners up the tree can tell what is now
    /// shown.
    /// </summary>
    public class ContentLoadedEventArgs : RoutedEventArgs
    {
      public ContentLoadedEventArgs(object data, RoutedEvent routedEvent)
        : base(routedEvent)
      {
        Data = data;
      }

      public object Data { get; set; }
    }

    public delegate void ContentLoadedEventHandler(object sender, ContentLoadedEventArgs e);

    public static readonly RoutedEvent ContentLoadedEvent = EventManager.RegisterRoutedEvent(
        "ContentLoaded",
        RoutingStrategy.Bubble,
        typeof(ContentLoadedEventHandler),
        typeof(ContentPanel));

    public event ContentLoadedEventHandler ContentLoaded
    {
      add { AddHandler(ContentLoadedEvent, value); }
      remove { RemoveHandler(ContentLoadedEvent, value); }
    }

    #endregion

    /// <summary>
    /// One instance is reused for articles and search hits. Clearing the dock panel first detaches
    /// it, so it can be added again.
    /// </summary>
    readonly ArticleControl _articleControl = new ArticleControl();

    public ContentPanel()
    {
      InitializeComponent();
      // Registered with handledEventsToo set, so the panel scrolls even when a child control has
      // already handled the wheel.
      AddHandler(MouseWheelEvent, new MouseWheelEventHandler(contentPanelMouseWheel), true);
    }

    public void Load(object data)
    {
      // Null returns before anything is cleared and raises no event. An unsupported type throws
      // only after the panel has been cleared.
      if (data==null) return;
      using (new WaitCursor())
      {
        dockPanelContent.Children.Clear();
        contentScrollViewer.ScrollToHome();

        if (data is MenuStructureItem)
        {
          var item = data as MenuStructureItem;
          fillBreadCrumb(item);
          ArticleSizesControl ctl = new ArticleSizesControl();
          ctl.Load(item);
          dockPanelContent.Children.Add(ctl);
        }
        else if (data is ArticleSizeListItem)
        {
          var item = data as ArticleSizeListItem;
          var ctl = new ArticleSizeControl();
          ctl.Load(item);
          fillBreadCrumb(item);
          dockPanelContent.Children.Add(ctl);
        }
        else if (data is ArticleListItem)
        {
          var item = data as ArticleListItem;
          _articleControl.Load(item.Item);
          fillBreadCrumb(item);
          dockPanelContent.Children.Add(_articleControl);
        }
        else if (data is SearchResultListItem)
        {
          var item = data as SearchResultListItem;
          _articleControl.Load(item.Item, item.Values);
          dockPanelContent.Children.Add(_articleControl);
          fillBreadCrumb(item);
        }
        else if (data is StrokeVolumeListItem)
        {
          var item = data as StrokeVolumeListItem;
          // A stroke volume whose tag is an article is shown as that article through a recursive
          // Load. Otherwise the tag is used as the size item for the breadcrumb.
          if (item.Item.Tag is ArticleListItem)
          {
            Load(item.Item.Tag);
          }
          else
          {
            var ctl = new ArticleSizeControl();
            ctl.Load(item);
            fillBreadCrumb(item.Item.Tag as ArticleSizeListItem);
            dockPanelContent.Children.Add(ctl);
          }
        }
        else
        {
          throw new ArgumentException("Data to load is not of expected type.");
        }
        raiseContentLoadedEvent(data);
      }
    }

    /// <summary>
    /// Each recursive call clears the trail and pushes Start again, so only the deepest call's
    /// Start survives. For a node C under B under A, the trail becomes Start, A, B, C.
    /// </summary>
    private void fillBreadCrumb(MenuStructureItem item)
    {
      BreadCrumb.Clear();
      BreadCrumb.PushItem(new NavigationItem(new TextLocalizationValue("Vap.Menu.Start"), "start"));
      
      if (item.HasParentItem)
      {
        fillBreadCrumb(item.ParentItem);
      }

      BreadCrumb.PushItem(ResMan.HasString(item.TitleResManId)
                            ? new NavigationItem(new TextLocalizationValue(item.TitleResManId), item)
                            : new NavigationItem(item.Title, item));
    }

    private void fillBreadCrumb(ArticleSizeListItem item)
    {
      fillBreadCrumb(item.StructureItem);
      BreadCrumb.PushItem(new NavigationItem(item.Size, null));
    }

    /// <summary>
    /// After the size crumb, adds one selector crumb that lists every product of the menu node with
    /// the same size. Each product is wrapped in a new ArticleListItem, so choosing one reloads it.
    /// The entry whose ID matches the shown article is preselected; if none matches, nothing is.
    /// </summary>
    private void fillBreadCrumb(ArticleListItem item)
    {
      fillBreadCrumb(item.StructureItem);

      BreadCrumb.PushItem(new NavigationItem(item.SizeItem.Size, item.SizeItem));
      var list = new List<NavigationItem>();
      NavigationItem current = null;
      foreach (var article in item.StructureItem.Products)
      {
        if (article.Size==item.SizeItem.Size)
        {
          var newItem = new NavigationItem(article.Description1, new ArticleListItem {Item = article, StructureItem = item.StructureItem, SizeItem = item.SizeItem});
          list.Add(newItem);
          if (article.ID == item.Item.ID)
          {
            current = newItem;
          }  
        }
      }
      BreadCrumb.PushItem(new NavigationItem(list.ToArray(), current));
    }

    private void fillBreadCrumb(SearchResultListItem item)
    {
      BreadCrumb.Clear();
      BreadCrumb.PushItem(new NavigationItem(new TextLocalizationValue("Vap.Menu.Search"), "search"));
      BreadCrumb.PushItem(new NavigationItem(item.Name, null));
    }

    /// <summary>
    /// The first pop drops the current crumb. The second returns the previous crumb, which navigate
    /// then opens.
    /// </summary>
    private void navBack()
    {
      BreadCrumb.PopItem();
      navigate(BreadCrumb.PopItem());
    }

    private void navigate(NavigationItem item)
    {
      if (item.Tag is string)
      {
        raiseSwitchContentViewEvent((string)item.Tag, null);
        return;
      }
      Load(item.Tag);
    }

    private void raiseContentLoadedEvent(object data)
    {
      var newEventArgs = new ContentLoadedEventArgs(data, ContentLoadedEvent);
      RaiseEvent(newEventArgs);
    }

    #region events handling

    private void breadCrumbsNavigate(object sender, RoutedEventArgs e)
    {
      var item = e.OriginalSource as NavigationItem;
      // Crumbs with a null tag, such as the size crumb of a size item or the search name, do
      // nothing when clicked.
      if (item!=null && item.Tag!=null)
      {
        navigate(item);
      }
    }

    private void userControlNavBack(object sender, RoutedEventArgs e)
    {
      navBack();
      e.Handled = true;
    }

    private void contentPanelMouseWheel(object sender, MouseWheelEventArgs e)
    {
      var currentOffset = contentScrollViewer.VerticalOffset;
      int delta = e.Delta;
      // Wheel up gives a positive delta, so subtracting it scrolls up. Offset 300 with delta 120
      // moves to 180.
      contentScrollViewer.ScrollToVerticalOffset(currentOffset-delta);
    }


    #endregion


  }
}
