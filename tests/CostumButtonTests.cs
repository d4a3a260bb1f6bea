/*
 * Each CostumButton is added to a shown form, and reflection then invokes Control's protected On*
 * methods on the button and on its children named "titleLbl" and "buttonIcon", so the handlers the
 * control attached to each part run. Checks compare BackgroundImage by reference with the shared
 * bitmaps. For a button given no image, they instead compare pixel (0,0) with an image read from
 * the assembly's Resources class. AssertEachPartShows resets the background to the normal bitmap
 * before each raise, so every part starts from the same look.
 */
namespace CostumeButton.Tests
{
    using System;
    using System.Drawing;
    using System.Reflection;
    using System.Windows.Forms;
    using Xunit;

    /// <summary>
    /// Each test puts a CostumButton on a shown Form, as a program does, and raises the events that
    /// the control wired for itself, its label and its icon.
    /// </summary>
    public class CostumButtonTests
    {
        /// <summary>
        /// The three bitmaps are blank and the same size, so tests tell them apart only by
        /// reference, with Assert.Same.
        /// </summary>
        private readonly Image normal = new Bitmap(136, 28);
        private readonly Image hover = new Bitmap(136, 28);
        private readonly Image pressed = new Bitmap(136, 28);

        /// <summary>
        /// Showing the form and pumping messages with DoEvents lets the control run its load-time
        /// setup before any check. The form is returned so callers can dispose it with using, which
        /// also disposes the button on it.
        /// </summary>
        private static Form ShowOnForm(CostumButton button)
        {
            Form form = new Form();
            form.Controls.Add(button);
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// The order is the button, then its title label, then its icon, with the children looked
        /// up by their Name in the button's Controls collection.
        /// </summary>
        private static Control[] Parts(CostumButton button)
        {
            return new Control[] { button, button.Controls["titleLbl"], button.Controls["buttonIcon"] };
        }

        /// <summary>
        /// GetMethod on Control finds the protected method, for example "On" + "MouseEnter" gives
        /// OnMouseEnter. Invoking it on a part raises that event there, running every handler
        /// attached to that part.
        /// </summary>
        private static void Raise(Control part, string eventName, EventArgs e)
        {
            typeof(Control).GetMethod("On" + eventName, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(part, new object[] { e });
        }

        /// <summary>
        /// This is a single left-button press at (2, 2) with no wheel movement.
        /// </summary>
        private static void MouseDown(Control part)
        {
            Raise(part, "MouseDown", new MouseEventArgs(MouseButtons.Left, 1, 2, 2, 0));
        }

        /// <summary>
        /// The colour of the project's resource image, to tell a fallback look from any other.
        /// </summary>
        private static Color ResourceColor(string name)
        {
            // The Resources type is found by its full name, and the image is read from a
            // non-public static property. Only the top-left pixel is used, so a fallback look
            // matches when that pixel has the resource's colour.
            Type resources = typeof(CostumButton).Assembly.GetType("CostumeButton.Properties.Resources");
            PropertyInfo image = resources.GetProperty(name, BindingFlags.Static | BindingFlags.NonPublic);
            return ((Bitmap)image.GetValue(null)).GetPixel(0, 0);
        }

        /// <summary>
        /// Raises an event on each part of a button that was given an image and of one that was not,
        /// then checks that the first shows that image and the second the project's resource.
        /// </summary>
        private void AssertEachPartShows(Action<Control> raise, CostumButton button, Image given, CostumButton fallback, string resource)
        {
            // Both buttons are shown at once and disposed with their forms when the block ends.
            using (ShowOnForm(button))
            using (ShowOnForm(fallback))
            {
                foreach (Control part in Parts(button))
                {
                    // The reset keeps one part's result from carrying into the next; otherwise a
                    // part whose event did nothing would still pass on the image left by the
                    // previous part.
                    button.BackgroundImage = normal;
                    raise(part);
                    Assert.Same(given, button.BackgroundImage);
                }
                foreach (Control part in Parts(fallback))
                {
                    fallback.BackgroundImage = normal;
                    raise(part);
                    Assert.Equal(ResourceColor(resource), ((Bitmap)fallback.BackgroundImage).GetPixel(0, 0));
                }
            }
        }

        /// <summary>
        /// The second button has no ButtonImage, so after load its BackgroundImage is still null.
        /// </summary>
        [Fact]
        public void Load_ShowsTitleInFontAndForeColor_AndButtonImage()
        {
            Font font = new Font("Arial", 12F);
            CostumButton button = new CostumButton { Title = "Save", Font = font, ForeColor = Color.Red, ButtonImage = normal };
            CostumButton plain = new CostumButton { Title = "Plain" };
            using (ShowOnForm(button))
            using (ShowOnForm(plain))
            {
                Control label = button.Controls["titleLbl"];
                Assert.Equal("Save", label.Text);
                Assert.Equal(font, label.Font);
                Assert.Equal(Color.Red, label.ForeColor);
                Assert.Same(normal, button.BackgroundImage);
                Assert.Null(plain.BackgroundImage);
            }
        }

        /// <summary>
        /// With an icon, the icon sits at (5, 5) and the title at (22, 6), even though
        /// TitleLocation is (40, 9). Without an icon, the icon is hidden and the title moves to
        /// TitleLocation.
        /// </summary>
        [Fact]
        public void IconLayout_PlacesIconAndTitle_OrHidesIconAndUsesTitleLocation()
        {
            CostumButton withIcon = new CostumButton { Title = "Icon", Icon = new Bitmap(16, 16), TitleLocation = new Point(40, 9) };
            CostumButton withoutIcon = new CostumButton { Title = "Text", TitleLocation = new Point(40, 9) };
            using (ShowOnForm(withIcon))
            using (ShowOnForm(withoutIcon))
            {
                Assert.True(withIcon.Controls["buttonIcon"].Visible);
                Assert.Equal(new Point(5, 5), withIcon.Controls["buttonIcon"].Location);
                Assert.Equal(new Point(22, 6), withIcon.Controls["titleLbl"].Location);
                Assert.False(withoutIcon.Controls["buttonIcon"].Visible);
                Assert.Equal(new Point(40, 9), withoutIcon.Controls["titleLbl"].Location);
            }
        }

        [Fact]
        public void Hover_OnEachPart_ShowsHoverImage_OrTheResource()
        {
            // The lambda adapts Raise to the Action<Control> that AssertEachPartShows calls once
            // per part.
            AssertEachPartShows(part => Raise(part, "MouseEnter", EventArgs.Empty),
                new CostumButton { ButtonImage = normal, ButtonHoverImage = hover }, hover,
                new CostumButton { ButtonImage = normal }, "category_button_over");
        }

        [Fact]
        public void Leave_OnEachPart_ShowsButtonImageAgain()
        {
            CostumButton button = new CostumButton { ButtonImage = normal, ButtonHoverImage = hover };
            CostumButton fallback = new CostumButton { ButtonImage = normal };
            using (ShowOnForm(button))
            using (ShowOnForm(fallback))
            {
                // Leaving must bring back ButtonImage whether the hover look came from
                // ButtonHoverImage or from the resource.
                foreach (CostumButton shown in new[] { button, fallback })
                {
                    foreach (Control part in Parts(shown))
                    {
                        Raise(part, "MouseEnter", EventArgs.Empty);
                        Raise(part, "MouseLeave", EventArgs.Empty);
                        Assert.Same(normal, shown.BackgroundImage);
                    }
                }
            }
        }

        [Fact]
        public void Press_OnEachPart_ShowsPressedImage_OrTheResource()
        {
            AssertEachPartShows(MouseDown,
                new CostumButton { ButtonImage = normal, ButtonPressedImage = pressed }, pressed,
                new CostumButton { ButtonImage = normal }, "category_button_down");
        }

        [Fact]
        public void Click_OnEachPart_CallsHandlerOnceWithTheControl_ThenShowsButtonImage()
        {
            CostumButton button = new CostumButton { ButtonImage = normal, ButtonHoverImage = hover, ButtonPressedImage = pressed };
            using (ShowOnForm(button))
            {
                foreach (Control part in Parts(button))
                {
                    // The counter and sender are fresh for each part, and the handler is removed
                    // after each part, so each check sees exactly one click from that part.
                    int calls = 0;
                    object sender = null;
                    EventHandler handler = (s, e) =>
                    {
                        calls++;
                        sender = s;
                    };
                    button.OnClicks += handler;
                    // The press comes first so the pressed image is showing; the last assert then
                    // shows the click returns to ButtonImage from that state.
                    MouseDown(part);
                    Raise(part, "Click", EventArgs.Empty);
                    button.OnClicks -= handler;
                    Assert.Equal(1, calls);
                    Assert.Same(button, sender);
                    Assert.Same(normal, button.BackgroundImage);
                }
            }
        }

        /// <summary>
        /// With ButtonLoop set, a click leaves the hover look in place instead of returning to
        /// ButtonImage.
        /// </summary>
        [Fact]
        public void Click_WithButtonLoop_KeepsHoverImage_OrTheResource()
        {
            AssertEachPartShows(part => Raise(part, "Click", EventArgs.Empty),
                new CostumButton { ButtonImage = normal, ButtonHoverImage = hover, ButtonLoop = true }, hover,
                new CostumButton { ButtonImage = normal, ButtonLoop = true }, "category_button_over");
        }

        [Fact]
        public void Click_CatchesAThrowingHandler_AndSkipsARemovedOne()
        {
            CostumButton button = new CostumButton { ButtonImage = normal, ButtonHoverImage = hover };
            int removedCalls = 0;
            EventHandler removed = (s, e) => removedCalls++;
            button.OnClicks += removed;
            button.OnClicks -= removed;
            // The only handler still attached throws. Each raise must return without the exception
            // reaching the test, and the click must still go on to restore ButtonImage.
            button.OnClicks += (s, e) => { throw new InvalidOperationException("handler failed"); };
            using (ShowOnForm(button))
            {
                foreach (Control part in Parts(button))
                {
                    // Starting from the hover image makes the restore to the normal image visible
                    // after the throwing handler runs.
                    button.BackgroundImage = hover;
                    Raise(part, "Click", EventArgs.Empty);
                    Assert.Same(normal, button.BackgroundImage);
                }
            }
            // The count covers the clicks on all three parts, so zero means the removed handler
            // never ran.
            Assert.Equal(0, removedCalls);
        }
    }
}
