/*
 * Shows an exception's message once the form has loaded and offers two buttons: Continue only
 * closes the form, while Exit sets DialogResult to true so the caller can tell the two apart.
 */
using System;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

using TextBox = System.Windows.Controls.TextBox;

namespace Caldedex.Vap.Main.Forms.Helper {
  public partial class ErrorForm {

    private readonly Exception _exception;

    #region Contructors

    public ErrorForm(Window owner, Exception exception)
      : base(owner) {
      InitializeComponent();
      // The exception must not be null, because the Loaded handler reads its Message.
      _exception=exception;
    }

    #endregion

    private void errorFormInitialized(object sender, EventArgs e) {
    }

    private void errorFormLoaded(object sender, RoutedEventArgs e) {
      TextBoxErrorMessage.Text=_exception.Message;
    }

    private void buttonContinueClick(object sender, RoutedEventArgs e) {
      Close();
    }

    private void buttonExitClick(object sender, RoutedEventArgs e) {
      DialogResult=true;
    }

  }
}
