namespace PDFFilter
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.comboBoxAction = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.buttonOutput = new System.Windows.Forms.Button();
            this.textBoxOutput = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.buttonInput = new System.Windows.Forms.Button();
            this.textBoxInput = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.radioButtonText = new System.Windows.Forms.RadioButton();
            this.radioButtonMeta = new System.Windows.Forms.RadioButton();
            this.labelMetadata = new System.Windows.Forms.Label();
            this.comboBoxMetadata = new System.Windows.Forms.ComboBox();
            this.buttonMeta = new System.Windows.Forms.Button();
            this.checkedListBoxMeta = new System.Windows.Forms.CheckedListBox();
            this.buttonStart = new System.Windows.Forms.Button();
            this.checkBoxProt = new System.Windows.Forms.CheckBox();
            this.buttonProt = new System.Windows.Forms.Button();
            this.textBoxProt = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // comboBoxAction
            // 
            this.comboBoxAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAction.FormattingEnabled = true;
            this.comboBoxAction.Items.AddRange(new object[] {
            "Overwrite",
            "Skip",
            "Add counter"});
            this.comboBoxAction.Location = new System.Drawing.Point(98, 426);
            this.comboBoxAction.Name = "comboBoxAction";
            this.comboBoxAction.Size = new System.Drawing.Size(121, 21);
            this.comboBoxAction.TabIndex = 17;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(13, 429);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(69, 15);
            this.label4.TabIndex = 16;
            this.label4.Text = "If file exists:";
            // 
            // buttonOutput
            // 
            this.buttonOutput.Location = new System.Drawing.Point(379, 47);
            this.buttonOutput.Name = "buttonOutput";
            this.buttonOutput.Size = new System.Drawing.Size(25, 24);
            this.buttonOutput.TabIndex = 5;
            this.buttonOutput.Text = "...";
            this.buttonOutput.UseVisualStyleBackColor = true;
            this.buttonOutput.Click += new System.EventHandler(this.buttonOutput_Click);
            // 
            // textBoxOutput
            // 
            this.textBoxOutput.Location = new System.Drawing.Point(98, 49);
            this.textBoxOutput.Name = "textBoxOutput";
            this.textBoxOutput.Size = new System.Drawing.Size(275, 20);
            this.textBoxOutput.TabIndex = 4;
            this.textBoxOutput.TextChanged += new System.EventHandler(this.textBoxOutput_TextChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 52);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(80, 15);
            this.label2.TabIndex = 3;
            this.label2.Text = "Output folder:";
            // 
            // buttonInput
            // 
            this.buttonInput.Location = new System.Drawing.Point(379, 15);
            this.buttonInput.Name = "buttonInput";
            this.buttonInput.Size = new System.Drawing.Size(25, 24);
            this.buttonInput.TabIndex = 2;
            this.buttonInput.Text = "...";
            this.buttonInput.UseVisualStyleBackColor = true;
            this.buttonInput.Click += new System.EventHandler(this.buttonInput_Click);
            // 
            // textBoxInput
            // 
            this.textBoxInput.Location = new System.Drawing.Point(98, 17);
            this.textBoxInput.Name = "textBoxInput";
            this.textBoxInput.Size = new System.Drawing.Size(275, 20);
            this.textBoxInput.TabIndex = 1;
            this.textBoxInput.TextChanged += new System.EventHandler(this.textBoxInput_TextChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(71, 15);
            this.label1.TabIndex = 0;
            this.label1.Text = "Input folder:";
            // 
            // radioButtonText
            // 
            this.radioButtonText.AutoSize = true;
            this.radioButtonText.Location = new System.Drawing.Point(98, 155);
            this.radioButtonText.Name = "radioButtonText";
            this.radioButtonText.Size = new System.Drawing.Size(129, 19);
            this.radioButtonText.TabIndex = 10;
            this.radioButtonText.TabStop = true;
            this.radioButtonText.Text = "Filter by text search";
            this.radioButtonText.UseVisualStyleBackColor = true;
            this.radioButtonText.CheckedChanged += new System.EventHandler(this.radioButtonText_CheckedChanged);
            // 
            // radioButtonMeta
            // 
            this.radioButtonMeta.AutoSize = true;
            this.radioButtonMeta.Location = new System.Drawing.Point(251, 155);
            this.radioButtonMeta.Name = "radioButtonMeta";
            this.radioButtonMeta.Size = new System.Drawing.Size(122, 19);
            this.radioButtonMeta.TabIndex = 11;
            this.radioButtonMeta.TabStop = true;
            this.radioButtonMeta.Text = "Filter by metadata";
            this.radioButtonMeta.UseVisualStyleBackColor = true;
            this.radioButtonMeta.CheckedChanged += new System.EventHandler(this.radioButtonMeta_CheckedChanged);
            // 
            // labelMetadata
            // 
            this.labelMetadata.AutoSize = true;
            this.labelMetadata.Enabled = false;
            this.labelMetadata.Location = new System.Drawing.Point(12, 187);
            this.labelMetadata.Name = "labelMetadata";
            this.labelMetadata.Size = new System.Drawing.Size(62, 15);
            this.labelMetadata.TabIndex = 12;
            this.labelMetadata.Text = "Metadata:";
            // 
            // comboBoxMetadata
            // 
            this.comboBoxMetadata.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMetadata.Enabled = false;
            this.comboBoxMetadata.FormattingEnabled = true;
            this.comboBoxMetadata.Items.AddRange(new object[] {
            "Creator",
            "Producer"});
            this.comboBoxMetadata.Location = new System.Drawing.Point(98, 184);
            this.comboBoxMetadata.Name = "comboBoxMetadata";
            this.comboBoxMetadata.Size = new System.Drawing.Size(121, 21);
            this.comboBoxMetadata.TabIndex = 13;
            // 
            // buttonMeta
            // 
            this.buttonMeta.Enabled = false;
            this.buttonMeta.Location = new System.Drawing.Point(251, 183);
            this.buttonMeta.Name = "buttonMeta";
            this.buttonMeta.Size = new System.Drawing.Size(153, 23);
            this.buttonMeta.TabIndex = 14;
            this.buttonMeta.UseVisualStyleBackColor = true;
            this.buttonMeta.Paint += new System.Windows.Forms.PaintEventHandler(this.buttonMeta_Paint);
            this.buttonMeta.Click += new System.EventHandler(this.buttonMeta_Click);
            // 
            // checkedListBoxMeta
            // 
            this.checkedListBoxMeta.Enabled = false;
            this.checkedListBoxMeta.FormattingEnabled = true;
            this.checkedListBoxMeta.Location = new System.Drawing.Point(98, 211);
            this.checkedListBoxMeta.Name = "checkedListBoxMeta";
            this.checkedListBoxMeta.Size = new System.Drawing.Size(306, 184);
            this.checkedListBoxMeta.TabIndex = 15;
            // 
            // buttonStart
            // 
            this.buttonStart.Enabled = false;
            this.buttonStart.Location = new System.Drawing.Point(251, 423);
            this.buttonStart.Name = "buttonStart";
            this.buttonStart.Size = new System.Drawing.Size(153, 25);
            this.buttonStart.TabIndex = 18;
            this.buttonStart.UseVisualStyleBackColor = true;
            this.buttonStart.Paint += new System.Windows.Forms.PaintEventHandler(this.buttonStart_Paint);
            this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
            // 
            // checkBoxProt
            // 
            this.checkBoxProt.AutoSize = true;
            this.checkBoxProt.Location = new System.Drawing.Point(98, 81);
            this.checkBoxProt.Name = "checkBoxProt";
            this.checkBoxProt.Size = new System.Drawing.Size(179, 19);
            this.checkBoxProt.TabIndex = 6;
            this.checkBoxProt.Text = "Protected PDF output folder:";
            this.checkBoxProt.UseVisualStyleBackColor = true;
            this.checkBoxProt.CheckedChanged += new System.EventHandler(this.checkBoxProt_CheckedChanged);
            // 
            // buttonProt
            // 
            this.buttonProt.Enabled = false;
            this.buttonProt.Location = new System.Drawing.Point(379, 104);
            this.buttonProt.Name = "buttonProt";
            this.buttonProt.Size = new System.Drawing.Size(25, 24);
            this.buttonProt.TabIndex = 8;
            this.buttonProt.Text = "...";
            this.buttonProt.UseVisualStyleBackColor = true;
            this.buttonProt.Click += new System.EventHandler(this.buttonProt_Click);
            // 
            // textBoxProt
            // 
            this.textBoxProt.Enabled = false;
            this.textBoxProt.Location = new System.Drawing.Point(98, 106);
            this.textBoxProt.Name = "textBoxProt";
            this.textBoxProt.Size = new System.Drawing.Size(275, 20);
            this.textBoxProt.TabIndex = 7;
            this.textBoxProt.TextChanged += new System.EventHandler(this.textBoxProt_TextChanged);
            // 
            // label3
            // 
            this.label3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label3.Location = new System.Drawing.Point(0, 141);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(423, 2);
            this.label3.TabIndex = 9;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(419, 463);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.buttonProt);
            this.Controls.Add(this.textBoxProt);
            this.Controls.Add(this.checkBoxProt);
            this.Controls.Add(this.buttonStart);
            this.Controls.Add(this.checkedListBoxMeta);
            this.Controls.Add(this.buttonMeta);
            this.Controls.Add(this.comboBoxMetadata);
            this.Controls.Add(this.labelMetadata);
            this.Controls.Add(this.radioButtonMeta);
            this.Controls.Add(this.radioButtonText);
            this.Controls.Add(this.comboBoxAction);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.buttonOutput);
            this.Controls.Add(this.textBoxOutput);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.buttonInput);
            this.Controls.Add(this.textBoxInput);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.Text = "PDF Filter";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ComboBox comboBoxAction;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button buttonOutput;
        private System.Windows.Forms.TextBox textBoxOutput;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button buttonInput;
        private System.Windows.Forms.TextBox textBoxInput;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton radioButtonText;
        private System.Windows.Forms.RadioButton radioButtonMeta;
        private System.Windows.Forms.Label labelMetadata;
        private System.Windows.Forms.ComboBox comboBoxMetadata;
        private System.Windows.Forms.Button buttonMeta;
        private System.Windows.Forms.CheckedListBox checkedListBoxMeta;
        private System.Windows.Forms.Button buttonStart;
        private System.Windows.Forms.CheckBox checkBoxProt;
        private System.Windows.Forms.Button buttonProt;
        private System.Windows.Forms.TextBox textBoxProt;
        private System.Windows.Forms.Label label3;
    }
}
