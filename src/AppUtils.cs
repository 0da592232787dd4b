/*
 * Holds a process-wide application name in a static property and opens a web address with
 * Process.Start, showing a message box titled with that name if the launch fails.
 */
using System.Windows.Forms;
using System.Diagnostics;

namespace AssemblyMetadata2XMI 
{
	public class AppUtils
	{
        static string _AppName = "";

        static public string AppName 
        {
            get { return _AppName ;}
            set { _AppName = value; }
        }

        public AppUtils()
		{
		}

        static public void ShowWebSite(string WebSite)
        {
            // Only Win32Exception is caught; any other exception from Process.Start reaches the
            // caller.
            try
            {
                Process.Start(WebSite);
            }
            catch (System.ComponentModel.Win32Exception exp) 
            {
                // The dialog title is AppName, which frmMain sets from APP_NAME when it loads.
                MessageBox.Show("Unable to Start Web Browser With : " + WebSite, AppName);
                Trace.WriteLine(exp.Message);
            }
        }
    }
}
