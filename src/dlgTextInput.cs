/*
 * Modal prompt for a new name: the caller sets the prompt, the current text and the length limit
 * through SetMaxLen before showing it, then reads GetNewName once OK closes it.
 */
using System;
using System.Windows.Forms;

namespace GBA_Rom_Builder
{
	public class dlgTextInput : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblPrompt;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		public dlgTextInput()
		{
			InitializeComponent();
		}
		private void InitializeComponent()
		{
			this.lblPrompt=new System.Windows.Forms.Label ();
			this.txtName=new System.Windows.Forms.TextBox ();
			this.btnOK=new System.Windows.Forms.Button ();
			this.btnCancel=new System.Windows.Forms.Button ();
			this.SuspendLayout ();
			// 
			// lblPrompt
			// 
			this.lblPrompt.Location=new System.Drawing.Point (8, 8);
			this.lblPrompt.Name="lblPrompt";
			this.lblPrompt.Size=new System.Drawing.Size (272, 16);
			// 
			// txtName
			// 
			this.txtName.Location=new System.Drawing.Point (8, 28);
			this.txtName.Name="txtName";
			this.txtName.Size=new System.Drawing.Size (272, 20);
			this.txtName.TabIndex=0;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult=System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location=new System.Drawing.Point (124, 56);
			this.btnOK.Name="btnOK";
			this.btnOK.TabIndex=1;
			this.btnOK.Text="OK";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult=System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location=new System.Drawing.Point (205, 56);
			this.btnCancel.Name="btnCancel";
			this.btnCancel.TabIndex=2;
			this.btnCancel.Text="Cancel";
			// 
			// dlgTextInput
			// 
			this.AcceptButton=this.btnOK;
			this.AutoScaleBaseSize=new System.Drawing.Size (5, 13);
			this.CancelButton=this.btnCancel;
			this.ClientSize=new System.Drawing.Size (288, 88);
			this.Controls.Add (this.lblPrompt);
			this.Controls.Add (this.txtName);
			this.Controls.Add (this.btnOK);
			this.Controls.Add (this.btnCancel);
			this.FormBorderStyle=System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox=false;
			this.MinimizeBox=false;
			this.Name="dlgTextInput";
			this.ShowInTaskbar=false;
			this.StartPosition=System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text="Change Name";
			this.ResumeLayout (false);
		}

		public void SetMaxLen(int maxLength, string prompt, string current)
		{
			txtName.MaxLength=maxLength;
			txtName.Text=current;
			lblPrompt.Text=prompt;
		}
		public string GetNewName()
		{
			return txtName.Text;
		}
	}
}
