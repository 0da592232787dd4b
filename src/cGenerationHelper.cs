using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace AssemblyMetadata2XMI
{
	/// <summary>
	/// Summary description for cGenerationHelper.
	/// </summary>
	public class cGenerationHelper
	{
		public cGenerationHelper()
		{
		}

		/// <summary>
		/// This blocks the UI thread until the worker ends, so the worker has to poll
		/// CancelRequested for this to return.
		/// </summary>
		public void CloseForm(frmMain oGenForm)
		{
			// A thread that has already finished is still non-null; Join is skipped in that case
			// by the IsAlive check.
			if (oGenForm.WorkingThread != null)
			{
				// Signal conversion thread to bail
				oGenForm.CancelRequested = true;

				// And wait for thread to exit...
				if (oGenForm.WorkingThread.IsAlive)
				{
					// Join has no timeout, so a worker that never checks the flag keeps the form
					// from closing.
					oGenForm.WorkingThread.Join();
				}
			}
		}

		public void Generate(frmMain oGenForm)
		{
			try 
			{
				// Check if there is an active conversion in progress
				if ((oGenForm.WorkingThread != null) && oGenForm.WorkingThread.IsAlive)
				{
					// A conversion seems to be in progress.
					// Signal a cancel request to the converter thread.
					oGenForm.CancelRequested = true;
					// A second press while a run is active only requests cancellation and starts
					// nothing new.
					return ;
				}
				// The flag is reset before validation, so a cancel left over from an earlier run
				// cannot stop this one.
				oGenForm.CancelRequested = false;

				// Check if file exists
				if (!File.Exists(oGenForm.AssemblyFileName.Text))
					throw(new Exception("Cannot find assembly file: " + oGenForm.AssemblyFileName.Text));

				// Check / Create empty / Delete these files 
				TextWriter oTw;
				// Creating and closing the file checks that the output path is writable before the
				// thread starts. An existing file is truncated.
				oTw = File.CreateText(oGenForm.XMIFileName.Text);
				oTw.Close();
				// The probe file is removed, so the output file does not exist when the worker
				// begins.
				File.Delete(oGenForm.XMIFileName.Text);

				// start conv. thread...
				oGenForm.WorkingThread = new Thread(new ThreadStart(oGenForm.ConverterThread));
				oGenForm.WorkingThread.Name = "Thread to Create XMI";
				// The worker runs the form's ConverterThread, so the form must marshal any UI
				// updates back to its own thread.
				oGenForm.WorkingThread.Start();
			}
			catch (Exception e)
			{
				// On failure the flag is set so that any pending work sees a cancel.
				oGenForm.CancelRequested = true;
				MessageBox.Show(oGenForm, e.Message, oGenForm.APP_NAME, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}


	}
}
