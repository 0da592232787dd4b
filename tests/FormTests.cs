/*
 * These tests drive frmMain on the test thread as a user would. Each test gets a new form, its own
 * temporary directory with out.xml as the target, a Trace listener writing into a StringWriter,
 * and a 100 ms timer. Dispose undoes all of these. Generate starts a run through
 * form.oGenXMI.Generate, then sets CancelRequested, pumps messages until a new box caption is
 * recorded, and joins WorkingThread. The tests cover output, restored control state, cancelling,
 * bad input, closing mid-run, checkbox coupling and the Help menu dialogs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using AssemblyMetadata2XMI;
using Xunit;

namespace AssemblyMetadata2XMI.Tests
{
	// Drives frmMain as the program does; each message box that opens is recorded by its caption
	// and closed by a timer while the test pumps messages.
	public class FormTests : IDisposable
	{
		frmMain form = new frmMain();
		List<string> boxes = new List<string>();
		System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
		StringWriter trace = new StringWriter();
		TextWriterTraceListener listener;
		/// <summary>
		/// A fresh GUID directory keeps tests from sharing output, and Dispose deletes it
		/// recursively.
		/// </summary>
		string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
		string output;

		public FormTests()
		{
			Directory.CreateDirectory(dir);
			output = Path.Combine(dir, "out.xml");
			listener = new TextWriterTraceListener(trace);
			// Trace.Listeners is process-wide, so Dispose must remove this listener or later tests
			// would collect its output.
			Trace.Listeners.Add(listener);
			form.Show();
			form.XMIFileName.Text = output;
			// A Windows Forms timer ticks on the UI thread inside whichever message loop is
			// running, including a modal dialog's own loop, so it can close boxes that would
			// otherwise block the test.
			timer.Interval = 100;
			timer.Tick += new EventHandler(CloseMessageBoxes);
			timer.Start();
		}

		public void Dispose()
		{
			timer.Dispose();
			Trace.Listeners.Remove(listener);
			foreach (Form f in OpenForms())
				f.Dispose();
			Directory.Delete(dir, true);
		}

		static List<Form> OpenForms()
		{
			List<Form> forms = new List<Form>();
			// The forms are copied first, because closing or disposing them changes
			// Application.OpenForms while callers loop over it.
			foreach (Form f in Application.OpenForms)
				forms.Add(f);
			return forms;
		}

		void CloseMessageBoxes(object sender, EventArgs e)
		{
			foreach (Form f in OpenForms())
			{
				// Only modally shown forms are recorded and closed. The main form and modeless
				// dialogs stay open.
				if (f.Modal)
				{
					boxes.Add(f.Text);
					f.Close();
				}
			}
		}

		// Generates from the assembly file, cancelling at once if asked, and pumps messages until
		// the result box is closed.
		void Generate(string assemblyFile, bool cancel)
		{
			form.AssemblyFileName.Text = assemblyFile;
			// Remembering the count makes the wait below end only on a box opened by this run.
			int seen = boxes.Count;
			form.oGenXMI.Generate(form);
			// The cancel flag is set only after Generate has returned.
			form.CancelRequested = cancel;
			Stopwatch watch = Stopwatch.StartNew();
			while (boxes.Count == seen)
			{
				Assert.True(watch.Elapsed.TotalSeconds < 120, "no result box");
				Application.DoEvents();
				Thread.Sleep(10);
			}
			// The result box can be closed before the worker ends, so the thread is joined with a
			// 5 second bound.
			Assert.True(form.WorkingThread.Join(5000));
		}

		static List<string> Texts(Control control)
		{
			List<string> texts = new List<string>();
			foreach (Control c in control.Controls)
				texts.Add(c.Text);
			return texts;
		}

		[Fact]
		public void GenerateWritesTheXmiAndLeavesTheFormUsable()
		{
			// The second run only passes if the first restored the link text and re-enabled the
			// input.
			for (int run = 0; run < 2; run++)
			{
				File.Delete(output);
				Generate(typeof(Samples.Book).Assembly.Location, false);
				Assert.Contains("xmi.id=\"Samples.Book\"", File.ReadAllText(output));
				Assert.Equal("&Generate", form.lnkGenerate.Text);
				Assert.True(form.AssemblyFileName.Enabled);
			}
			// Each successful run shows exactly one box, captioned APP_NAME.
			Assert.Equal(new string[] { form.APP_NAME, form.APP_NAME }, boxes);
			// An empty trace means nothing was logged as an error.
			Assert.Equal("", trace.ToString());
		}

		[Fact]
		public void CancelDuringRunWritesNoFile()
		{
			Generate(typeof(Form).Assembly.Location, true);
			Assert.False(File.Exists(output));
			Assert.Equal("", trace.ToString());
			Assert.True(form.AssemblyFileName.Enabled);
		}

		[Fact]
		public void MissingAssemblyIsRefusedBeforeAnyThreadStarts()
		{
			form.AssemblyFileName.Text = Path.Combine(dir, "missing.dll");
			form.oGenXMI.Generate(form);
			// WorkingThread stays null, and the only box is the refusal.
			Assert.Null(form.WorkingThread);
			Assert.Equal(new string[] { form.APP_NAME }, boxes);
		}

		[Fact]
		public void FileThatIsNoAssemblyIsLoggedAsACrash()
		{
			string notes = Path.Combine(dir, "notes.txt");
			File.WriteAllText(notes, "not an assembly");
			Generate(notes, false);
			// These strings must match the logged text exactly, including its spelling.
			Assert.Contains("An error occured in generating the XMI", trace.ToString());
			Assert.Contains("Assembly To Convert File Name was : " + notes, trace.ToString());
			Assert.False(File.Exists(output));
			Assert.Equal("&Generate", form.lnkGenerate.Text);
		}

		[Fact]
		public void ClosingMidRunReturns()
		{
			form.AssemblyFileName.Text = typeof(Form).Assembly.Location;
			form.oGenXMI.Generate(form);
			// Close has to return with the form disposed, the worker ended and no file written.
			form.Close();
			Assert.True(form.IsDisposed);
			Assert.False(form.WorkingThread.IsAlive);
			Assert.False(File.Exists(output));
		}

		[Fact]
		public void UncheckingClassMethodsClearsAndDisablesArguments()
		{
			// Find searches child controls recursively. Indexing [0] throws if a checkbox is
			// renamed.
			CheckBox methods = (CheckBox) form.Controls.Find("GenerateClassMethods", true)[0];
			CheckBox arguments = (CheckBox) form.Controls.Find("GeneratemethodArguments", true)[0];
			methods.Checked = false;
			Assert.False(arguments.Checked);
			Assert.False(arguments.Enabled);
			methods.Checked = true;
			Assert.True(arguments.Enabled);
		}

		[Fact]
		public void HelpAboutShowsTheNameAndVersion()
		{
			// The menus are reached by index: the second top-level menu, then its first item.
			// Reordering the menus breaks this test.
			form.Menu.MenuItems[1].MenuItems[0].PerformClick();
			// The test expects the dialog to still be open after PerformClick returns.
			AboutForm about = (AboutForm) OpenForms().Find(delegate(Form f) { return f is AboutForm; });
			Assert.Equal(form.APP_NAME, about.Text);
			Assert.Contains(form.APP_NAME, Texts(about));
			Assert.Contains("Version " + typeof(frmMain).Assembly.GetName().Version, Texts(about));
		}

		[Fact]
		public void HelpSupportInformationShowsTheSupportAddress()
		{
			form.Menu.MenuItems[1].MenuItems[1].PerformClick();
			Form support = OpenForms().Find(delegate(Form f) { return f is SupportInformation; });
			Assert.Contains(frmMain.CONST_SUPPORT_EMAIL, Texts(support));
		}
	}
}
