/*
 * A Windows Forms front end takes an assembly path and an output path, loads the assembly by
 * reflection, has Assembly2UML fill an XMIFormater, and saves the result to the output file.
 * ConverterThread does this work off the form's thread. It reads the four option check boxes once
 * and reports through SerializationProgressHandler, which posts progress bar updates back and
 * answers Abort once CancelRequested is set. The Generate link both starts and cancels, switched
 * by its text. Starting and closing go through oGenXMI, which frmMain_Load creates, so those calls
 * need the Load event to have run first.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml.XPath;
using System.Diagnostics;
using System.Reflection;
using System.CodeDom;
using System.CodeDom.Compiler;
using Microsoft.CSharp;
using Microsoft.VisualBasic;
namespace AssemblyMetadata2XMI
{
	/// <summary>
	/// Main form of the assembly to XMI converter.
	/// </summary>
	public class frmMain : System.Windows.Forms.Form
	{
		/// <summary>
		/// lnkGenerate_LinkClicked compares the link text to this value to decide whether a click
		/// means cancel. It must match exactly what ConverterThread writes to the link, ampersand
		/// included.
		/// </summary>
		private const string CONST_CANCEL_TEXT = "&Cancel"; 
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox groupBox2;
		internal System.Windows.Forms.TextBox AssemblyFileName;
		private System.Windows.Forms.CheckBox GenerateClassProperties;
		private System.Windows.Forms.CheckBox GenerateClassMethods;
		private System.Windows.Forms.CheckBox GeneratemethodArguments;
		private System.Windows.Forms.CheckBox GeneratePrivateClasses;
		private System.Windows.Forms.ProgressBar GenerationProgressBar;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private System.Windows.Forms.Label label2;
		internal System.Windows.Forms.TextBox XMIFileName;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		private System.Windows.Forms.GroupBox OptionsGroupBox;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem menuItem4;
		internal System.Windows.Forms.LinkLabel lnkGenerate;
		private System.Windows.Forms.LinkLabel linkLabel2;
		private System.Windows.Forms.LinkLabel linkLabel3;
		private System.Windows.Forms.MenuItem menuItem5;
		/// <summary>
		/// Created in frmMain_Load and used by the Generate and Closing handlers, so it is null
		/// until the form has loaded.
		/// </summary>
		internal cGenerationHelper oGenXMI;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		internal System.Threading.Thread WorkingThread = null;
		/// <summary>
		/// Set on the form's thread by lnkGenerate_LinkClicked and read on the worker by
		/// SerializationProgressHandler. Once it is true, every further progress callback answers
		/// Abort.
		/// </summary>
		internal bool CancelRequested = false;
		/// <summary>
		/// frmMain_Load copies this into the window title and AppUtils.AppName. It also serves as
		/// the message box caption and the trace category.
		/// </summary>
		internal string APP_NAME = "jalbeza .NET Assembly to XMI Creator";

		internal const string CONST_SUPPORT_EMAIL = "support@uml-tool.example";
		public frmMain()
		{ 
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmMain));
			this.GenerationProgressBar = new System.Windows.Forms.ProgressBar();
			this.OptionsGroupBox = new System.Windows.Forms.GroupBox();
			this.linkLabel3 = new System.Windows.Forms.LinkLabel();
			this.linkLabel2 = new System.Windows.Forms.LinkLabel();
			this.XMIFileName = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.GeneratePrivateClasses = new System.Windows.Forms.CheckBox();
			this.GeneratemethodArguments = new System.Windows.Forms.CheckBox();
			this.GenerateClassMethods = new System.Windows.Forms.CheckBox();
			this.GenerateClassProperties = new System.Windows.Forms.CheckBox();
			this.AssemblyFileName = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.lnkGenerate = new System.Windows.Forms.LinkLabel();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.OptionsGroupBox.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// GenerationProgressBar
			// 
			this.GenerationProgressBar.Location = new System.Drawing.Point(4, 16);
			this.GenerationProgressBar.Name = "GenerationProgressBar";
			this.GenerationProgressBar.Size = new System.Drawing.Size(548, 23);
			this.GenerationProgressBar.TabIndex = 0;
			// 
			// OptionsGroupBox
			// 
			this.OptionsGroupBox.Controls.Add(this.linkLabel3);
			this.OptionsGroupBox.Controls.Add(this.linkLabel2);
			this.OptionsGroupBox.Controls.Add(this.XMIFileName);
			this.OptionsGroupBox.Controls.Add(this.label2);
			this.OptionsGroupBox.Controls.Add(this.GeneratePrivateClasses);
			this.OptionsGroupBox.Controls.Add(this.GeneratemethodArguments);
			this.OptionsGroupBox.Controls.Add(this.GenerateClassMethods);
			this.OptionsGroupBox.Controls.Add(this.GenerateClassProperties);
			this.OptionsGroupBox.Controls.Add(this.AssemblyFileName);
			this.OptionsGroupBox.Controls.Add(this.label1);
			this.OptionsGroupBox.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.OptionsGroupBox.Location = new System.Drawing.Point(36, 20);
			this.OptionsGroupBox.Name = "OptionsGroupBox";
			this.OptionsGroupBox.Size = new System.Drawing.Size(564, 120);
			this.OptionsGroupBox.TabIndex = 1;
			this.OptionsGroupBox.TabStop = false;
			this.OptionsGroupBox.Text = "Options";
			this.OptionsGroupBox.Enter += new System.EventHandler(this.OptionsGroupBox_Enter);
			// 
			// linkLabel3
			// 
			this.linkLabel3.Location = new System.Drawing.Point(504, 44);
			this.linkLabel3.Name = "linkLabel3";
			this.linkLabel3.Size = new System.Drawing.Size(52, 23);
			this.linkLabel3.TabIndex = 11;
			this.linkLabel3.TabStop = true;
			this.linkLabel3.Text = "Browse";
			this.linkLabel3.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel3_LinkClicked);
			// 
			// linkLabel2
			// 
			this.linkLabel2.Location = new System.Drawing.Point(504, 20);
			this.linkLabel2.Name = "linkLabel2";
			this.linkLabel2.Size = new System.Drawing.Size(48, 23);
			this.linkLabel2.TabIndex = 10;
			this.linkLabel2.TabStop = true;
			this.linkLabel2.Text = "Browse";
			this.linkLabel2.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel2_LinkClicked_1);
			// 
			// XMIFileName
			// 
			this.XMIFileName.Location = new System.Drawing.Point(172, 47);
			this.XMIFileName.Name = "XMIFileName";
			this.XMIFileName.Size = new System.Drawing.Size(324, 21);
			this.XMIFileName.TabIndex = 8;
			this.XMIFileName.Text = "";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 49);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(156, 16);
			this.label2.TabIndex = 7;
			this.label2.Text = "Output XMI file:";
			// 
			// GeneratePrivateClasses
			// 
			this.GeneratePrivateClasses.Location = new System.Drawing.Point(264, 93);
			this.GeneratePrivateClasses.Name = "GeneratePrivateClasses";
			this.GeneratePrivateClasses.Size = new System.Drawing.Size(220, 16);
			this.GeneratePrivateClasses.TabIndex = 6;
			this.GeneratePrivateClasses.Text = "Generate private classes";
			// 
			// GeneratemethodArguments
			// 
			this.GeneratemethodArguments.Checked = true;
			this.GeneratemethodArguments.CheckState = System.Windows.Forms.CheckState.Checked;
			this.GeneratemethodArguments.Location = new System.Drawing.Point(264, 77);
			this.GeneratemethodArguments.Name = "GeneratemethodArguments";
			this.GeneratemethodArguments.Size = new System.Drawing.Size(224, 16);
			this.GeneratemethodArguments.TabIndex = 5;
			this.GeneratemethodArguments.Text = "Generate method arguments";
			this.GeneratemethodArguments.CheckedChanged += new System.EventHandler(this.GeneratemethodArguments_CheckedChanged);
			// 
			// GenerateClassMethods
			// 
			this.GenerateClassMethods.Checked = true;
			this.GenerateClassMethods.CheckState = System.Windows.Forms.CheckState.Checked;
			this.GenerateClassMethods.Location = new System.Drawing.Point(16, 93);
			this.GenerateClassMethods.Name = "GenerateClassMethods";
			this.GenerateClassMethods.Size = new System.Drawing.Size(180, 16);
			this.GenerateClassMethods.TabIndex = 4;
			this.GenerateClassMethods.Text = "Generate class methods";
			this.GenerateClassMethods.CheckedChanged += new System.EventHandler(this.GenerateClassMethods_CheckedChanged);
			// 
			// GenerateClassProperties
			// 
			this.GenerateClassProperties.Checked = true;
			this.GenerateClassProperties.CheckState = System.Windows.Forms.CheckState.Checked;
			this.GenerateClassProperties.Location = new System.Drawing.Point(16, 77);
			this.GenerateClassProperties.Name = "GenerateClassProperties";
			this.GenerateClassProperties.Size = new System.Drawing.Size(184, 16);
			this.GenerateClassProperties.TabIndex = 3;
			this.GenerateClassProperties.Text = "Generate class properties";
			this.GenerateClassProperties.CheckedChanged += new System.EventHandler(this.GenerateClassProperties_CheckedChanged);
			// 
			// AssemblyFileName
			// 
			this.AssemblyFileName.Location = new System.Drawing.Point(172, 18);
			this.AssemblyFileName.Name = "AssemblyFileName";
			this.AssemblyFileName.Size = new System.Drawing.Size(324, 21);
			this.AssemblyFileName.TabIndex = 1;
			this.AssemblyFileName.Text = "";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 17);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(156, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Assembly file name:";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.GenerationProgressBar);
			this.groupBox2.Location = new System.Drawing.Point(36, 156);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(560, 48);
			this.groupBox2.TabIndex = 2;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Conversion Progress";
			// 
			// openFileDialog
			// 
			this.openFileDialog.DefaultExt = "dll";
			this.openFileDialog.Filter = "Assembly files|*.dll|All files|*.*";
			this.openFileDialog.RestoreDirectory = true;
			this.openFileDialog.Title = "Select .NET assembly file";
			// 
			// saveFileDialog
			// 
			this.saveFileDialog.Filter = "XMI files|*.xml";
			// 
			// lnkGenerate
			// 
			this.lnkGenerate.Location = new System.Drawing.Point(468, 212);
			this.lnkGenerate.Name = "lnkGenerate";
			this.lnkGenerate.Size = new System.Drawing.Size(124, 23);
			this.lnkGenerate.TabIndex = 7;
			this.lnkGenerate.TabStop = true;
			this.lnkGenerate.Text = "Generate";
			this.lnkGenerate.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.lnkGenerate.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkGenerate_LinkClicked);
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.menuItem1,
																					   this.menuItem6});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem2,
																					  this.menuItem3});
			this.menuItem1.Text = "&File";
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 0;
			this.menuItem2.Text = "&Generate";
			this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 1;
			this.menuItem3.Text = "&Close";
			this.menuItem3.Click += new System.EventHandler(this.menuItem3_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 1;
			this.menuItem6.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem4,
																					  this.menuItem5});
			this.menuItem6.Text = "&Help";
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 0;
			this.menuItem4.Text = "&About";
			this.menuItem4.Click += new System.EventHandler(this.menuItem4_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 1;
			this.menuItem5.Text = "&Support Information";
			this.menuItem5.Click += new System.EventHandler(this.menuItem5_Click);
			// 
			// frmMain
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(626, 247);
			this.Controls.Add(this.lnkGenerate);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.OptionsGroupBox);
			this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Name = "frmMain";
			this.Text = "jalbeza .NET Assembly to XMI Creator";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmMain_Closing);
			this.Load += new System.EventHandler(this.frmMain_Load);
			this.OptionsGroupBox.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// Runs the message loop on this STA thread until the main form closes.
			Application.Run(new frmMain());
		}

		public Assembly2UML.ProgressStatus SerializationProgressHandler(Object sender , int MinBound, int MaxBound , int Current, string CurrentTaskDescription)
		{			
			// The worker calls this, so the bar is set on the form's thread. BeginInvoke does not
			// wait, so CloseForm can join the worker from that thread without a deadlock.
			this.BeginInvoke(new MethodInvoker(delegate
			{
				// No Idea why these are not properly binding to the progress bar, do it manually :(
				if(GenerationProgressBar.Minimum != MinBound) GenerationProgressBar.Minimum = MinBound;
				if(GenerationProgressBar.Maximum != MaxBound) GenerationProgressBar.Maximum = MaxBound;
				// Value is set last, after both bounds, because a ProgressBar rejects a Value
				// outside Minimum..Maximum. For example, with bounds 0..10 and Current 15, Maximum
				// is first raised to 20, so 15 is then accepted.
				if(GenerationProgressBar.Value != Current) GenerationProgressBar.Value = Current;			
			}));
			
			// Cancellation is only seen at a progress callback, so a cancel takes effect at the
			// next report, not at once.
			if(CancelRequested)
				return Assembly2UML.ProgressStatus.Abort;
			
			return Assembly2UML.ProgressStatus.Continue;
		}

		public void ConverterThread()
		{
			// Starts as the success text. The cancel and error paths overwrite sMessage and oIcon
			// before the finally block shows them.
			string sMessage = "Execution has completed successfully";
            MessageBoxIcon oIcon = MessageBoxIcon.Information;
			// An empty value means no error. The catch block puts a new GUID here so that all
			// trace lines for one failure carry the same ID.
			string sCrashID = "";			
			try
			{			
				

                // The link text doubles as the state flag: lnkGenerate_LinkClicked treats a click
                // as cancel while the text equals CONST_CANCEL_TEXT, and the finally block puts
                // back "&Generate". Like every control update below, it is posted to the form's
                // thread.
                this.BeginInvoke(new MethodInvoker(delegate { lnkGenerate.Text = CONST_CANCEL_TEXT; }));
				// LoadFrom loads the assembly into this process. A missing or non-.NET file throws
				// here and lands in the general catch.
				Assembly oAssembly = Assembly.LoadFrom(this.AssemblyFileName.Text);
				XMIFormater oXmi = new XMIFormater();
				Assembly2UML oSrlz = new Assembly2UML(oXmi);
                
                //disable all controls in this dialog that should not affect an already running conversion
                this.BeginInvoke(new MethodInvoker(delegate { OptionsGroupBox.Enabled = false; }));

				// The options are copied once before Serialize. With the options group disabled,
				// they cannot change during this run.
				oSrlz.GenrateClassMethods = GenerateClassMethods.Checked;
				oSrlz.GenrateClassProperties = GenerateClassProperties.Checked;
				oSrlz.GenrateMethodsArguments = GeneratemethodArguments.Checked;
				oSrlz.GenratePrivateClasses = GeneratePrivateClasses.Checked;
				// Serialize receives the progress callback. A false result is reported as a
				// cancel, and in that case no output file is created.
				if(oSrlz.Serialize(oAssembly, new Assembly2UML.SerializationProgressHandler (SerializationProgressHandler)))
				{
					// File.Create overwrites an existing file without asking.
					// using closes the file even when Save throws.
					using(System.IO.FileStream oXmiFile = System.IO.File.Create(this.XMIFileName.Text))
						oXmi.Save(oXmiFile);

					this.BeginInvoke(new MethodInvoker(delegate
					{
						//clear progress bar
						GenerationProgressBar.Value = 0;
					
						//re enable controls
						this.OptionsGroupBox.Enabled = true;
					}));
				}
				else
				{
					sMessage = "Operation was Canceled" ;
				}
  
			}
			catch(System.Threading.ThreadAbortException)
			{
				//do nothing, 
			}
			catch(Exception ex)
			{
				// A fresh GUID per failure tags every trace entry written for it in the finally
				// block.
				sCrashID = Guid.NewGuid().ToString() ;
                oIcon = MessageBoxIcon.Error;
				sMessage = "An error occured. Please copy this information by selecting this message and while holding down the ALT key hit your 'Print Screen' button. Then paste the resulting image into a Word document or equivalent and send it with your name to support@uml-tool.example.\r\n" + ex.Message + " Stack Trace: \r\n" + ex.StackTrace;
			}

			finally
			{
				// Writes the error, both file paths and this program's version under one crash ID,
				// then clears the ID.
				if(sCrashID != "")
				{
					this.WriteToTraceLog("An error occured in generating the XMI", sCrashID, this.APP_NAME);
					this.WriteToTraceLog("Error : " + sMessage, sCrashID, this.APP_NAME);
					this.WriteToTraceLog("XMI File Name was : " + this.XMIFileName.Text, sCrashID, this.APP_NAME);
					this.WriteToTraceLog("Assembly To Convert File Name was : " + this.AssemblyFileName.Text, sCrashID, this.APP_NAME);
					this.WriteToTraceLog("Assembly Version : " + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString(), sCrashID, this.APP_NAME);
					sCrashID = "";
				}
				
				// Posted after any earlier progress updates, so the final reset and the message
				// box run on the form's thread once those queued updates have been handled.
				this.BeginInvoke(new MethodInvoker(delegate
				{
					//clear progress bar
					this.Enabled = true;
					lnkGenerate.Text = "&Generate";
					GenerationProgressBar.Value = 0;
				
					//re enable controls
					this.OptionsGroupBox.Enabled = true;						

					System.Threading.Thread.Sleep(0);
					MessageBox.Show(this, sMessage , this.APP_NAME, MessageBoxButtons.OK, oIcon );
				}));
			}
		}

		private void WriteToTraceLog(string ErrorMessage, string ErrorID, string ApplicationName )
		{
			// The application name goes in as the Trace category and the crash ID leads the text,
			// so lines from one failure share a prefix.
			System.Diagnostics.Trace.WriteLine(ErrorID + " " + ErrorMessage , ApplicationName ) ;
		}
		private void frmMain_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
            // Leaves closing work to the helper. This relies on oGenXMI having been created in
            // frmMain_Load.
            oGenXMI.CloseForm(this);
		}

		private void GenerateClassMethods_CheckedChanged(object sender, System.EventArgs e)
		{
			// Arguments depend on methods. Unchecking methods also unchecks and disables the
			// arguments box; rechecking methods re-enables it but leaves it unchecked.
			if(GenerateClassMethods.CheckState != CheckState.Checked)
			{
				GeneratemethodArguments.Checked = false;
				GeneratemethodArguments.Enabled = false;
			}
			else
			{
				GeneratemethodArguments.Enabled = true;
			}
		}

		private void OptionsGroupBox_Enter(object sender, System.EventArgs e)
		{
		
		}

		private void GeneratemethodArguments_CheckedChanged(object sender, System.EventArgs e)
		{
		
		}

		private void GenerateClassProperties_CheckedChanged(object sender, System.EventArgs e)
		{
		
		}

		private void linkLabel1_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			this.Close();
		}

		private void menuItem4_Click(object sender, System.EventArgs e)
		{
			// Each click opens a new, modeless About window.
			AboutForm oAboutForm = new AboutForm();
			oAboutForm.AppName = APP_NAME;
			oAboutForm.Show();
		}

		private void frmMain_Load(object sender, System.EventArgs e)
		{
			// Creates the helper before any Generate or Closing call can need it, then pushes the
			// application name to the title and AppUtils.
			this.oGenXMI = new cGenerationHelper();
			this.Text = this.APP_NAME;
			AppUtils.AppName = this.APP_NAME;
		}

		private void menuItem3_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			oGenXMI.Generate(this);
		}

		private void linkLabel2_LinkClicked_1(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			if(this.AssemblyFileName.Text != "" && this.AssemblyFileName.Text != string.Empty)
			{
				// When a path is already typed, the dialog opens on it.
				openFileDialog.FileName = this.AssemblyFileName.Text;
			}

			if(this.openFileDialog.ShowDialog(this) == DialogResult.OK)
			{
				this.AssemblyFileName.Text = openFileDialog.FileName;
				// An output path is suggested only when none is set, by swapping the extension.
				// For example, lib\Foo.dll becomes lib\Foo.xml.
				if(this.XMIFileName.Text == "" || this.XMIFileName.Text == string.Empty)
				{
					this.XMIFileName.Text = Path.ChangeExtension(openFileDialog.FileName, ".xml");
				}
			}
		}

		private void linkLabel3_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			if(this.XMIFileName.Text != "" && this.XMIFileName.Text != string.Empty)
			{
				saveFileDialog.FileName = this.XMIFileName.Text ;
			}

			if(this.saveFileDialog.ShowDialog(this) == DialogResult.OK)
			{
				this.XMIFileName.Text = this.saveFileDialog.FileName;
			}	
		}

		private void lnkGenerate_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// While the cancel text is shown, a click only raises the flag, and the worker stops
			// at its next progress callback.
			if (lnkGenerate.Text == CONST_CANCEL_TEXT)
			{
				this.CancelRequested = true;
			}
			else
			{
				// Only an empty assembly path is caught here. Problems with either path otherwise
				// surface inside the worker's catch block.
				if(this.AssemblyFileName.Text == "")
				{
					MessageBox.Show("Please select a .NET Assembly", this.APP_NAME);
					this.AssemblyFileName.Focus();
					return;
				}
				oGenXMI.Generate(this);
			}
		}

		private void menuItem5_Click(object sender, System.EventArgs e)
		{
			// Each click opens a new, modeless support window.
			SupportInformation oForm = new SupportInformation();
			oForm.Show();
		}
	}
}
