/*
 * A fixed-size dialog with a label and a link whose text comes from frmMain.CONST_SUPPORT_EMAIL.
 * Clicking the link builds a mailto: target from that text and hands it to AppUtils.ShowWebSite.
 * OK, or Enter through AcceptButton, closes the form.
 */
using System;
using System.Windows.Forms;

namespace AssemblyMetadata2XMI
{
	/// <summary>
	/// Help > Support Information: shows the support address, which opens a mail when clicked.
	/// </summary>
	public class SupportInformation : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.LinkLabel lnkSupportEmail;
		private System.Windows.Forms.Button btnOK;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public SupportInformation()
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
			this.label1 = new System.Windows.Forms.Label();
			this.lnkSupportEmail = new System.Windows.Forms.LinkLabel();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(320, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "For support, write to:";
			// 
			// lnkSupportEmail
			// 
			this.lnkSupportEmail.Location = new System.Drawing.Point(16, 40);
			this.lnkSupportEmail.Name = "lnkSupportEmail";
			this.lnkSupportEmail.Size = new System.Drawing.Size(320, 16);
			this.lnkSupportEmail.TabIndex = 1;
			this.lnkSupportEmail.TabStop = true;
			this.lnkSupportEmail.Text = frmMain.CONST_SUPPORT_EMAIL;
			this.lnkSupportEmail.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkSupportEmail_LinkClicked);
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(260, 68);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(76, 23);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// SupportInformation
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(352, 103);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.lnkSupportEmail);
			this.Controls.Add(this.label1);
			this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SupportInformation";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Support Information";
			this.ResumeLayout(false);
		}
		#endregion

		private void lnkSupportEmail_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// The target is read back from the link's Text, so whatever the link displays is also
			// what gets mailed.
			AppUtils.ShowWebSite("mailto:" + this.lnkSupportEmail.Text);
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
	}
}
