/*
 * Holds the parameters of a barcode check digit (add type, modulus, complement flag, replace type,
 * weight string and repeat flag) as change-notifying properties, and maps between named check
 * digit kinds and those parameter sets. SetCheckDigitTypeDefaultValue writes the preset for the
 * current kind into the parameters. SetCheckDigitType works the other way: it matches the current
 * parameters against each kind's preset and renames the kind to the first match, or to CUSTOM when
 * none matches. Every setter returns early on an equal value, so notifications fire only on a real
 * change.
 */
using System;

namespace TELRIVIA.MLV5.Common.Input.Data
{
    /// <summary>
    /// チェックデジット設定クラスです。バーコードの各オプション項目の設定にバインドされます。
    /// </summary>
	[Serializable]
    public class CheckDigitSettingsBase : MLDataBase
    {
        /// <summary>
        /// チェックデジットを種類選択
        /// </summary>
        public EnumCheckDigitType CheckDigitType
        {
            get
            {
                return this.m_eCheckDigitType;
            }
            set
            {
                // Returning early on an equal value means that writing back the current value
                // raises no PropertyChanged.
                if (value == this.m_eCheckDigitType) { return; }
                this.m_eCheckDigitType = value;
                NotifyPropertyChanged("CheckDigitType");
            }
        }

        /// <summary>
        /// チェックデジットを追加する際の処理方法
        /// </summary>
        public EnumCheckDigitAddType AddType
        {
            get
            {
                return this.m_eAddType;
            }
            set
            {
                if (value == this.m_eAddType) { return; }
                this.m_eAddType = value;
                NotifyPropertyChanged("AddType");
            }
        }

        /// <summary>
        /// 剰余数
        /// </summary>
        public int Modulus
        {
            get
            {
                return this.m_nModulus;
            }
            set
            {
                if (value == m_nModulus) { return; }
                this.m_nModulus = value;
                NotifyPropertyChanged("Modulus");
            }
        }

        /// <summary>
        /// 10の補数
        /// </summary>
        public bool IsComplement
        {
            get
            {
                return this.m_bIsComplement;
            }
            set
            {
                if (value == m_bIsComplement) { return; }
                this.m_bIsComplement = value;
                NotifyPropertyChanged("IsComplement");
            }
        }

        /// <summary>
        /// 置換方法
        /// </summary>
        public EnumCheckDigitReplaceType ReplaceType
        {
            get
            {
                return this.m_eReplaceType;
            }
            set
            {
                if (value == this.m_eReplaceType) { return; }
                this.m_eReplaceType = value;
                NotifyPropertyChanged("ReplaceType");
            }
        }

        /// <summary>
        /// 重み(1,3の繰り返し)
        /// </summary>
        public string Weight
        {
            get
            {
                return this.m_sWeight;
            }
            set
            {
                // For strings, == compares by value, so assigning an equal string held in a
                // different instance still returns early.
                if (value == m_sWeight) { return; }
                this.m_sWeight = value;
                NotifyPropertyChanged("Weight");
            }
        }

        /// <summary>
        /// 繰り返し適用
        /// </summary>
        public bool IsRepeat
        {
            get
            {
                return this.m_bIsRepeat;
            }
            set
            {
                if (value == m_bIsRepeat) { return; }
                this.m_bIsRepeat = value;
                NotifyPropertyChanged("IsRepeat");
            }
        }

        /// <summary>
        /// Check digit type and replace type start at their enum default values. The other five
        /// fields start at the same values that the JAN_EAN_MOD10 preset assigns.
        /// </summary>
        private EnumCheckDigitType m_eCheckDigitType;
        private EnumCheckDigitReplaceType m_eReplaceType;
        private EnumCheckDigitAddType m_eAddType = EnumCheckDigitAddType.Batch;
        private int m_nModulus = 10;
        private bool m_bIsComplement = true;
        /// <summary>
        /// Weight is held as text; the presets use "13", "1" or an empty string.
        /// </summary>
        private string m_sWeight = "13";
        private bool m_bIsRepeat = true;

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // Creating the runtime type keeps a subclass's type in the clone, but that type needs
            // a public parameterless constructor. Only the properties declared here are copied.
            CheckDigitSettingsBase oCheckDigitSetting = Activator.CreateInstance(this.GetType()) as CheckDigitSettingsBase;
            oCheckDigitSetting.CheckDigitType = this.CheckDigitType;
            oCheckDigitSetting.AddType = this.AddType;
            oCheckDigitSetting.Modulus = this.Modulus;
            oCheckDigitSetting.IsComplement = this.IsComplement;
            oCheckDigitSetting.ReplaceType = this.ReplaceType;
            oCheckDigitSetting.Weight = this.Weight;
            oCheckDigitSetting.IsRepeat = this.IsRepeat;
            return oCheckDigitSetting;
        }


