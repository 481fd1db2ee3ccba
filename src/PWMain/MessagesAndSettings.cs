/*
 * Defines the message records shown in the output window and the serializable window-layout
 * settings. MessageType turns each MessageEnum value into a localized label through
 * frmTop.resourceManager, and turns a label back into a value. PWMessage pairs text, a timestamp
 * and a type, and builds a three-column ListViewItem whose Tag points back to the message.
 * Settings holds visibility, position and size, and AppSettings and MessagesCtrlSettings add a
 * splitter position and three column widths.
 */
using System;
using System.Windows.Forms;

namespace PWMain
{
    /// <summary>
    /// A message type for the operation output window.
    /// </summary>
    public class MessageType
    {
        /// <summary>
        /// These values drive both the label lookup in GetDescription and the reverse lookup in
        /// Parse.
        /// </summary>
        public enum MessageEnum
        {
            Debug,
            Error,
            InternetMessage,
            Message,
            Warning
        }

        /// <summary>
        /// Starts as Message, but the only constructor overwrites it with its argument.
        /// </summary>
        private MessageEnum m_enMessage = MessageEnum.Message;

        public MessageType(MessageEnum a_enMessage)
        {
            m_enMessage = a_enMessage;
        }

        /// <summary>
        /// Each value has its own resource key, and a value outside the five named ones falls
        /// through the switch and yields the empty string. The label depends on the current
        /// resource culture.
        /// </summary>
        public static string GetDescription(MessageEnum a_enMessage)
        {
            string strRet = "";

            switch (a_enMessage)
            {
                case MessageEnum.Message:
                    strRet = frmTop.resourceManager.GetString("srMessage");
                    break;
                case MessageEnum.InternetMessage:
                    strRet = frmTop.resourceManager.GetString("srInternetMessage");
                    break;
                case MessageEnum.Warning:
                    strRet = frmTop.resourceManager.GetString("srWarning");
                    break;
                case MessageEnum.Error:
                    strRet = frmTop.resourceManager.GetString("srError");
                    break;
                case MessageEnum.Debug:
                    strRet = frmTop.resourceManager.GetString("srDebug");
                    break;
            }

            return strRet;
        }

        public override string ToString()
        {
            return GetDescription(m_enMessage);
        }

        /// <summary>
        /// Compares without regard to case against each localized label, in enum declaration order,
        /// so the result depends on the current resource language. For example, if srWarning reads
        /// "Warning", the input "warning" gives Warning. A string that matches no label, such as a
        /// full message sentence, gives Debug. A null argument throws on ToUpper.
        /// </summary>
        public static MessageEnum Parse(string a_strValue)
        {
            foreach (MessageEnum enObject in Enum.GetValues(typeof(MessageEnum)))
            {
                // A temporary MessageType is built only to reuse ToString and its resource lookup.
                if (new MessageType(enObject).ToString().ToUpper() == a_strValue.ToUpper())
                {
                    return enObject;
                }
            }

            return MessageEnum.Debug;
        }
    }

    public class PWMessage
    {
        private string m_Message = "";
        private DateTime m_Date;
        private MessageType.MessageEnum m_Type;

        public PWMessage(string a_Message, MessageType.MessageEnum a_Type)
        {
            m_Message = a_Message;
            // The timestamp is the local time at construction.
            m_Date = DateTime.Now;
            m_Type = a_Type;
        }

        /// <summary>
        /// Lets the caller supply the timestamp instead of taking the current time.
        /// </summary>
        public PWMessage(DateTime a_TimeStamp, string a_Message, MessageType.MessageEnum a_Type)
        {
            m_Message = a_Message;
            m_Date = a_TimeStamp;
            m_Type = a_Type;
        }

        public PWMessage(string a_Message)
        {
            m_Message = a_Message;
            m_Date = DateTime.Now;

            // The type comes from the whole message text through Parse. The text must equal a
            // localized type label to give anything other than Debug.
            m_Type = MessageType.Parse(a_Message);
        }

        public string Message
        {
            get
            {
                return m_Message;
            }
        }

        public DateTime Date
        {
            get
            {
                return m_Date;
            }
        }

        public MessageType.MessageEnum Type
        {
            get
            {
                return m_Type;
            }
        }

        public ListViewItem GetListViewItem()
        {
            // The columns are short date plus short time, the localized type label, and the text,
            // in that order. The Tag holds this message so that a row can be mapped back to it.
            ListViewItem objListViewItem = new ListViewItem(new string[] { m_Date.ToShortDateString() + " " + m_Date.ToShortTimeString(), 
				                                                                   MessageType.GetDescription(m_Type), 
				                                                                   m_Message});
            objListViewItem.Tag = this;

            return objListViewItem;
        }

        public override string ToString()
        {
            // Joins the label, the text and the long date with no separators between them.
            return MessageType.GetDescription(m_Type) + m_Message + m_Date.ToLongDateString();
        }
    }

    [Serializable()]
    internal class Settings
    {
        /// <summary>
        /// A fresh instance is visible, at position 0,0, 600 wide and 300 high.
        /// </summary>
        private bool m_Visible = true;
        private int m_Top = 0;
        private int m_Left = 0;
        private int m_Width = 600;
        private int m_Height = 300;

        public Settings()
        {
        }

        public bool Visible
        {
            get
            {
                return m_Visible;
            }
            set
            {
                m_Visible = value;
            }
        }

        public int Left
        {
            get
            {
                return m_Left;
            }
            set
            {
                m_Left = value;
            }
        }

        public int Top
        {
            get
            {
                return m_Top;
            }
            set
            {
                m_Top = value;
            }
        }

        public int Width
        {
            get
            {
                return m_Width;
            }
            set
            {
                m_Width = value;
            }
        }

        public int Height
        {
            get
            {
                return m_Height;
            }
            set
            {
                m_Height = value;
            }
        }
    }

    [Serializable()]
    internal class AppSettings : Settings
    {
        /// <summary>
        /// Zero until a value is set.
        /// </summary>
        private int m_BrowsePos;

        public AppSettings()
        {
        }

        public int SplitterBrowsePos
        {
            get
            {
                return m_BrowsePos;
            }
            set
            {
                m_BrowsePos = value;
            }
        }
    }

    /// <summary>
    /// Settings for messages window and status bar
    /// </summary>
    [Serializable()]
    internal class MessagesCtrlSettings : Settings
    {
        /// <summary>
        /// All three widths stay zero until they are set.
        /// </summary>
        private int m_ColumnHeaderDateWidth;
        private int m_ColumnHeaderTypeWidth;
        private int m_ColumnHeaderMessageWidth;

        public MessagesCtrlSettings()
        {
        }

        public int ColumnHeaderDateWidth
        {
            get
            {
                return m_ColumnHeaderDateWidth;
            }
            set
            {
                m_ColumnHeaderDateWidth = value;
            }
        }

        public int ColumnHeaderTypeWidth
        {
            get
            {
                return m_ColumnHeaderTypeWidth;
            }
            set
            {
                m_ColumnHeaderTypeWidth = value;
            }
        }

        public int ColumnHeaderMessageWidth
        {
            get
            {
                return m_ColumnHeaderMessageWidth;
            }
            set
            {
                m_ColumnHeaderMessageWidth = value;
            }
        }
    }
}
