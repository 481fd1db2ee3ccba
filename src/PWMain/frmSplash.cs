using System;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using System.ComponentModel;
using Valmebex.Utilities;

namespace PWMain
{
    public class frmSplash : System.Windows.Forms.Form
    {
        private Bitmap m_Logo = null;
        private System.Windows.Forms.Timer m_TimerFade = new System.Windows.Forms.Timer();
        /// <summary>
        /// Direction flag read by the timer tick and OnClosing; it starts true and only FadeOut
        /// sets it false.
        /// </summary>
        private bool m_blnFadeIn = true;

        private Brush m_textBrush = new SolidBrush(Color.FromArgb(187, 186, 193));
        private Brush m_copyBrush = new SolidBrush(Color.FromArgb(31, 37, 97));

        private Font m_textFont = new Font("Arial", 8.0F, FontStyle.Bold);

        private static ResourceManagerEx resourceManager
            = new ResourceManagerEx("PrimeWorks.Language", Assembly.GetExecutingAssembly());

        private string m_Version = "";
        private string m_Copyright = "";
        private string m_Message = "";


        public frmSplash()
        {
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);

            InitializeComponent();

            m_TimerFade.Enabled = true;
            // At 50 ms per tick, the fade-in step of 0.1 takes about ten ticks (half a second),
            // and the fade-out step of 0.05 takes about twenty ticks (one second).
            m_TimerFade.Interval = 50;
            m_TimerFade.Tick += new EventHandler(m_TimerFade_Tick);
            this.SetVersionNumber();

            m_TimerFade.Start();

            m_Logo = ResourceManagerEx.GetImage("PrimeSplash", Assembly.GetExecutingAssembly(), false);
            // The form takes the logo's size, so Draw's stretch to Width by Height maps the image
            // pixel for pixel.
            this.Size = m_Logo.Size;

            this.Paint += new PaintEventHandler(frmSplash_Paint);

        }

        protected override void Dispose( bool disposing )
        {
            if (disposing)
            {
                m_TimerFade.Dispose();
                m_textBrush.Dispose();
                m_copyBrush.Dispose();
                m_textFont.Dispose();
                m_Logo.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows フォーム デザイナで生成されたコード 
        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent() {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmSplash));
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(520, 456);
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSplash";
            this.Opacity = 0D;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TransparencyKey = System.Drawing.SystemColors.Control;
        }
        #endregion

        public void FadeOut()
        {
            m_blnFadeIn = false;
            m_TimerFade.Start();
        }

        /// <summary>
        /// Draws at once through CreateGraphics instead of waiting for a Paint message; later Paint
        /// calls redraw the same text from m_Message.
        /// </summary>
        public void Message(string message)
        {
            m_Message = message;
            using (Graphics g = this.CreateGraphics())
            {
                this.Draw(g, true);
            }
        }

        private void SetVersionNumber()
        {
            m_Version = Singleton.Instance.GetVersion(resourceManager.GetString("srVersion"));
            object[] attributes = Assembly.GetAssembly(typeof(PWMain.frmTop)).GetCustomAttributes(typeof(AssemblyCopyrightAttribute), true);
            if (attributes.Length != 0)
            {
                m_Copyright = string.Format(resourceManager.GetString("srCopyright"), (attributes[0] as AssemblyCopyrightAttribute).Copyright);
            }
            else
            {
                m_Copyright = string.Format(resourceManager.GetString("srCopyright"), DateTime.Now.Year);
            }
        }

        private void Draw(Graphics g, bool messageOnly)
        {
            int x = 232;
            int y = 430;
            int cs = (int)g.MeasureString(m_Copyright, m_textFont).Height;
            if (messageOnly)
            {
                g.Clip = new Region(new RectangleF(x, y + cs * 2, 500f, cs * 2));
            }

            g.DrawImage(m_Logo,
                new System.Drawing.Rectangle(0, 0, Width, Height),
                0,
                0,
                m_Logo.Width,
                m_Logo.Height,
                GraphicsUnit.Pixel);

            // ADS用のアイコンをセットします
            this.setADSLogo(g);

            g.DrawString(m_Copyright, m_textFont, m_textBrush, x, y);
            y = y + cs + (int)(cs / 2.0);
            g.DrawString(m_Version, m_textFont, m_copyBrush, x, y);
            y += cs;
            g.DrawString(m_Message, m_textFont, m_copyBrush, x, y);
        }

        /// <summary>
        /// ADS用のアイコンをセットします
        /// </summary>
        private void setADSLogo(Graphics graph)
        {
            // Filled in by IsADSVersion through the ref argument.
            string path = "";

            // ADS版の場合にのみ有効です
            if (ADSUtilities.IsADSVersion(ref path))
            {
                // Any failure while loading or drawing the image is swallowed, so the splash still
                // appears without it.
                try
                {
                    using (Image img = Image.FromFile(path))
                    {
                        graph.DrawImage(img, new Rectangle(this.Width - img.Width - 20, 355, img.Width, img.Height));
                    }
                }
                catch { }

            }
        }

        private void m_TimerFade_Tick(object sender, EventArgs e)
        {
            if (m_blnFadeIn)
            {
                if (this.Opacity < 1.0)
                {
                    this.Opacity += 0.1;
                }
                else
                {
                    m_TimerFade.Stop();
                }
            }
            else
            {
                if (this.Opacity > 0.0)
                {
                    this.Opacity -= 0.05;
                }
                else
                {
                    // Close then reaches OnClosing with the flag false, so the base handler runs.
                    m_TimerFade.Enabled = false;
                    this.Close();
                }
            }
        }

        private void frmSplash_Paint(object sender, PaintEventArgs e)
        {
            // The whole frame is drawn off-screen first and copied in one DrawImage call.
            using (Bitmap doubleBuffer = new Bitmap(this.ClientRectangle.Width, this.ClientRectangle.Height))
            using (Graphics doubleBufferGraphics = Graphics.FromImage(doubleBuffer))
            {
                this.Draw(doubleBufferGraphics, false);

                // ダブルバッファをフォームにコピー
                e.Graphics.DrawImage(doubleBuffer, 0, 0);
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            if (m_blnFadeIn)
            {
                return;
            }

            base.OnClosing(e);
        }
    }
}