        /// <summary>
        /// チェックデジットの種類ごとの初期値を設定します。
        /// </summary>
        public void SetCheckDigitTypeDefaultValue()
        {
            // CUSTOM, and any kind without a case here, falls to default and leaves all parameters
            // as they are.
            switch (this.CheckDigitType)
            {
                // JAN_EAN_MOD10 and UPC_E_MOD10 assign identical parameters; JAN_EAN_MOD11 differs
                // from them only in modulus.
                case EnumCheckDigitType.JAN_EAN_MOD10:
                    this.AddType = EnumCheckDigitAddType.Batch;
                    this.Modulus = 10;
                    this.IsComplement = true;
                    this.ReplaceType = EnumCheckDigitReplaceType.TenAndElevenToZero;
                    this.Weight = "13";
                    this.IsRepeat = true;
                    break;
                case EnumCheckDigitType.JAN_EAN_MOD11:
                    this.AddType = EnumCheckDigitAddType.Batch;
                    this.Modulus = 11;
                    this.IsComplement = true;
                    this.ReplaceType = EnumCheckDigitReplaceType.TenAndElevenToZero;
                    this.Weight = "13";
                    this.IsRepeat = true;
                    break;
                case EnumCheckDigitType.UPC_E_MOD10:
                    this.AddType = EnumCheckDigitAddType.Batch;
                    this.Modulus = 10;
                    this.IsComplement = true;
                    this.ReplaceType = EnumCheckDigitReplaceType.TenAndElevenToZero;
                    this.Weight = "13";
                    this.IsRepeat = true;
                    break;
                case EnumCheckDigitType.CODABAR_NW7_MOD16:
                    this.AddType = EnumCheckDigitAddType.Batch;
                    this.Modulus = 16;
                    this.IsComplement = true;
                    this.ReplaceType = EnumCheckDigitReplaceType.TenAndElevenToZero;
                    this.Weight = "1";
                    this.IsRepeat = true;
                    break;
                // The four NW7 7D/9D presets use Numeric add type and an empty weight; they differ
                // from one another only in modulus (7 or 9) and the complement flag.
                case EnumCheckDigitType.CODABAR_NW7_7DR:
                    this.AddType = EnumCheckDigitAddType.Numeric;
                    this.Modulus = 7;
                    this.IsComplement = false;
                    this.ReplaceType = EnumCheckDigitReplaceType.TenAndElevenToZero;
                    this.Weight = string.Empty;
                    this.IsRepeat = true;
                    break;
                case EnumCheckDigitType.CODABAR_NW7_7DSR:
                    this.AddType = EnumCheckDigitAddType.Numeric;
                    this.Modulus = 7;
                    this.IsComplement = true;
                    this.ReplaceType = EnumCheckDigitReplaceType.TenAndElevenToZero;
                    this.Weight = string.Empty;
                    this.IsRepeat = true;
                    break;
                case EnumCheckDigitType.CODABAR_NW7_9DR:
                    this.AddType = EnumCheckDigitAddType.Numeric;
                    this.Modulus = 9;
                    this.IsComplement = false;
                    this.ReplaceType = EnumCheckDigitReplaceType.TenAndElevenToZero;
                    this.Weight = string.Empty;
                    this.IsRepeat = true;
                    break;
                case EnumCheckDigitType.CODABAR_NW7_9DSR:
                    this.AddType = EnumCheckDigitAddType.Numeric;
                    this.Modulus = 9;
                    this.IsComplement = true;
                    this.ReplaceType = EnumCheckDigitReplaceType.TenAndElevenToZero;
                    this.Weight = string.Empty;
                    break;
                case EnumCheckDigitType.CODE39_MOD43:
                    this.AddType = EnumCheckDigitAddType.Batch;
                    this.Modulus = 43;
                    this.IsComplement = false;
                    this.ReplaceType = EnumCheckDigitReplaceType.TenAndElevenToZero;
                    this.Weight = "1";
                    this.IsRepeat = true;
                    break;
                // QRParity is the only preset that uses the Division add type and a modulus of 1.
                case EnumCheckDigitType.QRParity:
                    this.AddType = EnumCheckDigitAddType.Division;
                    this.Modulus = 1;
                    this.IsComplement = false;
                    this.ReplaceType = EnumCheckDigitReplaceType.TenAndElevenToZero;
                    this.Weight = string.Empty;
                    this.IsRepeat = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 残りの項目を設定する
        /// </summary>
        /// <param name="CanQRParity">QRパリティで設定可能か</param>
        public void SetCheckDigitType(bool CanQRParity)
        {
            // A scratch instance is given the current kind and then that kind's preset, so the
            // Compare below tests the current parameters against their own kind's defaults.
            CheckDigitSettingsBase oCheckDigitSettingDefault = new CheckDigitSettingsBase();
            oCheckDigitSettingDefault.CheckDigitType = this.CheckDigitType;
            oCheckDigitSettingDefault.SetCheckDigitTypeDefaultValue();
            // When the kind is not CUSTOM and the parameters still equal its preset, nothing
            // changes. Otherwise the kind is recomputed from the parameters.
            if (this.CheckDigitType == EnumCheckDigitType.CUSTOM
                || (!Compare(this, oCheckDigitSettingDefault)))
            {
                // Enum.GetValues returns the kinds in value order, and the first preset that
                // matches wins. For example, CUSTOM settings of Batch, 10, true,
                // TenAndElevenToZero, "13", true match both JAN_EAN_MOD10 and UPC_E_MOD10, and
                // they resolve to whichever of the two has the lower value.
                var ary = Enum.GetValues(typeof(EnumCheckDigitType));
                for (int nCount = 0; nCount < ary.Length; nCount++)
                {
                    oCheckDigitSettingDefault.CheckDigitType = (EnumCheckDigitType)ary.GetValue(nCount);
                    // When QR parity is not allowed, that preset is never tried, so parameters
                    // that match only QRParity end up as CUSTOM.
                    if (!CanQRParity && (oCheckDigitSettingDefault.CheckDigitType == EnumCheckDigitType.QRParity))
                        continue;
                    oCheckDigitSettingDefault.SetCheckDigitTypeDefaultValue();
                    if (Compare(this, oCheckDigitSettingDefault))
                    {
                        // The new kind is set through the property, which raises its notification.
                        // The method then stops at this first match.
                        this.CheckDigitType = (EnumCheckDigitType)ary.GetValue(nCount);
                            return;
                    }
                }
                // Reached only when no tried preset equals the current parameters.
                this.CheckDigitType = EnumCheckDigitType.CUSTOM;
            }
        }

        /// <summary>
        /// Compare 2 CheckDigitSettings
        /// </summary>
        /// <param name="oSetting1">1st</param>
        /// <param name="oSetting2">2nd</param>
        /// <returns></returns>
        private bool Compare(CheckDigitSettingsBase oSetting1, CheckDigitSettingsBase oSetting2)
        {
            // Compare ignores CheckDigitType itself and compares the six parameters; Weight is
            // compared by string value.
            if (oSetting1.AddType == oSetting2.AddType
                && oSetting1.Modulus == oSetting2.Modulus
                && oSetting1.IsComplement == oSetting2.IsComplement
                && oSetting1.ReplaceType == oSetting2.ReplaceType
                && oSetting1.Weight == oSetting2.Weight
                && oSetting1.IsRepeat == oSetting2.IsRepeat)
                return true;
            else
                return false;
        }
    }
}
