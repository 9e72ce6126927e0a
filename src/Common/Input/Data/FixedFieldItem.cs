/*
 * Describes one fixed-length field: input order, object ID, row flag, item name, length, start and
 * end positions, and extraction flags. Only ObjectID, StartPos and EndPos are written to XML; the
 * other properties are runtime-only. InputOrder changes raise no notification. IsExtract depends
 * on CanExtract: the getter ANDs the two flags, and when CanExtract is false the setter stores
 * false without notifying. Clone copies every property through its setter.
 */
using System;
using System.Xml.Serialization;
using TELRIVIA.MLV5.Common.Variable;

namespace TELRIVIA.MLV5.Common.Input.Data
{
    //固定長情報画面データ
    //入出力基本データ
    [Serializable]
	public class FixedFieldItem : MLDataBase
	{
		#region ---------- POD定義 ----------

        //Public バリュー...
		private int  m_nInputOrder = 0;

        //■インスタンス...Public Get Set
        [XmlIgnore]
        public int InputOrder { get { return this.m_nInputOrder; } set { if( value != this.m_nInputOrder ) { this.m_nInputOrder = value; }}}
        
        //Public バリュー...
        private string m_sObjectID = String.Empty;

        //■インスタンス...Public Get Set
        public string ObjectID { get { return this.m_sObjectID; } set { if( value != this.m_sObjectID ) { this.m_sObjectID = value; NotifyPropertyChanged("ObjectID"); }}}

        //Public バリュー...
		private bool m_bIsRow = true;

        //■インスタンス...Public Get Set
        [XmlIgnore]
        public bool IsRow { get { return this.m_bIsRow; } set { if( value != this.m_bIsRow ) { this.m_bIsRow = value; NotifyPropertyChanged("IsRow"); }}}
        
        //Public バリュー...
		private string m_sInputItemName = String.Empty;

        //■インスタンス...Public Get Set
        [XmlIgnore]
        public string InputItemName { get { return this.m_sInputItemName; } set { if( value != this.m_sInputItemName ) { this.m_sInputItemName = value; NotifyPropertyChanged("InputItemName"); }}}

        //Public バリュー...
		private int m_nInputLength = 0;
        //■インスタンス...Public Get Set
        [XmlIgnore]
        public int InputLength { get { return this.m_nInputLength; } set { if( value != this.m_nInputLength ) { this.m_nInputLength = value; NotifyPropertyChanged("InputLength"); }}}

        //Public バリュー...
		private int m_nStartPos = 0;
        //■インスタンス...Public Get Set
        public int StartPos { get { return this.m_nStartPos; } set { if( value != this.m_nStartPos ) { this.m_nStartPos = value; NotifyPropertyChanged("StartPos"); }}}
        
        //Public バリュー...
		private int m_nEndPos = 0;
        //■インスタンス...Public Get Set
        public int EndPos { get { return this.m_nEndPos; } set { if( value != this.m_nEndPos ) { this.m_nEndPos = value; NotifyPropertyChanged("EndPos"); }}}

        //Public バリュー...
		private bool m_bCanExtract = false;

        //■インスタンス...Public Get Set
        [XmlIgnore]
        public bool CanExtract { get { return this.m_bCanExtract; } set { if( value != this.m_bCanExtract ) { this.m_bCanExtract = value; NotifyPropertyChanged("CanExtract"); }}}
        
        //Public バリュー...
		private bool m_bIsExtract = false;

        //■インスタンス...Public Get Set
        [XmlIgnore]
        public bool IsExtract { get { return (this.CanExtract && this.m_bIsExtract); } set { if( value != this.m_bIsExtract ) { if ( this.CanExtract ) { this.m_bIsExtract = value; NotifyPropertyChanged("IsExtract"); } else { this.m_bIsExtract = false; }}}}
        #endregion

        #region ---------- Local Func ----------
        public override object Clone() 
		{
			// CanExtract must be assigned before IsExtract, or the copy's IsExtract setter would
			// force false. The source getter already returns CanExtract && the stored flag, so the
			// copy stores the effective value. Example: with CanExtract true and the flag true,
			// the copy gets true; with CanExtract false, the copy receives false, which matches
			// its default, so nothing changes.
			FixedFieldItem oRet = new FixedFieldItem 
			{
				InputOrder = this.InputOrder,
				ObjectID = this.ObjectID,
				IsRow = this.IsRow,
				InputItemName = this.InputItemName,
				InputLength = this.InputLength,
				StartPos = this.StartPos,
				EndPos = this.EndPos,
				CanExtract = this.CanExtract,
				IsExtract = this.IsExtract
			};
			return oRet;
		}
		#endregion
	}
}
