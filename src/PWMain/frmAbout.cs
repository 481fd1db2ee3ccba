using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.Resources;
using Valmebex.Utilities;


namespace PWMain
{
	/// <summary>
	/// frmAbout에 대한 요약 설명입니다.
	/// </summary>
	public class frmAbout : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblVersion;
		private System.Windows.Forms.Label lblCopyright;
		private System.Windows.Forms.Label lblPhone;
		private System.Windows.Forms.Label lblFax;
		private System.Windows.Forms.LinkLabel linkWebPage;
		private System.Windows.Forms.LinkLabel linkEmail;
        private System.ComponentModel.Container components;

		private static ResourceManagerEx resourceManager = new ResourceManagerEx("PrimeWorks.Language", Assembly.GetExecutingAssembly());

		private string m_Email = "";

		public frmAbout()
		{
			//
			// Windows Form Designer 지원에 필요합니다.
			//
			InitializeComponent();

            string l_strFullName = Assembly.GetExecutingAssembly().FullName;
			int l_intIndex = l_strFullName.ToUpper().IndexOf("VERSION=");
			if (-1 < l_intIndex)
			{
				int l_intLastIndex = l_strFullName.ToUpper().IndexOf(',', l_intIndex);

				lblVersion.Text = String.Format(
					"{0}:{1}",
					resourceManager.GetString("srVersion"),
					l_strFullName.Substring(l_intIndex + "VERSION=".Length, l_intLastIndex - l_intIndex - "VERSION=".Length));
			}

			object[] l_objAttributes = 
					Assembly.GetAssembly(typeof(PWMain.frmTop)).GetCustomAttributes
					(typeof(AssemblyCopyrightAttribute), true);
			
			if (0 < l_objAttributes.Length)
			{
				lblCopyright.Text = String.Format(
					resourceManager.GetString("srCopyright"),
					(l_objAttributes[0] as AssemblyCopyrightAttribute).Copyright);
			}
			else
			{
				lblCopyright.Text = String.Format(resourceManager.GetString("srCopyright"), DateTime.Now.Year);
			}

			setContacts();
		}

		/// <summary>"
		/// 사용 중인 모든 리소스를 정리합니다.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// 디자이너 지원에 필요한 메소드입니다.
		/// 이 메소드의 내용을 코드 편집기로 수정하지 마십시오.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager l_resource = new System.ComponentModel.ComponentResourceManager(typeof(frmAbout));

			this.lblCopyright = new System.Windows.Forms.Label();
			this.lblVersion = new System.Windows.Forms.Label();
			this.lblPhone = new System.Windows.Forms.Label();
			this.lblFax = new System.Windows.Forms.Label();
			this.linkWebPage = new System.Windows.Forms.LinkLabel();
			this.linkEmail = new System.Windows.Forms.LinkLabel();
			this.SuspendLayout();

			this.lblCopyright.BackColor = System.Drawing.Color.FromArgb(43, 46, 110);
			l_resource.ApplyResources(this.lblCopyright, "lblCopyright");
			this.lblCopyright.ForeColor = System.Drawing.Color.White;
			this.lblCopyright.Name = "lblCopyright";

			this.lblVersion.BackColor = System.Drawing.Color.FromArgb(43, 46, 110);
			l_resource.ApplyResources(this.lblVersion, "lblVersion");
			this.lblVersion.ForeColor = System.Drawing.Color.White;
			this.lblVersion.Name = "lblVersion";

			this.lblPhone.BackColor = System.Drawing.Color.Transparent;
			l_resource.ApplyResources(this.lblPhone, "lblPhone");
			this.lblPhone.ForeColor = System.Drawing.Color.MidnightBlue;
			this.lblPhone.Name = "lblPhone";

			this.lblFax.BackColor = System.Drawing.Color.Transparent;
			l_resource.ApplyResources(this.lblFax, "lblFax");
			this.lblFax.ForeColor = System.Drawing.Color.MidnightBlue;
			this.lblFax.Name = "lblFax";

			l_resource.ApplyResources(this.linkWebPage, "linkWebPage");
			this.linkWebPage.BackColor = System.Drawing.Color.Transparent;
			this.linkWebPage.LinkColor = System.Drawing.Color.MidnightBlue;
			this.linkWebPage.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkWebPage_LinkClicked);
			this.linkWebPage.Name = "linkWebPage";
			this.linkWebPage.TabStop = true;

			this.linkEmail.BackColor = System.Drawing.Color.Transparent;
			l_resource.ApplyResources(this.linkEmail, "linkEmail");
			this.linkEmail.LinkColor = System.Drawing.Color.MidnightBlue;
			this.linkEmail.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkEmail_LinkClicked);
			this.linkEmail.Name = "linkEmail";
			this.linkEmail.TabStop = true;

			l_resource.ApplyResources(this, "$this");
			this.Controls.Add(this.lblFax);
			this.Controls.Add(this.linkEmail);
			this.Controls.Add(this.lblPhone);
			this.Controls.Add(this.linkWebPage);
			this.Controls.Add(this.lblVersion);
			this.Controls.Add(this.lblCopyright);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmAbout";

			this.ResumeLayout(false);
		}
		#endregion

		#region Contacts
		private void setContacts()
		{
			string l_strLogo = "";
			// IsADSVersion also returns a logo path through the ref argument, and that path is
			// used only in this branch.
			if (ADSUtilities.IsADSVersion(ref l_strLogo))
			{
				try
				{
					using (Graphics lgBitmap = Graphics.FromImage(this.BackgroundImage))
					using (Image image = System.Drawing.Image.FromFile(l_strLogo))
					{
						// The logo is drawn into the form's background image itself at 117 by 29
						// pixels, with x at image width minus 127 and y at 148.
						lgBitmap.DrawImage(image, this.BackgroundImage.Width - 127, 148, 117, 29);
					}
				}
				catch
				{
					//콘솔에서 실행시키는 CheckVersionUsingSystemConsole 실행시 Image.FromFile(l_strLogoPath); 에서 에러가 발생되어 그냥 둠
				}

				linkWebPage.Text = resourceManager.GetString("strADSwebPage");
				// Phone and fax values are appended to the label text set from the designer
				// resources, while the web page text is replaced only in the ADS branch.
				lblPhone.Text += resourceManager.GetString("strADSphone");
				lblFax.Text += resourceManager.GetString("strADSfax");
				m_Email = resourceManager.GetString("strADSemail");
			}
			else
			{
				lblPhone.Text += resourceManager.GetString("strPhoneNumber");
				lblFax.Text += resourceManager.GetString("strFaxNumber");
				m_Email = resourceManager.GetString("strLinkEmail");
			}

			// m_Email keeps the bare address, so the click handler builds its mailto target
			// without whatever prefix the label text already had.
			linkEmail.Text += m_Email; // Email 내용 즉시 변경
		}

		private void linkWebPage_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			System.Diagnostics.Process.Start(linkWebPage.Text);
		}

		private void linkEmail_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			System.Diagnostics.Process.Start("mailto:" + m_Email);
		}
		#endregion
	}//end class
}//end namespace
