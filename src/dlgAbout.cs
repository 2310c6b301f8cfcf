/*
 * Fixed-size About box showing the program name with FrmMain.appVersion; OK or Enter closes it.
 */
using System;
using System.Windows.Forms;

namespace GBA_Rom_Builder
{
	public class dlgAbout : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblAbout;
		private System.Windows.Forms.Button btnOK;

		public dlgAbout()
		{
			InitializeComponent();
		}
		private void InitializeComponent()
		{
			this.lblAbout=new System.Windows.Forms.Label ();
			this.btnOK=new System.Windows.Forms.Button ();
			this.SuspendLayout ();
			// 
			// lblAbout
			// 
			this.lblAbout.Location=new System.Drawing.Point (8, 8);
			this.lblAbout.Name="lblAbout";
			this.lblAbout.Size=new System.Drawing.Size (200, 32);
			this.lblAbout.Text="GBA ROM Builder " + FrmMain.appVersion;
			this.lblAbout.TextAlign=System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult=System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location=new System.Drawing.Point (70, 48);
			this.btnOK.Name="btnOK";
			this.btnOK.TabIndex=0;
			this.btnOK.Text="OK";
			// 
			// dlgAbout
			// 
			this.AcceptButton=this.btnOK;
			this.AutoScaleBaseSize=new System.Drawing.Size (5, 13);
			this.ClientSize=new System.Drawing.Size (216, 80);
			this.Controls.Add (this.lblAbout);
			this.Controls.Add (this.btnOK);
			this.FormBorderStyle=System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox=false;
			this.MinimizeBox=false;
			this.Name="dlgAbout";
			this.ShowInTaskbar=false;
			this.StartPosition=System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text="About";
			this.ResumeLayout (false);
		}
	}
}
