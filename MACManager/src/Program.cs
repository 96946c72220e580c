using System;
using System.Windows.Forms;

namespace MACManager {
  /// <summary>
  /// Punto de inicio del programa.
  /// </summary>
  internal static class Program {
    /// <summary>
    /// Windows Forms requires a single-threaded apartment on the UI thread.
    /// </summary>
    [STAThread]
    private static void Main() {
      // Inicio
      Application.EnableVisualStyles();
      // Must be called before any control is created.
      Application.SetCompatibleTextRenderingDefault(false);
      Application.Run(new MainForm());
    }
  }
}
