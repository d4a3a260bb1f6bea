namespace CostumeButton.Example
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// A host form with three buttons: one with an icon and all its own looks, one with no images
    /// (the resource fallbacks) and ButtonLoop set, and one with a ButtonImage and its own TitleLocation.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            Form form = new Form { Text = "CostumeButton example", ClientSize = new Size(160, 130) };
            form.Controls.Add(new CostumButton
            {
                Title = "With icon",
                Icon = Plain(Color.Gold, 12, 12),
                ButtonImage = Plain(Color.SeaGreen, 136, 28),
                ButtonHoverImage = Plain(Color.MediumSeaGreen, 136, 28),
                ButtonPressedImage = Plain(Color.DarkGreen, 136, 28),
                Location = new Point(12, 12)
            });
            form.Controls.Add(new CostumButton { Title = "Fallback", ButtonLoop = true, Location = new Point(12, 50) });
            form.Controls.Add(new CostumButton
            {
                Title = "Placed title",
                TitleLocation = new Point(30, 6),
                ButtonImage = Plain(Color.SlateGray, 136, 28),
                Location = new Point(12, 88)
            });
            foreach (CostumButton button in form.Controls)
            {
                button.OnClicks += (sender, e) => Console.WriteLine("clicked: " + ((CostumButton)sender).Title);
            }
            Application.Run(form);
        }

        private static Bitmap Plain(Color color, int width, int height)
        {
            Bitmap image = new Bitmap(width, height);
            using (Graphics graphics = Graphics.FromImage(image))
            {
                graphics.Clear(color);
            }
            return image;
        }
    }
}
