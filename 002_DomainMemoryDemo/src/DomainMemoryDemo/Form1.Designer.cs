namespace DomainMemoryDemo
{
    partial class Form1
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose (bool disposing)
        {
            if (disposing && (components != null))
                {
                components.Dispose ();
                }
            base.Dispose (disposing);
        }

        private void InitializeComponent ()
        {
            this.StartStopButton = new System.Windows.Forms.Button ();
            this.EnvironmentLabel = new System.Windows.Forms.Label ();
            this.RunInLocalButton = new System.Windows.Forms.RadioButton ();
            this.RunInDomainButton = new System.Windows.Forms.RadioButton ();
            this.listBox1 = new System.Windows.Forms.ListBox ();
            this.TestTheObject = new System.Windows.Forms.CheckBox ();
            this.SaveTextButton = new System.Windows.Forms.Button ();
            this.ElementCountUpDown = new System.Windows.Forms.NumericUpDown ();
            this.label1 = new System.Windows.Forms.Label ();
            this.ConditionsGroupBox = new System.Windows.Forms.GroupBox ();
            this.PreallocateCheckBox = new System.Windows.Forms.CheckBox ();
            ((System.ComponentModel.ISupportInitialize)(this.ElementCountUpDown)).BeginInit ();
            this.ConditionsGroupBox.SuspendLayout ();
            this.SuspendLayout ();
            //
            // StartStopButton
            //
            this.StartStopButton.Location = new System.Drawing.Point (13, 80);
            this.StartStopButton.Margin = new System.Windows.Forms.Padding (2);
            this.StartStopButton.Name = "StartStopButton";
            this.StartStopButton.Size = new System.Drawing.Size (69, 23);
            this.StartStopButton.TabIndex = 6;
            this.StartStopButton.Text = "Start";
            this.StartStopButton.UseVisualStyleBackColor = true;
            this.StartStopButton.Click += new System.EventHandler (this.StartStopButton_Click);
            //
            // EnvironmentLabel
            //
            this.EnvironmentLabel.AutoSize = true;
            this.EnvironmentLabel.Location = new System.Drawing.Point (10, 122);
            this.EnvironmentLabel.Margin = new System.Windows.Forms.Padding (2, 0, 2, 0);
            this.EnvironmentLabel.Name = "EnvironmentLabel";
            this.EnvironmentLabel.Size = new System.Drawing.Size (92, 13);
            this.EnvironmentLabel.TabIndex = 1;
            this.EnvironmentLabel.Text = "EnvironmentLabel";
            //
            // RunInLocalButton
            //
            this.RunInLocalButton.AutoSize = true;
            this.RunInLocalButton.Location = new System.Drawing.Point (6, 16);
            this.RunInLocalButton.Margin = new System.Windows.Forms.Padding (2);
            this.RunInLocalButton.Name = "RunInLocalButton";
            this.RunInLocalButton.Size = new System.Drawing.Size (120, 17);
            this.RunInLocalButton.TabIndex = 1;
            this.RunInLocalButton.TabStop = true;
            this.RunInLocalButton.Text = "Run in local memory";
            this.RunInLocalButton.UseVisualStyleBackColor = true;
            //
            // RunInDomainButton
            //
            this.RunInDomainButton.AutoSize = true;
            this.RunInDomainButton.Location = new System.Drawing.Point (147, 16);
            this.RunInDomainButton.Margin = new System.Windows.Forms.Padding (2);
            this.RunInDomainButton.Name = "RunInDomainButton";
            this.RunInDomainButton.Size = new System.Drawing.Size (132, 17);
            this.RunInDomainButton.TabIndex = 2;
            this.RunInDomainButton.TabStop = true;
            this.RunInDomainButton.Text = "Run in domain memory";
            this.RunInDomainButton.UseVisualStyleBackColor = true;
            //
            // listBox1
            //
            this.listBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.listBox1.Font = new System.Drawing.Font ("Courier New", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.listBox1.FormattingEnabled = true;
            this.listBox1.HorizontalScrollbar = true;
            this.listBox1.ItemHeight = 17;
            this.listBox1.Location = new System.Drawing.Point (10, 152);
            this.listBox1.Margin = new System.Windows.Forms.Padding (2);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size (582, 293);
            this.listBox1.TabIndex = 0;
            //
            // TestTheObject
            //
            this.TestTheObject.AutoSize = true;
            this.TestTheObject.Location = new System.Drawing.Point (453, 16);
            this.TestTheObject.Name = "TestTheObject";
            this.TestTheObject.Size = new System.Drawing.Size (97, 17);
            this.TestTheObject.TabIndex = 4;
            this.TestTheObject.Text = "Test the object";
            this.TestTheObject.UseVisualStyleBackColor = true;
            //
            // SaveTextButton
            //
            this.SaveTextButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.SaveTextButton.Location = new System.Drawing.Point (100, 80);
            this.SaveTextButton.Name = "SaveTextButton";
            this.SaveTextButton.Size = new System.Drawing.Size (69, 23);
            this.SaveTextButton.TabIndex = 7;
            this.SaveTextButton.Text = "Save text";
            this.SaveTextButton.UseVisualStyleBackColor = true;
            this.SaveTextButton.Click += new System.EventHandler (this.SaveTextButton_Click);
            //
            // ElementCountUpDown
            //
            this.ElementCountUpDown.Location = new System.Drawing.Point (300, 14);
            this.ElementCountUpDown.Minimum = new decimal (new int[] { 1, 0, 0, 0 });
            this.ElementCountUpDown.Name = "ElementCountUpDown";
            this.ElementCountUpDown.Size = new System.Drawing.Size (54, 20);
            this.ElementCountUpDown.TabIndex = 3;
            this.ElementCountUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.ElementCountUpDown.UpDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
            this.ElementCountUpDown.Value = new decimal (new int[] { 5, 0, 0, 0 });
            //
            // label1
            //
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point (360, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size (87, 13);
            this.label1.TabIndex = 7;
            this.label1.Text = "Millions of entries";
            //
            // ConditionsGroupBox
            //
            this.ConditionsGroupBox.Controls.Add (this.PreallocateCheckBox);
            this.ConditionsGroupBox.Controls.Add (this.label1);
            this.ConditionsGroupBox.Controls.Add (this.RunInLocalButton);
            this.ConditionsGroupBox.Controls.Add (this.ElementCountUpDown);
            this.ConditionsGroupBox.Controls.Add (this.RunInDomainButton);
            this.ConditionsGroupBox.Controls.Add (this.TestTheObject);
            this.ConditionsGroupBox.Location = new System.Drawing.Point (13, 13);
            this.ConditionsGroupBox.Name = "ConditionsGroupBox";
            this.ConditionsGroupBox.Size = new System.Drawing.Size (579, 61);
            this.ConditionsGroupBox.TabIndex = 8;
            this.ConditionsGroupBox.TabStop = false;
            this.ConditionsGroupBox.Text = "Set up conditions";
            //
            // PreallocateCheckBox
            //
            this.PreallocateCheckBox.AutoSize = true;
            this.PreallocateCheckBox.Location = new System.Drawing.Point (453, 40);
            this.PreallocateCheckBox.Name = "PreallocateCheckBox";
            this.PreallocateCheckBox.Size = new System.Drawing.Size (121, 17);
            this.PreallocateCheckBox.TabIndex = 5;
            this.PreallocateCheckBox.Text = "Pre-allocate memory";
            this.PreallocateCheckBox.UseVisualStyleBackColor = true;
            //
            // Form1
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF (6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size (600, 468);
            this.Controls.Add (this.ConditionsGroupBox);
            this.Controls.Add (this.SaveTextButton);
            this.Controls.Add (this.listBox1);
            this.Controls.Add (this.EnvironmentLabel);
            this.Controls.Add (this.StartStopButton);
            this.Margin = new System.Windows.Forms.Padding (2);
            this.Name = "Form1";
            this.Text = "Domain Memory Demo";
            this.Load += new System.EventHandler (this.Form1_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ElementCountUpDown)).EndInit ();
            this.ConditionsGroupBox.ResumeLayout (false);
            this.ConditionsGroupBox.PerformLayout ();
            this.ResumeLayout (false);
            this.PerformLayout ();
        }

        private System.Windows.Forms.Button StartStopButton;
        private System.Windows.Forms.Label EnvironmentLabel;
        private System.Windows.Forms.RadioButton RunInLocalButton;
        private System.Windows.Forms.RadioButton RunInDomainButton;
        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.CheckBox TestTheObject;
        private System.Windows.Forms.Button SaveTextButton;
        private System.Windows.Forms.NumericUpDown ElementCountUpDown;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox ConditionsGroupBox;
        private System.Windows.Forms.CheckBox PreallocateCheckBox;
    }
}
