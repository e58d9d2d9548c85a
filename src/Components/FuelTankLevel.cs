namespace privirex.Components
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Уровень топлива: рисует картинку датчика и заливает её часть Value/Maximum снизу.
    /// </summary>
    public class FuelTankLevel : Control
    {
        private Image dutImg;
        private int value = 0;
        private int maximum = 100;

        public FuelTankLevel()
        {
            DoubleBuffered = true;
        }

        public Image DUTImg
        {
            get { return dutImg; }
            set { dutImg = value; Invalidate(); }
        }

        public int Value
        {
            get { return value; }
            set { this.value = value; Invalidate(); }
        }

        public int Maximum
        {
            get { return maximum; }
            set { maximum = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle r = ClientRectangle;
            if (maximum > 0)
            {
                int h = (int)((long)r.Height * Math.Min(Math.Max(value, 0), maximum) / maximum);
                using (Brush b = new SolidBrush(Color.FromArgb(160, Color.Orange)))
                    e.Graphics.FillRectangle(b, r.X, r.Bottom - h, r.Width, h);
            }
            if (dutImg != null)
                e.Graphics.DrawImage(dutImg, r);
            e.Graphics.DrawRectangle(Pens.Gray, r.X, r.Y, r.Width - 1, r.Height - 1);
        }
    }
}
