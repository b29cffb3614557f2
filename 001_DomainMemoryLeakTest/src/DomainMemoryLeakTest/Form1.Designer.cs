namespace DomainMemoryLeakTest {
    partial class Form1 {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.SelectTestGroupBox = new System.Windows.Forms.GroupBox();
            this.CreateDomainOnceCheckBox = new System.Windows.Forms.CheckBox();
            this.CrossDomainRadioButton = new System.Windows.Forms.RadioButton();
            this.NormalDisposeRadioButton = new System.Windows.Forms.RadioButton();
            this.StartStopButton = new System.Windows.Forms.Button();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.SelectTestGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // SelectTestGroupBox
            // 
            this.SelectTestGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.SelectTestGroupBox.Controls.Add(this.CreateDomainOnceCheckBox);
            this.SelectTestGroupBox.Controls.Add(this.CrossDomainRadioButton);
            this.SelectTestGroupBox.Controls.Add(this.NormalDisposeRadioButton);
            this.SelectTestGroupBox.Location = new System.Drawing.Point(10, 11);
            this.SelectTestGroupBox.Margin = new System.Windows.Forms.Padding(2);
            this.SelectTestGroupBox.Name = "SelectTestGroupBox";
            this.SelectTestGroupBox.Padding = new System.Windows.Forms.Padding(2);
            this.SelectTestGroupBox.Size = new System.Drawing.Size(422, 93);
            this.SelectTestGroupBox.TabIndex = 0;
            this.SelectTestGroupBox.TabStop = false;
            this.SelectTestGroupBox.Text = "Select a test";
            // 
            // CreateDomainOnceCheckBox
            // 
            this.CreateDomainOnceCheckBox.AutoSize = true;
            this.CreateDomainOnceCheckBox.Location = new System.Drawing.Point(192, 18);
            this.CreateDomainOnceCheckBox.Margin = new System.Windows.Forms.Padding(2);
            this.CreateDomainOnceCheckBox.Name = "CreateDomainOnceCheckBox";
            this.CreateDomainOnceCheckBox.Size = new System.Drawing.Size(121, 17);
            this.CreateDomainOnceCheckBox.TabIndex = 2;
            this.CreateDomainOnceCheckBox.Text = "Create domain once";
            this.CreateDomainOnceCheckBox.UseVisualStyleBackColor = true;
            // 
            // CrossDomainRadioButton
            // 
            this.CrossDomainRadioButton.AutoSize = true;
            this.CrossDomainRadioButton.Location = new System.Drawing.Point(5, 50);
            this.CrossDomainRadioButton.Margin = new System.Windows.Forms.Padding(2);
            this.CrossDomainRadioButton.Name = "CrossDomainRadioButton";
            this.CrossDomainRadioButton.Size = new System.Drawing.Size(150, 17);
            this.CrossDomainRadioButton.TabIndex = 1;
            this.CrossDomainRadioButton.TabStop = true;
            this.CrossDomainRadioButton.Text = "Cross AppDomain Dispose";
            this.CrossDomainRadioButton.UseVisualStyleBackColor = true;
            // 
            // NormalDisposeRadioButton
            // 
            this.NormalDisposeRadioButton.AutoSize = true;
            this.NormalDisposeRadioButton.Checked = true;
            this.NormalDisposeRadioButton.Location = new System.Drawing.Point(5, 18);
            this.NormalDisposeRadioButton.Margin = new System.Windows.Forms.Padding(2);
            this.NormalDisposeRadioButton.Name = "NormalDisposeRadioButton";
            this.NormalDisposeRadioButton.Size = new System.Drawing.Size(99, 17);
            this.NormalDisposeRadioButton.TabIndex = 0;
            this.NormalDisposeRadioButton.TabStop = true;
            this.NormalDisposeRadioButton.Text = "Normal Dispose";
            this.NormalDisposeRadioButton.UseVisualStyleBackColor = true;
            // 
            // StartStopButton
            // 
            this.StartStopButton.Location = new System.Drawing.Point(10, 120);
            this.StartStopButton.Margin = new System.Windows.Forms.Padding(2);
            this.StartStopButton.Name = "StartStopButton";
            this.StartStopButton.Size = new System.Drawing.Size(61, 25);
            this.StartStopButton.TabIndex = 1;
            this.StartStopButton.Text = "Start";
            this.StartStopButton.UseVisualStyleBackColor = true;
            this.StartStopButton.Click += new System.EventHandler(this.StartStopButton_Click);
            // 
            // listBox1
            // 
            this.listBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.listBox1.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.listBox1.FormattingEnabled = true;
            this.listBox1.ItemHeight = 15;
            this.listBox1.Location = new System.Drawing.Point(10, 161);
            this.listBox1.Margin = new System.Windows.Forms.Padding(2);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(423, 214);
            this.listBox1.TabIndex = 2;
            // 
            // timer1
            // 
            this.timer1.Interval = 6000;
            this.timer1.Tick += new System.EventHandler(this.timer1_tick);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(76, 120);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(326, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Normal dispose with Create domain once will fail with out of memory.";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(76, 141);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(202, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "All other combinations will work correcttly.";
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(441, 401);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.listBox1);
            this.Controls.Add(this.StartStopButton);
            this.Controls.Add(this.SelectTestGroupBox);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "Form1";
            this.Text = "Domain Memory Leak Test";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_Closing);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.SelectTestGroupBox.ResumeLayout(false);
            this.SelectTestGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox SelectTestGroupBox;
        private System.Windows.Forms.RadioButton CrossDomainRadioButton;
        private System.Windows.Forms.RadioButton NormalDisposeRadioButton;
        private System.Windows.Forms.Button StartStopButton;
        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.Timer timer1;

        private System.Threading.CancellationTokenSource cts;
        private System.Threading.CancellationToken cancelToken;
        private System.Threading.Tasks.Task workTask;
        private long workIterations;
        private System.Windows.Forms.CheckBox CreateDomainOnceCheckBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
    }
}
