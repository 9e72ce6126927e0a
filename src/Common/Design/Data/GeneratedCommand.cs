/*
 * Holds one generated command as a change-notifying data object: two string keys, a locate flag, a
 * rotation, an X/Y position and an optional byte payload. Each setter stores the value and then
 * calls the NotifyPropertyChanged inherited from MLDataBase. Clone builds a copy whose payload
 * array is duplicated rather than shared.
 */
using System;
using System.Xml.Serialization;

namespace TELRIVIA.MLV5.Common.Design.Data
{
    [Serializable]
    public class GeneratedCommand : MLDataBase
    {
        #region Initialize

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public GeneratedCommand()
        {
            // Keys start empty rather than null, the payload starts null and the position starts
            // at the origin.
            m_sKey = string.Empty;
            m_sSubKey = string.Empty;
            m_bIsLocate = false;
            m_eRotation = EnumRotation.Rotation0;
            m_nX = 0;
            m_nY = 0;
            m_oBinaryData = null;
        }

        private string m_sKey;
        private string m_sSubKey;
        private bool m_bIsLocate;
        private EnumRotation m_eRotation;
        private int m_nX;
        private int m_nY;

        private byte[] m_oBinaryData;

        #endregion

        #region Properties

        #region Key
        /// <summary>
        /// The notification is raised on every assignment, even when the value is unchanged,
        /// because the call sits outside the inequality check; the other setters here follow the
        /// same pattern.
        /// </summary>
        public string Key { get { return this.m_sKey; } set { if (m_sKey != value) { m_sKey = value; } this.NotifyPropertyChanged(KeyPropertyName); } }

        public static string KeyPropertyName { get { return "Key"; } }
        #endregion

        #region SubKey

        public string SubKey { get { return this.m_sSubKey; } set { if (m_sSubKey != value) { m_sSubKey = value; } this.NotifyPropertyChanged(SubKeyPropertyName); } }

        public static string SubKeyPropertyName { get { return "SubKey"; } }
        #endregion

        #region IsLocate

        public bool IsLocate { get { return this.m_bIsLocate; } set { if (m_bIsLocate != value) { m_bIsLocate = value; } this.NotifyPropertyChanged(IsLocatePropertyName); } }

        public static string IsLocatePropertyName { get { return "IsLocate"; } }

        #endregion

        #region Rotation

        public EnumRotation Rotation { get { return this.m_eRotation; } set { if (m_eRotation != value) { m_eRotation = value; } this.NotifyPropertyChanged(RotationPropertyName); } }

        public static string RotationPropertyName { get { return "Rotation"; } }

        #endregion

        #region X

        public int X { get { return this.m_nX; } set { if (m_nX != value) { m_nX = value; } this.NotifyPropertyChanged(XPropertyName); } }

        public static string XPropertyName { get { return "X"; } }

        #endregion

        #region Y

        public int Y { get { return this.m_nY; } set { if (m_nY != value) { m_nY = value; } this.NotifyPropertyChanged(YPropertyName); } }

        public static string YPropertyName { get { return "Y"; } }

        #endregion

        #region BinaryData


        /// <summary>
        /// Arrays compare by reference here, so a different array with identical bytes still counts
        /// as new; the caller's array is stored as given.
        /// </summary>
        public byte[] BinaryData { get { return this.m_oBinaryData; } set { if (m_oBinaryData != value) { m_oBinaryData = value; } this.NotifyPropertyChanged(BinaryDataPropertyName); } }

        public static string BinaryDataPropertyName { get { return "BinaryData"; } }

        #endregion

        #endregion

        #region 基本操作

        #region Clone
        /// <summary>
        /// クローン
        /// </summary>
        public override object Clone()
        {
            // Copies through the public setters, so the new object raises its own notifications
            // while it is being filled.
            GeneratedCommand c = new GeneratedCommand()
            {
                Key = this.Key,
                SubKey = this.SubKey,
                IsLocate = this.IsLocate,
                Rotation = this.Rotation,
                X = this.X,
                Y = this.Y,               
            };

            // byte[].Clone gives a new array with the same bytes, so changing the copy's payload
            // leaves this one untouched; a null payload stays null.
            if (this.BinaryData != null)
            {
                c.BinaryData = this.BinaryData.Clone() as byte[];
            }
            else
            {
                c.BinaryData = null;
            }

            return c;
        }
        #endregion

        #endregion
    }
}
