/*
 * A Windows Forms user control that works as an image-skinned button, with a title label and an
 * optional icon drawn over a background image that is swapped as the pointer enters, presses,
 * leaves and clicks. The property setters only store values in fields, and CostumButton_Load
 * copies them onto the child controls once. After Load, changes to Title, Icon or TitleLocation
 * are kept but not shown. A click on the control, the label or the icon raises the same OnClicks
 * event, then sets the background according to ButtonLoop. When no hover or pressed image is set,
 * project resource images are used instead.
 */
namespace CostumeButton
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    public class CostumButton : UserControl
    {
        /// <summary>
        /// Backing delegate for OnClicks; each of the three click handlers invokes it with this
        /// control as sender.
        /// </summary>
        private EventHandler onClicks;
        private IContainer components;
        private Label titleLbl;
        private PictureBox buttonIcon;
        private string _Title;
        private Image _Icon;
        private Image _ButtonImage;
        private Image _ButtonHoverImage;
        private Image _ButtonPressedImage;
        /// <summary>
        /// When true, a click leaves the button in its hover look rather than returning it to
        /// ButtonImage.
        /// </summary>
        private bool _ButtonLoop;

        public event EventHandler OnClicks
        {
            // Synchronized takes a lock on the instance, so concurrent subscribe and unsubscribe
            // calls on onClicks are serialized.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                onClicks += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                onClicks -= value;
            }
        }
        public string Category;
        /// <summary>
        /// Used only when no Icon is set; with an icon, Load places the label at (22,6) instead.
        /// </summary>
        private Point _TitleLocation = new Point(11, 6);

        public CostumButton()
        {
            InitializeComponent();
        }

        public string Title
        {
            get
            {
                return _Title;
            }
            set
            {
                _Title = value;
            }
        }

        public Point TitleLocation
        {
            get
            {
                return _TitleLocation;
            }
            set
            {
                _TitleLocation = value;
            }
        }

        public Image Icon
        {
            get
            {
                return _Icon;
            }
            set
            {
                _Icon = value;
            }
        }

        public Image ButtonImage
        {
            get
            {
                return _ButtonImage;
            }
            set
            {
                _ButtonImage = value;
            }
        }

        public Image ButtonHoverImage
        {
            get
            {
                return _ButtonHoverImage;
            }
            set
            {
                _ButtonHoverImage = value;
            }
        }

        public Image ButtonPressedImage
        {
            get
            {
                return _ButtonPressedImage;
            }
            set
            {
                _ButtonPressedImage = value;
            }
        }

        public bool ButtonLoop
        {
            get
            {
                return _ButtonLoop;
            }
            set
            {
                _ButtonLoop = value;
            }
        }

        /// <summary>
        /// Copies Title, Font and ForeColor onto the label, replacing the designer's bold Tahoma
        /// 9.75 and white. Example: with Icon set, the icon goes to (5,5), the label to (22,6), and
        /// the icon is shown. With Icon null, the label goes to TitleLocation, by default (11,6),
        /// and the icon is hidden.
        /// </summary>
        private void CostumButton_Load(object sender, EventArgs e)
        {
            DoubleBuffered = true;
            titleLbl.Text = Title;
            titleLbl.Font = Font;
            titleLbl.ForeColor = ForeColor;
            if (Icon != null)
            {
                buttonIcon.Image = Icon;
                buttonIcon.Location = new Point(5, 5);
                titleLbl.Location = new Point(22, 6);
                buttonIcon.Visible = true;
            }
            else
            {
                titleLbl.Location = TitleLocation;
                buttonIcon.Visible = false;
            }
            // With ButtonImage null the background is left as it was before Load.
            if (null != _ButtonImage)
            {
                BackgroundImage = _ButtonImage;
            }
        }

        /// <summary>
        /// The empty catch swallows any exception thrown by a subscriber, so the background update
        /// below still runs.
        /// </summary>
        private void titleLbl_Click(object sender, EventArgs e)
        {
            try
            {
                onClicks?.Invoke(this, e); //OnClicks event
            }
            catch
            { }
            // With ButtonLoop false, the background becomes ButtonImage, which clears it to none
            // if that image is null.
            if (_ButtonLoop == true)
            {
                if (_ButtonHoverImage != null)
                {
                    BackgroundImage = _ButtonHoverImage;
                }
                else
                {
                    BackgroundImage = CostumeButton.Properties.Resources.category_button_over;
                }
            }
            else
            {
                BackgroundImage = _ButtonImage;
            }
        }

        /// <summary>
        /// The label covers part of the control, and moving onto a child control counts as leaving
        /// the parent, so the label reapplies the hover image itself.
        /// </summary>
        private void titleLbl_MouseEnter(object sender, EventArgs e)
        {
            if (_ButtonHoverImage != null)
            {
                BackgroundImage = _ButtonHoverImage;
            }
            else
            {
                BackgroundImage = CostumeButton.Properties.Resources.category_button_over;
            }
        }

        /// <summary>
        /// Both branches assign ButtonImage, so a null ButtonImage leaves the background empty.
        /// </summary>
        private void titleLbl_MouseLeave(object sender, EventArgs e)
        {
            if (_ButtonImage != null)
            {
                BackgroundImage = _ButtonImage;
            }
            else
            {
                BackgroundImage = _ButtonImage;
            }
        }

        /// <summary>
        /// Falls back to the resource pressed image when ButtonPressedImage is null.
        /// </summary>
        private void titleLbl_MouseDown(object sender, MouseEventArgs e)
        {
            if (_ButtonPressedImage != null)
            {
                BackgroundImage = _ButtonPressedImage;
            }
            else
            {
                BackgroundImage = CostumeButton.Properties.Resources.category_button_down;
            }
        }

        /// <summary>
        /// Handles clicks on the control's own surface outside the label and icon, in the same
        /// order as titleLbl_Click: raise the event first, then set the background.
        /// </summary>
        private void CostumButton_Click(object sender, EventArgs e)
        {
            try
            {
                onClicks?.Invoke(this, e); //OnClicks event
            }
            catch
            { }
            if (_ButtonLoop == true)
            {
                if (_ButtonHoverImage != null)
                {
                    BackgroundImage = _ButtonHoverImage;
                }
                else
                {
                    BackgroundImage = CostumeButton.Properties.Resources.category_button_over;
                }
            }
            else
            {
                BackgroundImage = _ButtonImage;
            }
        }

        /// <summary>
        /// Hover image for the control's surface, with the resource hover image as fallback.
        /// </summary>
        private void CostumButton_MouseEnter(object sender, EventArgs e)
        {
            if (_ButtonHoverImage != null)
            {
                BackgroundImage = _ButtonHoverImage;
            }
            else
            {
                BackgroundImage = CostumeButton.Properties.Resources.category_button_over;
            }
        }

        /// <summary>
        /// Restores ButtonImage when the pointer leaves the control; null clears the background.
        /// </summary>
        private void CostumButton_MouseLeave(object sender, EventArgs e)
        {
            if (_ButtonImage != null)
            {
                BackgroundImage = _ButtonImage;
            }
            else
            {
                BackgroundImage = _ButtonImage;
            }
        }

        /// <summary>
        /// Pressed image for the control's surface, with the resource image as fallback.
        /// </summary>
        private void CostumButton_MouseDown(object sender, MouseEventArgs e)
        {
            if (_ButtonPressedImage != null)
            {
                BackgroundImage = _ButtonPressedImage;
            }
            else
            {
                BackgroundImage = CostumeButton.Properties.Resources.category_button_down;
            }
        }

        /// <summary>
        /// Same click sequence as the label and the control, so every visible part of the button
        /// raises OnClicks.
        /// </summary>
        private void buttonIcon_Click(object sender, EventArgs e)
        {
            try
            {
                onClicks?.Invoke(this, e); //OnClicks event
            }
            catch
            { }
            if (_ButtonLoop == true)
            {
                if (_ButtonHoverImage != null)
                {
                    BackgroundImage = _ButtonHoverImage;
                }
                else
                {
                    BackgroundImage = CostumeButton.Properties.Resources.category_button_over;
                }
            }
            else
            {
                BackgroundImage = _ButtonImage;
            }
        }

        /// <summary>
        /// Hover handling for the icon, matching the label and the control.
        /// </summary>
        private void buttonIcon_MouseEnter(object sender, EventArgs e)
        {
            if (_ButtonHoverImage != null)
            {
                BackgroundImage = _ButtonHoverImage;
            }
            else
            {
                BackgroundImage = CostumeButton.Properties.Resources.category_button_over;
            }
        }

        /// <summary>
        /// Leaving the icon restores ButtonImage, or no background if it is null.
        /// </summary>
        private void buttonIcon_MouseLeave(object sender, EventArgs e)
        {
            if (_ButtonImage != null)
            {
                BackgroundImage = _ButtonImage;
            }
            else
            {
                BackgroundImage = _ButtonImage;
            }
        }

        /// <summary>
        /// Pressed handling for the icon, matching the label and the control.
        /// </summary>
        private void buttonIcon_MouseDown(object sender, MouseEventArgs e)
        {
            if (_ButtonPressedImage != null)
            {
                BackgroundImage = _ButtonPressedImage;
            }
            else
            {
                BackgroundImage = CostumeButton.Properties.Resources.category_button_down;
            }
        }

        /// <summary>
        /// Disposes the designer container only on explicit disposal, then lets the base class
        /// dispose the child controls.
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
        /// Builds the label and the picture box and wires each of them, and the control itself, to
        /// the same four mouse handlers so the state tracks the pointer over any part. The picture
        /// box is created disabled, and the control is sized to 136 by 28. Load is wired here, so
        /// the property values are applied when the control is first loaded.
        /// </summary>
        private void InitializeComponent()
        {
            titleLbl = new Label();
            buttonIcon = new PictureBox();
            ((ISupportInitialize)(buttonIcon)).BeginInit();
            SuspendLayout();
            titleLbl.Anchor = AnchorStyles.Left;
            titleLbl.AutoSize = true;
            titleLbl.Font = new Font("Tahoma", 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            titleLbl.ForeColor = Color.White;
            titleLbl.Location = new Point(29, 5);
            titleLbl.Name = "titleLbl";
            titleLbl.Size = new Size(68, 16);
            titleLbl.TabIndex = 0;
            titleLbl.Text = "Category";
            titleLbl.TextAlign = ContentAlignment.TopCenter;
            titleLbl.MouseLeave += new EventHandler(titleLbl_MouseLeave);
            titleLbl.Click += new EventHandler(titleLbl_Click);
            titleLbl.MouseDown += new MouseEventHandler(titleLbl_MouseDown);
            titleLbl.MouseEnter += new EventHandler(titleLbl_MouseEnter);
            buttonIcon.Anchor = AnchorStyles.Left;
            buttonIcon.Enabled = false;
            buttonIcon.Location = new Point(3, 5);
            buttonIcon.Name = "buttonIcon";
            buttonIcon.Size = new Size(19, 17);
            buttonIcon.TabIndex = 1;
            buttonIcon.TabStop = false;
            buttonIcon.MouseLeave += new EventHandler(buttonIcon_MouseLeave);
            buttonIcon.Click += new EventHandler(buttonIcon_Click);
            buttonIcon.MouseDown += new MouseEventHandler(buttonIcon_MouseDown);
            buttonIcon.MouseEnter += new EventHandler(buttonIcon_MouseEnter);
            AutoScaleDimensions = new SizeF(7F, 14F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.Transparent;
            BackgroundImageLayout = ImageLayout.None;
            Controls.Add(buttonIcon);
            Controls.Add(titleLbl);
            Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            Margin = new Padding(7, 3, 3, 3);
            Name = "CostumButton";
            Size = new Size(136, 28);
            Load += new EventHandler(CostumButton_Load);
            MouseLeave += new EventHandler(CostumButton_MouseLeave);
            Click += new EventHandler(CostumButton_Click);
            MouseDown += new MouseEventHandler(CostumButton_MouseDown);
            MouseEnter += new EventHandler(CostumButton_MouseEnter);
            ((ISupportInitialize)(buttonIcon)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
