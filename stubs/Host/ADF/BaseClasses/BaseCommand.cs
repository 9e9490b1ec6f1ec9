// Stand-in for the host's BaseCommand base class (ADF): an ICommand whose text and bitmap come from the
// protected fields a derived command sets in its constructor. Enabled is true unless a command overrides it.
using System;
using System.Drawing;
using ESRI.ArcGIS.SystemUI;

namespace ESRI.ArcGIS.ADF.BaseClasses
{
    public abstract class BaseCommand : ICommand
    {
        protected string m_caption;
        protected string m_category;
        protected string m_message;
        protected string m_name;
        protected string m_toolTip;
        protected string m_helpFile;
        protected int m_helpID;
        protected bool m_checked;
        protected bool m_enabled = true;
        protected Bitmap m_bitmap;

        protected BaseCommand() { }


        public virtual bool Enabled { get { return m_enabled; } }
        public virtual bool Checked { get { return m_checked; } }
        public virtual string Name { get { return m_name; } }
        public virtual string Caption { get { return m_caption; } }
        public virtual string Tooltip { get { return m_toolTip; } }
        public virtual string Message { get { return m_message; } }
        public virtual string HelpFile { get { return m_helpFile; } }
        public virtual int HelpContextID { get { return m_helpID; } }
        public virtual string Category { get { return m_category; } }

        /// <summary>Nothing is drawn, so no bitmap handle is made: a command with a bitmap reports 1.</summary>
        public virtual int Bitmap { get { return m_bitmap == null ? 0 : 1; } }

        public abstract void OnCreate(object hook);
        public virtual void OnClick() { }
    }
}
