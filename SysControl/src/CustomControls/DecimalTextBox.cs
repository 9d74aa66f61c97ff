/*
 * Text box for money amounts that exposes its text as a decimal. After every key release it passes
 * itself to Masks.Dinheiro.
 */
using SysControl.Utils;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace SysControl.CustomControls
{
    public class DecimalTextBox : TextBox
    {
        /// <summary>
        /// Parses with the current culture on every read, so empty or non-numeric text throws
        /// FormatException.
        /// </summary>
        public decimal Value => Convert.ToDecimal(Text);

        public DecimalTextBox()
        {
            InitializeComponent();
        }

        private void DecimalTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            Masks.Dinheiro(this);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.DecimalTextBox_KeyUp);
            this.ResumeLayout(false);
        }
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
