/*
 * Holds one lazily created application-wide instance that keeps the plug-in lists, the plug-in
 * host, the main form and the database plug-in. Each object is built on its first read and the
 * same one is returned afterwards. Reading FormTop for the first time also hands the new form to
 * static fields of other classes.
 */
using System;

namespace PWMain
{
    using System.Reflection;

    using Valmebex.DerivedSite;
    using Valmebex.Mapping;

    using PrimeWorks.CommonData;
    using PrimeWorks.CommonLib;
    using PrimeWorks.PlugIn;

    //============================================================================
    //Class Name
    //   : Singleton
    //Summary
    //   : シングルトンクラス。
    //============================================================================
    public class Singleton
    {
        public PlugList Plugs { get { if (this.m_objPlugs == null) this.m_objPlugs = new PlugList(); return this.m_objPlugs; } }
        public PlugList ReportPlugIns { get { if (this.m_objReportPlugIns == null) this.m_objReportPlugIns = new PlugList(); return this.m_objReportPlugIns; } }
        public PlugList ImportExportPlugIns { get { if (this.m_objImportExportPlugIns == null) this.m_objImportExportPlugIns = new PlugList(); return this.m_objImportExportPlugIns; } }
        /// <summary>
        /// On first read, the new form is stored in static fields of DerivedSite, MapForm and
        /// ModelessMessageBox, and PWObject.M_bIsPrimeWorks is set. Code that reads those statics
        /// depends on FormTop having been read first.
        /// </summary>
        public frmTop FormTop
        {
            get
            {
                if (this.m_frmTop == null)
                {
                    this.m_frmTop = new frmTop();

                    DerivedSite.M_AppMainForm = m_frmTop;
                    MapForm.M_AppMainForm = m_frmTop;
                    MapForm.M_Panel = m_frmTop.GetBrowserPanel();
                    PWObject.M_bIsPrimeWorks = true;
                    ModelessMessageBox.M_FormTop = this.m_frmTop;
                }

                return this.m_frmTop;
            }
        }

        private PlugList m_objPlugs;
        private PlugList m_objReportPlugIns;
        private PlugList m_objImportExportPlugIns;
        private frmTop m_frmTop;
        private IPlugBI m_objDatabase;
        /// <summary>
        /// The property is typed as IHostBI, while the stored object is always a PlugHost.
        /// </summary>
        public IHostBI Host { get { if (this.m_objHost == null) this.m_objHost = new PlugHost(); return this.m_objHost; } }
        private PlugHost m_objHost;

        public bool IsPDA { get { return m_bolIsPDA; } }
        private bool m_bolIsPDA;

        private static Singleton m_Instance;
        /// <summary>
        /// The constructor is private, so Instance is the only way to get the object.
        /// </summary>
        private Singleton()
        {
        }
        public static Singleton Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new Singleton();
                }
                return m_Instance;
            }
        }

        /// <summary>
        /// Searches the executing assembly's full name case-insensitively for "Version=". It
        /// returns the label, then ": ", then the text up to the next comma. If there is no Version
        /// token, it returns an empty string.
        /// </summary>
        public string GetVersion(string versionString)
        {
            string versionInfo = Assembly.GetExecutingAssembly().FullName;
            int pos = versionInfo.ToUpper().IndexOf("VERSION=");
            if (pos >= 0)
            {
                int endPos = versionInfo.ToUpper().IndexOf(',', pos);
                return string.Format("{0}: {1}", versionString, versionInfo.Substring(pos + "VERSION=".Length, endPos - pos - "VERSION=".Length));
            }
            return "";
        }

        /// <summary>
        /// Database stays null until some caller assigns it.
        /// </summary>
        public IPlugBI Database
        {
            set
            {
                this.m_objDatabase = value;
            }
            get
            {
                return this.m_objDatabase;
            }
        }

    }
}
