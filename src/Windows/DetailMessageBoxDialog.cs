/*
 * Implements the form behind DetailMessageBox: a message panel with icon, text, separator lines
 * and buttons sits above a details panel holding a read-only text box. The form switches between
 * collapsed and expanded heights, changing its minimum size and moving the details panel. It
 * tracks how far the user dragged the height since the last switch, so collapsing undoes both the
 * expansion and any later dragging. InitializeComponent must run before any control is touched;
 * Load then picks the icon, collapses unless StartExpanded is set and hides the report button.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

using Telbetra.Framework.ApplicationServices.Resources;
using Telbetra.Framework.Interop.Win32;

namespace Telbetra.Framework.ApplicationServices.Windows {
    internal class DetailMessageBoxDialog : Form {
        #region Variables
        private MessageBoxIcon m_MessageIcon = MessageBoxIcon.Hand;
        private DetailMessageBoxOptions m_Options;
        private string m_HelpFilePath;
        /// <summary>
        /// Starts true because the designer lays the form out at its expanded size; Load calls
        /// Collapse to match when StartExpanded is absent.
        /// </summary>
        private bool m_IsExpanded = true;
        /// <summary>
        /// Holds the form height less the user's earlier change at ResizeBegin, then the user's net
        /// height change over all drags after ResizeEnd.
        /// </summary>
        private int m_HeightIncrease;
        #endregion
        #region Member

        /// <summary>
        /// The height difference, 380 - 131 = 249, is the amount Collapse removes and Expand adds;
        /// the expanded size equals the designer's MinimumSize.
        /// </summary>
        private static readonly Size MinimumSizeCollapsed = new Size(628, 131);
        private static readonly Size MinimumSizeExpanded = new Size(628, 380);
        /// <summary>
        /// Last drawn positions of the two separator lines, kept so DrawLine can paint over them
        /// before drawing at the new place.
        /// </summary>
        private Line m_GrayLine = new Line();
        private Line m_WhiteLine = new Line();
        #endregion
        #region Windows-Designer-Zeugs
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label m_LabelMessage;
        private System.Windows.Forms.Button m_ButtonDetails;
        private System.Windows.Forms.Button m_ButtonOk;
        private System.Windows.Forms.PictureBox m_PictureBoxIcon;
        private System.Windows.Forms.Panel m_PanelDetails;
        private System.Windows.Forms.Button m_ButtonReport;
        private System.Windows.Forms.TextBox m_TextBoxDetails;
        private System.Windows.Forms.Panel m_PanelMessage;
        private System.Windows.Forms.Button m_ButtonHelp;
        #endregion
        #region Konstruktoren

        /// <summary>
        /// InitializeComponent has to come first because Message writes into the label and the
        /// resource calls need the buttons. Options always gains NoReport here, so Load hides the
        /// report button whatever the caller passed.
        /// </summary>
        public DetailMessageBoxDialog(string message, MessageBoxIcon messageIcon, DetailMessageBoxOptions options, string helpFilePath = null) {
            InitializeComponent();
            ResourceManager.Default.ApplyResources(m_ButtonHelp);
            ResourceManager.Default.ApplyResources(m_ButtonOk);
            ResourceManager.Default.ApplyResources(m_ButtonDetails);
            ResourceManager.Default.ApplyResources(m_ButtonReport);

            Message = message;
            MessageIcon = messageIcon;
            Options = options | DetailMessageBoxOptions.NoReport;
            HelpFilePath = helpFilePath;

            if(HelpFilePath == null) {
                m_ButtonHelp.Visible = false;
            }
        }
        #endregion
        #region Eigenschaften

        public string Message {
            get { return m_LabelMessage.Text; }
            set {
                if(value == null) { throw new ArgumentNullException("value");}
                m_LabelMessage.Text = value;
            }
        }
        public MessageBoxIcon MessageIcon {
            get { return m_MessageIcon; }
            set { m_MessageIcon = value; }
        }
        public DetailMessageBoxOptions Options {
            get { return m_Options; }
            set { m_Options = value; }
        }
        public string HelpFilePath {
            get { return m_HelpFilePath; }
            set { m_HelpFilePath = value; }
        }
        public bool IsExpanded {
            get { return m_IsExpanded; }
            private set { m_IsExpanded = value; }
        }
        public Line GrayLine {
            get { return m_GrayLine; }
        }
        public Line WhiteLine {
            get { return m_WhiteLine; }
        }
        public TextBox Details {
            get { return m_TextBoxDetails; }
        }
        protected override CreateParams CreateParams {
            get {
                CreateParams createParams = base.CreateParams;
                // The flag is ORed into the base styles so they are kept; it disables the
                // window-menu close command and the title-bar close button, leaving OK as the way
                // out.
                createParams.ClassStyle = createParams.ClassStyle | 0x0200; // CS_NOCLOSE
                return createParams;
            }
        }
        #endregion
        #region EventHandler

        private void ButtonDetails_Click(object sender, EventArgs e) {
            if(IsExpanded) {
                Collapse();
            }else {
                Expand();
            }
        }
        private void ButtonOk_Click(object sender, EventArgs e) {
            // Setting DialogResult before Close is what makes ShowDialog in DetailMessageBox
            // return OK.
            DialogResult = DialogResult.OK;
            Close();
        }
        private void ButtonHelp_Click(object sender, EventArgs e) {
            // Reachable only when a help path was given, since the constructor hides the button
            // otherwise; the path goes to Process.Start unchanged.
            System.Diagnostics.Process.Start(HelpFilePath);
        }
        private void DetailMessageBoxDialog_Load(object sender, EventArgs e) {
            // MessageBoxIcon.None has value 0 and matches no branch, so it falls to the else and
            // the picture box is hidden.
            if(MessageIcon == MessageBoxIcon.Asterisk) {
                m_PictureBoxIcon.Image = SystemIcons.Asterisk.ToBitmap();
            }else if(MessageIcon == MessageBoxIcon.Error) {
                m_PictureBoxIcon.Image = SystemIcons.Error.ToBitmap();
            }else if(MessageIcon == MessageBoxIcon.Exclamation) {
                m_PictureBoxIcon.Image = SystemIcons.Exclamation.ToBitmap();
            }else if(MessageIcon == MessageBoxIcon.Hand) {
                m_PictureBoxIcon.Image = SystemIcons.Hand.ToBitmap();
            }else if(MessageIcon == MessageBoxIcon.Information) {
                m_PictureBoxIcon.Image = SystemIcons.Information.ToBitmap();
            }else if(MessageIcon == MessageBoxIcon.Question) {
                m_PictureBoxIcon.Image = SystemIcons.Question.ToBitmap();
            }else if(MessageIcon == MessageBoxIcon.Stop) {
                m_PictureBoxIcon.Image = SystemIcons.Error.ToBitmap();
            }else if(MessageIcon == MessageBoxIcon.Warning) {
                m_PictureBoxIcon.Image = SystemIcons.Warning.ToBitmap();
            }else {
                m_PictureBoxIcon.Visible = false;
            }

            // Collapse runs before the form first appears, so a dialog without StartExpanded opens
            // at its collapsed size.
            if((Options & DetailMessageBoxOptions.StartExpanded) != DetailMessageBoxOptions.StartExpanded) {
                Collapse();
            }

            if((Options & DetailMessageBoxOptions.NoReport) == DetailMessageBoxOptions.NoReport) {
                m_ButtonReport.Visible = false;
            }
        }
        private void PanelMessage_Resize(object sender, EventArgs e) {
            DrawLine();
        }
        /// <summary>
        /// Redrawing on paint as well as on resize keeps the separators visible after the panel
        /// repaints itself.
        /// </summary>
        private void PanelMessage_Paint(object sender, PaintEventArgs e) {
            DrawLine();
        }
        private void DetailMessageBoxDialog_Resize(object sender, EventArgs e) {
            if(!IsExpanded) {
                // While collapsed, the message panel follows the form height minus 53, e.g. 131 -
                // 53 = 78, and its bottom-anchored buttons move with it.
                m_PanelMessage.Height = Height - 53;
            }
        }
        private void DetailMessageBoxDialog_ResizeBegin(object sender, EventArgs e) {
            // Begin and End must alternate for the delta to stay right; height changes made in
            // code by Collapse and Expand raise neither event, which is why both reset the field
            // to 0.
            m_HeightIncrease = Height - m_HeightIncrease;
        }
        private void DetailMessageBoxDialog_ResizeEnd(object sender, EventArgs e) {
            // After this line the field holds the height delta since the last Collapse or Expand,
            // e.g. 380 at the first begin and 430 at the last end gives 50.
            m_HeightIncrease = Height - m_HeightIncrease;
            // When expanded, the details panel is moved 15 pixels below the message panel's
            // current bottom; when collapsed, the hidden details panel gets height 0.
            if(IsExpanded) {
                Point pos = m_PanelDetails.Location;
                pos.Y = m_PanelMessage.Location.Y;
                pos.Y += m_PanelMessage.Height;
                pos.Y += 15;

                m_PanelDetails.Location = pos;
            }else {
                m_PanelDetails.Height = 0;
            }
        }
        #endregion
        #region Methoden
        
        private void Collapse() {
            IsExpanded = false;
            MinimumSize = MinimumSizeCollapsed;
            m_PanelDetails.Visible = false;

            int gap = MinimumSizeExpanded.Height - MinimumSizeCollapsed.Height;
            // Removes the gap plus what the user added since the last switch, e.g. 430 - (249 +
            // 50) = 131 after a 50-pixel drag from 380; MinimumSize was lowered above so the
            // smaller height is allowed.
            Height -= gap + m_HeightIncrease;
            m_HeightIncrease = 0;
        }
        private void Expand() {
            IsExpanded = true;
            m_PanelDetails.Visible = true;

            int gap = MinimumSizeExpanded.Height - MinimumSizeCollapsed.Height;
            // From the collapsed minimum this gives 131 + 249 = 380, and only afterwards is
            // MinimumSize raised to the expanded value.
            Height += gap;
            // Restores the designer height of 233, undoing the 0 that ResizeEnd sets while
            // collapsed.
            m_PanelDetails.Height = 233;

            MinimumSize = MinimumSizeExpanded;
            m_HeightIncrease = 0;

            // Same placement as in ResizeEnd: 15 pixels below the bottom of the message panel.
            Point pos = m_PanelDetails.Location;
            pos.Y = m_PanelMessage.Location.Y;
            pos.Y += m_PanelMessage.Height;
            pos.Y += 15;

            m_PanelDetails.Location = pos;
        }
        private void DrawLine() {
            // Drawing goes through CreateGraphics rather than the Paint event's Graphics, so the
            // first pass in the control colour is needed to wipe the lines left at their old
            // position.
            using(Graphics g = m_PanelMessage.CreateGraphics())
            using(Pen p = new Pen(SystemColors.Control)) {
                g.DrawLine(p, GrayLine.Begin, GrayLine.End);
                g.DrawLine(p, WhiteLine.Begin, WhiteLine.End);

                Point begin = new Point();
                Point end = new Point();

                begin.X = 0;
                end.X = m_PanelMessage.Width;

                // The separators sit 10 pixels below the label; with the designer's label at y 2
                // and height 32, the gray line lands at y 44 and the white one at y 45, both
                // across the full panel width.
                begin.Y = m_LabelMessage.Location.Y + m_LabelMessage.Height + 10;
                end.Y = begin.Y;

                GrayLine.Begin = begin;
                GrayLine.End = end;

                begin.Y += 1;
                end.Y += 1;

                WhiteLine.Begin = begin;
                WhiteLine.End = end;

                g.DrawLine(Pens.Gray, GrayLine.Begin, GrayLine.End);
                g.DrawLine(Pens.White, WhiteLine.Begin, WhiteLine.End);
            }
        }
        #endregion
        #region Windows-Designer-Zeugs
        #region Überschriebene Methoden

        protected override void OnShown(EventArgs e) {
            base.OnShown(e);
            // Centering here overrides the CenterParent start position and puts the dialog in the
            // middle of the screen once it is visible.
            CenterToScreen();
            Helper.SetForegroundWindowForced(Handle);
        }
        /// <summary>
        /// Die verwendeten Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_LabelMessage = new System.Windows.Forms.Label();
            this.m_ButtonDetails = new System.Windows.Forms.Button();
            this.m_ButtonOk = new System.Windows.Forms.Button();
            this.m_PictureBoxIcon = new System.Windows.Forms.PictureBox();
            this.m_PanelDetails = new System.Windows.Forms.Panel();
            this.m_TextBoxDetails = new System.Windows.Forms.TextBox();
            this.m_ButtonReport = new System.Windows.Forms.Button();
            this.m_PanelMessage = new System.Windows.Forms.Panel();
            this.m_ButtonHelp = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBoxIcon)).BeginInit();
            this.m_PanelDetails.SuspendLayout();
            this.m_PanelMessage.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_LabelMessage
            // 
            this.m_LabelMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_LabelMessage.Location = new System.Drawing.Point(44, 2);
            this.m_LabelMessage.Name = "m_LabelMessage";
            this.m_LabelMessage.Size = new System.Drawing.Size(548, 32);
            this.m_LabelMessage.TabIndex = 0;
            this.m_LabelMessage.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // m_ButtonDetails
            // 
            this.m_ButtonDetails.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ButtonDetails.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_ButtonDetails.Location = new System.Drawing.Point(508, 53);
            this.m_ButtonDetails.Name = "m_ButtonDetails";
            this.m_ButtonDetails.Size = new System.Drawing.Size(85, 23);
            this.m_ButtonDetails.TabIndex = 2;
            this.m_ButtonDetails.Text = "SYS_VIEWDETAILS";
            this.m_ButtonDetails.UseVisualStyleBackColor = true;
            this.m_ButtonDetails.Click += new System.EventHandler(this.ButtonDetails_Click);
            // 
            // m_ButtonOk
            // 
            this.m_ButtonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ButtonOk.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_ButtonOk.Location = new System.Drawing.Point(417, 53);
            this.m_ButtonOk.Name = "m_ButtonOk";
            this.m_ButtonOk.Size = new System.Drawing.Size(85, 23);
            this.m_ButtonOk.TabIndex = 3;
            this.m_ButtonOk.Text = "OK";
            this.m_ButtonOk.UseVisualStyleBackColor = true;
            this.m_ButtonOk.Click += new System.EventHandler(this.ButtonOk_Click);
            // 
            // m_PictureBoxIcon
            // 
            this.m_PictureBoxIcon.Location = new System.Drawing.Point(0, 0);
            this.m_PictureBoxIcon.Name = "m_PictureBoxIcon";
            this.m_PictureBoxIcon.Size = new System.Drawing.Size(34, 34);
            this.m_PictureBoxIcon.TabIndex = 4;
            this.m_PictureBoxIcon.TabStop = false;
            // 
            // m_PanelDetails
            // 
            this.m_PanelDetails.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_PanelDetails.Controls.Add(this.m_TextBoxDetails);
            this.m_PanelDetails.Controls.Add(this.m_ButtonReport);
            this.m_PanelDetails.Location = new System.Drawing.Point(12, 104);
            this.m_PanelDetails.Name = "m_PanelDetails";
            this.m_PanelDetails.Size = new System.Drawing.Size(596, 233);
            this.m_PanelDetails.TabIndex = 5;
            // 
            // m_TextBoxDetails
            // 
            this.m_TextBoxDetails.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_TextBoxDetails.Location = new System.Drawing.Point(0, 0);
            this.m_TextBoxDetails.Multiline = true;
            this.m_TextBoxDetails.Name = "m_TextBoxDetails";
            this.m_TextBoxDetails.ReadOnly = true;
            this.m_TextBoxDetails.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.m_TextBoxDetails.Size = new System.Drawing.Size(593, 199);
            this.m_TextBoxDetails.TabIndex = 1;
            this.m_TextBoxDetails.WordWrap = false;
            // 
            // m_ButtonReport
            // 
            this.m_ButtonReport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ButtonReport.Location = new System.Drawing.Point(510, 210);
            this.m_ButtonReport.Name = "m_ButtonReport";
            this.m_ButtonReport.Size = new System.Drawing.Size(85, 23);
            this.m_ButtonReport.TabIndex = 0;
            this.m_ButtonReport.Text = "SYS_REPORT";
            this.m_ButtonReport.UseVisualStyleBackColor = true;
            // 
            // m_PanelMessage
            // 
            this.m_PanelMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_PanelMessage.Controls.Add(this.m_ButtonHelp);
            this.m_PanelMessage.Controls.Add(this.m_ButtonOk);
            this.m_PanelMessage.Controls.Add(this.m_ButtonDetails);
            this.m_PanelMessage.Controls.Add(this.m_PictureBoxIcon);
            this.m_PanelMessage.Controls.Add(this.m_LabelMessage);
            this.m_PanelMessage.Location = new System.Drawing.Point(12, 12);
            this.m_PanelMessage.MinimumSize = new System.Drawing.Size(593, 77);
            this.m_PanelMessage.Name = "m_PanelMessage";
            this.m_PanelMessage.Size = new System.Drawing.Size(593, 77);
            this.m_PanelMessage.TabIndex = 6;
            this.m_PanelMessage.Paint += new System.Windows.Forms.PaintEventHandler(this.PanelMessage_Paint);
            this.m_PanelMessage.Resize += new System.EventHandler(this.PanelMessage_Resize);
            // 
            // m_ButtonHelp
            // 
            this.m_ButtonHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_ButtonHelp.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_ButtonHelp.Location = new System.Drawing.Point(0, 53);
            this.m_ButtonHelp.Name = "m_ButtonHelp";
            this.m_ButtonHelp.Size = new System.Drawing.Size(85, 23);
            this.m_ButtonHelp.TabIndex = 5;
            this.m_ButtonHelp.Text = "HILFE";
            this.m_ButtonHelp.UseVisualStyleBackColor = true;
            this.m_ButtonHelp.Click += new System.EventHandler(this.ButtonHelp_Click);
            // 
            // DetailMessageBoxDialog
            // 
            this.AcceptButton = this.m_ButtonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(620, 349);
            this.Controls.Add(this.m_PanelMessage);
            this.Controls.Add(this.m_PanelDetails);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(628, 380);
            this.Name = "DetailMessageBoxDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.TopMost = true;
            this.Load += new System.EventHandler(this.DetailMessageBoxDialog_Load);
            this.ResizeBegin += new System.EventHandler(this.DetailMessageBoxDialog_ResizeBegin);
            this.ResizeEnd += new System.EventHandler(this.DetailMessageBoxDialog_ResizeEnd);
            this.Resize += new System.EventHandler(this.DetailMessageBoxDialog_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBoxIcon)).EndInit();
            this.m_PanelDetails.ResumeLayout(false);
            this.m_PanelDetails.PerformLayout();
            this.m_PanelMessage.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion
    }
}
