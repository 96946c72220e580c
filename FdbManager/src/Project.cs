/*
 * Entry point of the program. It builds one instance of each page and registers each one by name
 * as a child view of a main form. It then hands that form to a Process object and runs the Windows
 * Forms message loop on it.
 */
using System;
using System.Windows.Forms;
using FirebirdLibrary;
using Portret;
using WinFormsAux;
using System.Globalization;
using System.Threading;

namespace FdbManager
{
    static class Project
    {
        static LogView g_logView = new LogView();
        static SelectFdbFileView g_selectFdbFileView = new SelectFdbFileView();
        static GreetingView g_greetingView = new GreetingView();
        static ProcessView g_processView = new ProcessView();
        static ResultView g_resultView = new ResultView();
        static ConnectingAsOwnerView g_connectingAsOwnerView = new ConnectingAsOwnerView();

        /// <summary>
        /// Windows Forms needs a single-threaded apartment, among other things for the common file
        /// dialogs used by the pages.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // The invariant culture fixes number and date formatting on the UI thread, whatever
            // the user's regional settings are.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

            LogService.SetView(g_logView);
            LogService.LogLevelInt = Settings.LogLevelInt;

            IFormView formView = new FormView("Менеджер FDB-файлов отчетов ПОРТРЕТ");
            formView.AddChildView("SelectFdbFileView", g_selectFdbFileView);
            formView.AddChildView("GreetingView", g_greetingView);
            formView.AddChildView("ProcessView", g_processView);
            formView.AddChildView("ResultView", g_resultView);
            formView.AddChildView("ConnectingAsOwnerView", g_connectingAsOwnerView);

            Process process = new Process(formView);

            Application.Run(process.FormView as Form);
        }
    }
}
