/*
 * A modal message dialog assembled in code. The parameterless constructor applies the chosen UI
 * culture to the resource class and builds the fixed background, icon, tile and message label. The
 * fullest constructor then adds one to three buttons at fixed positions and picks the icon image
 * by type and language, and every other constructor chains into these two. Each button records a
 * DialogResult in Result and closes the form, and callers read Result after ShowDialog returns.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using OBSAREL.Utils.Properties;
using System.Resources;
using System.Drawing.Text;
using System.Globalization;

namespace OBSAREL.Utils
{
    public class OBSARELMessageBox : System.Windows.Forms.Form
    {
        /// <summary>
        /// Button size and gap in pixels, used by the layout arithmetic in the constructor.
        /// </summary>
        public const int buttonWidth = 75;

        public const int buttonHeight = 20;

        public const int buttonDistance = 10;

        /// <summary>
        /// Set only by the errorDetail constructor and shown by clicking the icon.
        /// </summary>
        private string errorDetail;

        /// <summary>
        /// Stays DialogResult.None until a button handler sets it.
        /// </summary>
        private DialogResult _result;

        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.PictureBox icon;

        private System.Windows.Forms.PictureBox iconTile;

        private System.Windows.Forms.Label messageLabel;

        public DialogResult Result
        {
            get 
            {
                return _result;
            }
        }

        public OBSARELMessageBox()
        {
            // Resources.Culture is static, so this choice applies to every later resource lookup,
            // not only to this form. Every other constructor ends here too.
            if (ClientHelper.LANG != "zh-CN")
                Resources.Culture = CultureInfo.GetCultureInfo(ClientHelper.LANG);
            InitializeComponent();
        }

        /// <summary>
        /// The one-, two- and three-argument constructors all end in the five-argument one, with
        /// OK, Prompt and a fixed caption as defaults.
        /// </summary>
        public OBSARELMessageBox(string messages):this(messages,OBSARELMessageButton.OK,OBSARELMessageIcon.Prompt)
        {
            

        }

        public OBSARELMessageBox(string messages,string buttonType)
            : this(messages, buttonType, OBSARELMessageIcon.Prompt)
        {

        } 
       
        /// <summary>
        /// The default caption is this literal, not Resources.PROMPT as used by
        /// ClientHelper.ShowMessageBox, so it does not follow the chosen language.
        /// </summary>
        public OBSARELMessageBox(string messages,string buttonType,string iconType):this(messages,buttonType,iconType,"提示",(string[])null)
        {

        }

        /// <summary>
        /// Runs the string[] constructor first with no custom button texts, then stores
        /// errorDetail.
        /// </summary>
        public OBSARELMessageBox(string messages, string buttonType, string iconType, string caption, string errorDetail)
            : this(messages, buttonType, iconType, caption, (string[])null)
        {
            this.errorDetail = errorDetail;
        }

        public OBSARELMessageBox(string messages, string buttonType, string iconType, string caption,string[] buttonTexts = null)
            : this()
        {
           
            // Runs after this() has built the controls, so messageLabel exists. Each branch below
            // sets the caption, creates buttons and takes custom texts by index from buttonTexts,
            // falling back to resource text when the array is null or too short. Button types are
            // compared by string value.
            messageLabel.Text = messages;

            if (buttonType == OBSARELMessageButton.OK)
            {
                this.Text = caption;
                Button okBtn = new Button();
                if (buttonTexts != null && buttonTexts.Length >= 1)
                    okBtn.Text = buttonTexts[0];
                else
                    okBtn.Text = Resources.OK;
                // Width / 2 - 37 centres the 75-pixel button, since 37 is about half of
                // buttonWidth. Every button sits at y = 120.
                okBtn.Location = new Point((this.Width / 2) - 37, 120);
                okBtn.Click += new EventHandler(okButton_Click);
                okBtn.Width = buttonWidth;
                okBtn.Height = buttonHeight;
                this.Controls.Add(okBtn);
            }
            else if(buttonType == OBSARELMessageButton.OKCancel)
            {
                this.Text = caption;
                Button okBtn = new Button();
                if (buttonTexts != null && buttonTexts.Length >= 1)
                    okBtn.Text = buttonTexts[0];
                else
                    okBtn.Text = Resources.OK;    
                // OK ends 5 pixels left of centre and Cancel starts 5 pixels right of it. If Width
                // were 528, OK would span 184 to 259 and Cancel 269 to 344.
                okBtn.Location = new Point((this.Width / 2) - buttonWidth-5, 120);
                okBtn.Click += new EventHandler(okButton_Click);
                okBtn.Width = buttonWidth;
                okBtn.Height = buttonHeight;

                Button cancelBtn = new Button();
                if (buttonTexts != null && buttonTexts.Length >= 2)
                    cancelBtn.Text = buttonTexts[1];
                else
                    cancelBtn.Text = Resources.CANCEL;
                cancelBtn.Location = new Point((this.Width / 2) + 5, 120);
                cancelBtn.Click += new EventHandler(cancelButton_Click);
                cancelBtn.Width = buttonWidth;
                cancelBtn.Height = buttonHeight;

                this.Controls.Add(okBtn);
                this.Controls.Add(cancelBtn);
            }
            else if (buttonType == OBSARELMessageButton.YesNo)
            {
                this.Text = caption;
                Button yesBtn = new Button();
                if (buttonTexts != null && buttonTexts.Length >= 1)
                    yesBtn.Text = buttonTexts[0];
                else
                    yesBtn.Text = Resources.YES;
                // Same placement as OKCancel, with Yes on the left and No on the right.
                yesBtn.Location = new Point(this.Width / 2 - buttonWidth - 5, 120);
                yesBtn.Click += new EventHandler(yesButton_Click);
                yesBtn.Width = buttonWidth;
                yesBtn.Height = buttonHeight;

                Button noBtn = new Button();
                if (buttonTexts != null && buttonTexts.Length >= 2)
                    noBtn.Text = buttonTexts[1];
                else
                    noBtn.Text = Resources.NO;
                noBtn.Location = new Point(this.Width / 2 + 5, 120);
                noBtn.Click += new EventHandler(noButton_Click);
                noBtn.Width = buttonWidth;
                noBtn.Height = buttonHeight;

                this.Controls.Add(yesBtn);
                this.Controls.Add(noBtn);
            }
            else
            {
                // YesNoCancel and any unrecognised button type end up here. No is centred, with
                // Yes and Cancel buttonDistance away on each side. Yes, No and Cancel take custom
                // text from indexes 0, 1 and 2.
                this.Text = caption;
                Button noBtn = new Button();
                if (buttonTexts != null && buttonTexts.Length >= 2)
                    noBtn.Text = buttonTexts[1];
                else
                    noBtn.Text = Resources.NO;
                noBtn.Location = new Point((this.Width / 2) - 37, 120);
                noBtn.Click += new EventHandler(noButton_Click);
                noBtn.Width = buttonWidth;
                noBtn.Height = buttonHeight;

                Button yesBtn = new Button();
                if (buttonTexts != null && buttonTexts.Length >= 1)
                    yesBtn.Text = buttonTexts[0];
                else
                    yesBtn.Text = Resources.YES;
                // With No at x = 227, Yes starts at 227 - 10 - 75 = 142 and Cancel at 227 + 75 +
                // 10 = 312.
                yesBtn.Location = new Point(noBtn.Location.X - buttonDistance - buttonWidth, 120);
                yesBtn.Click += new EventHandler(yesButton_Click);
                yesBtn.Width = buttonWidth;
                yesBtn.Height = buttonHeight;

                Button cancelBtn = new Button();
                if (buttonTexts != null && buttonTexts.Length >= 3)
                    cancelBtn.Text = buttonTexts[2];
                else
                    cancelBtn.Text = Resources.CANCEL;
                cancelBtn.Location = new Point(noBtn.Location.X + buttonWidth + buttonDistance, 120);
                cancelBtn.Click += new EventHandler(cancelButton_Click);
                cancelBtn.Width = buttonWidth;
                cancelBtn.Height = buttonHeight;

                this.Controls.Add(yesBtn);
                this.Controls.Add(noBtn);
                this.Controls.Add(cancelBtn);
            }
            // Prompt, Error and Warning use the _en image variant whenever LANG is not zh-CN. Any
            // other icon type uses prompt_icon regardless of LANG.
            if (iconType == OBSARELMessageIcon.Prompt)
            {
                if (ClientHelper.LANG!="zh-CN")
                    icon.Image = Resources.prompt_icon_en;
                else
                    icon.Image = Resources.prompt_icon;
            }
            else if (iconType == OBSARELMessageIcon.Error)
            {
                if (ClientHelper.LANG != "zh-CN")
                    icon.Image = Resources.error_icon_en;
                else
                    icon.Image = Resources.error_icon;
            }
            else if (iconType == OBSARELMessageIcon.Warning)
            {
                if (ClientHelper.LANG != "zh-CN")
                    icon.Image = Resources.warning_icon_en;
                else
                    icon.Image = Resources.warning_icon;
            }
            else
            {
                icon.Image = Resources.prompt_icon;
            }



        }

        /// <summary>
        /// Each handler stores its answer before closing, so Result is already set when ShowDialog
        /// returns.
        /// </summary>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            this._result = DialogResult.Cancel;
            this.Close();
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            this._result = DialogResult.OK;
            this.Close();
        }

        private void noButton_Click(object sender, EventArgs e)
        {
            this._result = DialogResult.No;
            this.Close();
        }

        private void yesButton_Click(object sender, EventArgs e)
        {
            this._result = DialogResult.Yes;
            this.Close();
        }

        /// <summary>
        /// errorDetail is null unless the errorDetail constructor was used.
        /// </summary>
        private void icon_Click(object sender, EventArgs e)
        {
            MessageBox.Show(errorDetail);
        }

        /// <summary>
        /// components stays null in this class, so only the base Form disposal does work.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a 512 by 151 client area, centred on screen, with no control box, taskbar entry
        /// or window icon. The error image and the text "test" set here are overwritten when the
        /// fullest constructor runs.
        /// </summary>
        private void InitializeComponent()
        {
            this.icon = new System.Windows.Forms.PictureBox();
            this.iconTile = new System.Windows.Forms.PictureBox();
            this.messageLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.icon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.iconTile)).BeginInit();
            this.SuspendLayout();
            // 
            // icon
            // 
            this.icon.BackColor = System.Drawing.Color.Transparent;
            this.icon.Image = Resources.error_icon;
            this.icon.Location = new System.Drawing.Point(45, 18);
            this.icon.Name = "icon";
            this.icon.Size = new System.Drawing.Size(129, 54);
            this.icon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.icon.TabIndex = 0;
            this.icon.TabStop = false;
            this.icon.Click += new System.EventHandler(this.icon_Click);
            // 
            // iconTile
            // 
            this.iconTile.BackColor = System.Drawing.Color.Transparent;
            this.iconTile.BackgroundImage = Resources.prompt_icon_tile;
            this.iconTile.Location = new System.Drawing.Point(175, 18);
            this.iconTile.Name = "iconTile";
            this.iconTile.Size = new System.Drawing.Size(294, 49);
            this.iconTile.TabIndex = 1;
            this.iconTile.TabStop = false;
            // 
            // messageLabel
            // 
            this.messageLabel.AutoSize = true;
            this.messageLabel.BackColor = System.Drawing.Color.Transparent;
            this.messageLabel.Location = new System.Drawing.Point(90, 82);
            this.messageLabel.Name = "messageLabel";
            this.messageLabel.Size = new System.Drawing.Size(29, 12);
            this.messageLabel.TabIndex = 2;
            this.messageLabel.Text = "test";
            // 
            // OBSARELMessageBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.BackgroundImage = Resources.prompt_BG;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(512, 151);
            this.ControlBox = false;
            this.Controls.Add(this.messageLabel);
            this.Controls.Add(this.iconTile);
            this.Controls.Add(this.icon);
            this.DoubleBuffered = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OBSARELMessageBox";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "OBSARELMessageBox";
            ((System.ComponentModel.ISupportInitialize)(this.icon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.iconTile)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }

    /// <summary>
    /// Button kinds matched by the constructor. These are mutable static fields, not constants, so
    /// reassigning one changes what the constructor matches.
    /// </summary>
    public class OBSARELMessageButton
    {
        public static string OK = "ok";
        public static string OKCancel = "okcancel";
        public static string YesNo = "yesno";
        public static string YesNoCancel = "yesnocancel";
    }

    /// <summary>
    /// Icon kinds matched by the constructor; an unknown string falls back to the prompt image.
    /// </summary>
    public class OBSARELMessageIcon
    {
        public static string Error = "error";
        public static string Warning = "warning";
        public static string Prompt = "prompt";
    }
}
