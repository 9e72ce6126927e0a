using System;
using System.Collections.Generic;
using System.Linq;
using TELRIVIA.MLV5.Common.Input;
using TELRIVIA.MLV5.Common.Variable.Data;

namespace TELRIVIA.MLV5.Common.Variable
{
	/// <summary>
	/// 条件変数演算
	/// </summary>
	public class MLConditionVariable : MLCalculateBase
	{
		/// <summary>
		/// 置換に使用する変数
		/// </summary>
		List<VariableItem> m_oVariables;
		/// <summary>
		/// 入力値
		/// </summary>
		ArrayOfVariableValueItem m_oVariableValueItems;
		/// <summary>
		/// 演算のタイプ
		/// </summary>
		EnumCompareType m_eCompareType;

		/// <summary>
		/// create
		/// </summary>
		/// <param name="eCompareType">演算のタイプ</param>
		/// <param name="sExpression">演算可能な文字列</param>
		/// <param name="oVariables">置換に使用する変数</param>
		public MLConditionVariable(EnumCompareType eCompareType, string sExpression, List<VariableItem> oVariables, string sCodePageName)
			: base(sCodePageName, true, eCompareType)
		{
			this.m_sExpression = sExpression;
			this.m_oVariables = oVariables;
			this.m_eCompareType = eCompareType;
		}

		/// <summary>
		/// 実行
		/// </summary>
		/// <param name="oItems">item</param>
		/// <param name="sResult"></param>
		/// <param name="sError"></param>
		/// <returns></returns>
		public bool Run(ArrayOfVariableValueItem oItems, out string sResult, out string sError)
		{
			sResult = string.Empty;
			sError = string.Empty;
			try
			{
				// GetValue reads this field, so it has to be set before the base Run runs.
				m_oVariableValueItems = oItems;

				return Run(out sResult, out sError);
			}
			catch (Exception oExep)
			{
				sError = oExep.Message;
			}

			return false;
		}

		/// <summary>
		/// 実行
		/// </summary>
		/// <param name="oItems">item</param>
		/// <param name="sResult"></param>
		/// <param name="sError"></param>
		/// <returns></returns>
		public bool Run(List<TestCalculateItem> oItems, out string sResult, out string sError)
		{
			sResult = string.Empty;
			sError = string.Empty;

			ArrayOfVariableValueItem oVValues = new ArrayOfVariableValueItem();
			foreach (var oItem in oItems)
			{
				// Test items are always sent as Local references.
				oVValues.Add(new VariableValueItem() { Reference = EnumVariableReference.Local, Number = oItem.Number, Value = oItem.Value, InputLength = oItem.InputLength });
			}

			return Run(oVValues, out sResult, out sError);
		}

		/// <summary>
		/// 実行
		/// </summary>
		/// <param name="sError"></param>
		/// <returns></returns>
		public bool Analyze(out string sError)
		{
			sError = string.Empty;

			List<object> oVariables;
			return Analyze(out oVariables, out sError);
		}

		/// <summary>
		/// 入力情報を取得する
		/// </summary>
		/// <param name="oTestCalculateItems"></param>
		public bool GetTestDialogItem(out List<TestCalculateItem> oTestCalculateItems)
		{
			oTestCalculateItems = new List<TestCalculateItem>();

			List<object> oVariables;
			string sError;
			if (Analyze(out oVariables, out sError) == false)
				return false;

			if (oVariables != null)
			{
				foreach (var oVariable in oVariables)
				{
					if (oVariable is VariableItem)
						oTestCalculateItems.Add(new TestCalculateItem(oVariable as VariableItem));
				}
			}

			return true;
		}

		/// <summary>
		/// 変数から他のデータを取得する
		/// </summary>
		/// <param name="oVariableItem"></param>
		/// <returns></returns>
		protected override object GetKey(object oVariableItem)
		{
			// Each of these casts assumes the base passes a VariableItem; any other type gives
			// null and a NullReferenceException.
			return (oVariableItem as VariableItem).Number;
		}
		/// <summary>
		/// 変数から他のデータを取得する
		/// </summary>
		/// <param name="oVariableItem"></param>
		/// <returns></returns>
		protected override string GetName(object oVariableItem)
		{
			return (oVariableItem as VariableItem).Name;
		}
		/// <summary>
		/// 変数から他のデータを取得する
		/// </summary>
		/// <param name="oVariableItem"></param>
		/// <returns></returns>
		protected override int GetLength(object oVariableItem)
		{
			return (oVariableItem as VariableItem).Length;
		}

		/// <summary>
		/// 変数から該当データを取得する
		/// </summary>
		/// <param name="sName">変数名</param>
		/// <returns>見つからない場合はnull</returns>
		protected override object GetItem(string sName)
		{
			return m_oVariables.Where(oItem => oItem.Name == sName).FirstOrDefault();
		}

		/// <summary>
		/// 指定文字列のバイト位置を取得する
		/// </summary>
		/// <param name="oKey"></param>
		/// <param name="nSPos"></param>
		/// <param name="nEPos"></param>
		/// <param name="bIsNumeric"></param>
		/// <returns></returns>
		protected override string GetValue(object oKey, int nSPos, int nEPos, bool bIsNumeric)
		{
			MLEncoding oEnc = new MLEncoding(m_sCodePageName);

			// Numeric empty-or-zero conversion is applied only under EMPTY_0; otherwise every
			// value is treated as text.
			bool bIsEmptySpace = (m_eCompareType == EnumCompareType.EMPTY_0);

			//同じ項目番号の入力値群を取得する
			var oItems = m_oVariableValueItems.Where(oItem => oItem.Number.Equals(oKey));
			foreach (var oItem in oItems)
			{
				//文字列を抜き出す
				string sWkValue = oItem.Value;
				if (string.IsNullOrEmpty(sWkValue) == false)
				{
					// Trailing spaces are removed before measuring, so they never count toward the
					// byte length.
					sWkValue = sWkValue.TrimEnd();
				}
				// Positions are 1-based bytes in the code page; for example with 5 bytes, [1:8]
				// clips to 5 bytes, and both [8:9] and [3:2] give empty.
				int nBCnt = oEnc.LenB(sWkValue);
				//10 startposition 6 endposition
				if (nSPos > nBCnt)
				{
					//%T[8:9]
					//これは　空文字
					sWkValue = string.Empty;
				}
				else if (nSPos > nEPos)
				{
					//%T[3:2]
					//空文字
					sWkValue = string.Empty;
				}
				else if (nEPos > nBCnt)
				{
					//%T[1:8]
					//5byteまでの取得に変更
					sWkValue = oEnc.MidB(sWkValue, nSPos, nBCnt - nSPos + 1);
				}
				else
				{
					//%T[1:3]
					//1文字取得に変更
					sWkValue = oEnc.MidB(sWkValue, nSPos, nEPos - nSPos + 1);
				}

				return ConvertEmptyOrZero(sWkValue, (bIsEmptySpace == true ? bIsNumeric : false));
			}

			//見つからない場合は要求を空文字で返却する
			return ConvertEmptyOrZero(String.Empty, (bIsEmptySpace == true ? bIsNumeric : false));
		}
	}
}
