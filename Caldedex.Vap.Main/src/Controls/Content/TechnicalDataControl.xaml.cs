/*
 * Wraps a data grid of technical data. ItemsSource reads and writes the grid's own ItemsSource
 * directly, so no separate collection is kept here.
 */
using System.Collections;

namespace Caldedex.Vap.Main.Controls.Content
{
  /// <summary>
  /// Interaction logic for TechnicalDataControl.xaml
  /// </summary>
  public partial class TechnicalDataControl
  {
    public TechnicalDataControl()
    {
      InitializeComponent();
    }

    public IEnumerable ItemsSource
    {
      get { return dataGridTechnicalData.ItemsSource; }
      set { dataGridTechnicalData.ItemsSource = value;}
    }

    public IEnumerable ItemsSourceFootnotes
    {
      get { return null; }
      set {  }
    }
  }
}
