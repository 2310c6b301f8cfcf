/*
 * Modal dialog asking for one whole number from 0 up to int.MaxValue; after it closes, GetVal
 * returns that number as an int.
 */
using System;
using System.Windows.Forms;

namespace GBA_Rom_Builder
{
	public class dlgValInput : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblPrompt;
		private System.Windows.Forms.NumericUpDown numVal;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		public dlgValInput()
		{
			InitializeComponent();
		}
		private void InitializeComponent()
		{
			this.lblPrompt=new System.Windows.Forms.Label ();
			this.numVal=new System.Windows.Forms.NumericUpDown ();
			this.btnOK=new System.Windows.Forms.Button ();
			this.btnCancel=new System.Windows.Forms.Button ();
			((System.ComponentModel.ISupportInitialize)(this.numVal)).BeginInit ();
			this.SuspendLayout ();
			// 
			// lblPrompt
			// 
			this.lblPrompt.Location=new System.Drawing.Point (8, 8);
			this.lblPrompt.Name="lblPrompt";
			this.lblPrompt.Size=new System.Drawing.Size (200, 16);
			this.lblPrompt.Text="Sprite number or memory address";
			// 
			// numVal
			// 
			this.numVal.Location=new System.Drawing.Point (8, 28);
			this.numVal.Maximum=new decimal (int.MaxValue);
			this.numVal.Name="numVal";
			this.numVal.Size=new System.Drawing.Size (200, 20);
			this.numVal.TabIndex=0;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult=System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location=new System.Drawing.Point (52, 56);
			this.btnOK.Name="btnOK";
			this.btnOK.TabIndex=1;
			this.btnOK.Text="OK";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult=System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location=new System.Drawing.Point (133, 56);
			this.btnCancel.Name="btnCancel";
			this.btnCancel.TabIndex=2;
			this.btnCancel.Text="Cancel";
			// 
			// dlgValInput
			// 
			this.AcceptButton=this.btnOK;
			this.AutoScaleBaseSize=new System.Drawing.Size (5, 13);
			this.CancelButton=this.btnCancel;
			this.ClientSize=new System.Drawing.Size (216, 88);
			this.Controls.Add (this.lblPrompt);
			this.Controls.Add (this.numVal);
			this.Controls.Add (this.btnOK);
			this.Controls.Add (this.btnCancel);
			this.FormBorderStyle=System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox=false;
			this.MinimizeBox=false;
			this.Name="dlgValInput";
			this.ShowInTaskbar=false;
			this.StartPosition=System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text="Following";
			((System.ComponentModel.ISupportInitialize)(this.numVal)).EndInit ();
			this.ResumeLayout (false);
		}

		public int GetVal()
		{
			return (int)numVal.Value;
		}
	}
}
