/*
 * Loads an external assembly from a path, creates an instance of a named class in it, and forwards
 * string edits to that instance's Edit method. The static Validate and Run methods each create a
 * separate AppDomain and build a SpecialEdit inside it. They call Load, and Run then calls Edit,
 * on the returned proxy before unloading the domain in finally. Load must succeed before Edit,
 * because Edit uses the instance that Load stores in m_oInstance. Outcomes are reported as
 * EnumSpecialEditResult values, with exception messages passed out as text.
 */
using System;
using System.Security.Permissions;
using System.Security;
using System.Security.Policy;
using System.Reflection;
using System.IO;

namespace TELRIVIA.MLV5
{
    /// <summary>
    /// Deriving from MarshalByRefObject makes CreateInstanceAndUnwrap return a proxy. As a result,
    /// Load and Edit execute inside the created domain, and the library assembly is loaded there.
    /// </summary>
    public class SpecialEdit : MarshalByRefObject
    {
        #region コンストラクタ

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public SpecialEdit()
        {
        }

        #endregion

        #region メンバ

        /// <summary>
        /// メンバ.
        /// </summary>
        private object m_oInstance;
        #endregion

        #region メソッド

        /// <summary>
        /// ライブラリの読み込み.
        /// </summary>
        /// <param name="sLibraryName">ライブラリ名.</param>
        /// <param name="sClassName">クラス名.</param>
        /// <returns>結果</returns>
        public bool Load(string sLibraryName, string sClassName)
        {
            string sPath = sLibraryName;
            // Rooted paths are used as given. A relative name is resolved with the running
            // assembly's local file path as the base. Passing EscapedCodeBase through Uri turns
            // escaped characters back into a plain local path.
            if (!Path.IsPathRooted(sPath))
            {
                string sSpecialEditPath = new Uri(Assembly.GetExecutingAssembly().EscapedCodeBase).LocalPath;
                sPath = LibString.GetRootedPathFromBasePath(sSpecialEditPath, sLibraryName);
            }

            // LoadFile loads by exact path and throws for a missing or invalid file. From Validate
            // or Run, that exception reaches their catch block.
            Assembly oAssembly = Assembly.LoadFile(sPath);
            if (oAssembly == null)
            {
                return false;
            }
            // The class name must be namespace-qualified; an unknown name yields null and a false
            // result.
            Type oType = oAssembly.GetType(sClassName);
            if (oType == null)
            {
                return false;
            }
            // CreateInstance needs a public parameterless constructor and throws otherwise.
            m_oInstance = Activator.CreateInstance(oType);
            if (m_oInstance == null)
            {
                return false;
            }

            // Only the existence of a public method named Edit is checked, not its signature. If
            // Edit is overloaded, GetMethod throws an ambiguity exception.
            MethodInfo oMethodInfo = oType.GetMethod("Edit");
            if (oMethodInfo == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 編集.
        /// </summary>
        /// <param name="sTarget">編集対象の文字列.</param>
        /// <param name="sArgument">引数.</param>
        /// <param name="sOutData">結果.</param>
        /// <returns>結果</returns>
        public bool Edit(string sTarget, string sArgument, out string sOutData)
        {
            // The output starts as the input, so returning false before the call leaves the target
            // unchanged.
            sOutData = sTarget;
            if (m_oInstance == null)
            {
                return false;
            }

            // Dynamic dispatch binds at run time to an Edit taking two strings and an out string.
            // A missing or mismatched signature throws a runtime binder exception.
            dynamic oInstance = m_oInstance;
            return oInstance.Edit(sTarget, sArgument, out sOutData);
        }

        /// <summary>
        /// 検証.
        /// </summary>
        /// <remarks>
        /// 指定したライブラリでクラスがロードできるかどうか確認する
        /// </remarks>
        /// <param name="sLibraryName">ライブラリ名.</param>
        /// <param name="sClassName">クラス名.</param>
        /// <param name="sException">例外エラー.</param>
        /// <returns>結果</returns>
        public static EnumSpecialEditResult Validate(string sLibraryName, string sClassName, out string sException)
        {
            sException = string.Empty;

            AppDomain oAppDomain = null;
            try
            {
                //サンドボックスの構築
                PermissionSet oPermission = new PermissionSet(PermissionState.Unrestricted);
                AppDomainSetup oAppDomainSetup = new AppDomainSetup();
                // Setting the base directory to this assembly's folder lets the new domain find
                // this assembly by its full name.
                oAppDomainSetup.ApplicationBase = Path.GetDirectoryName(
                    new Uri(Assembly.GetExecutingAssembly().EscapedCodeBase).LocalPath
                );
                oAppDomain = AppDomain.CreateDomain("SpecialEditDomain", null, oAppDomainSetup, oPermission);
                Type oType = typeof(SpecialEdit);

                //読み込み
                SpecialEdit oSpecialEdit = (SpecialEdit)oAppDomain.CreateInstanceAndUnwrap(
                    Assembly.GetExecutingAssembly().FullName,
                    oType.FullName
                );
                // Load runs inside the new domain through the proxy. Validate never calls Edit.
                if (!oSpecialEdit.Load(sLibraryName, sClassName))
                {
                    return EnumSpecialEditResult.LoadFailed;
                }

                return EnumSpecialEditResult.OK;
            }
            catch (Exception oException)
            {
                // Only the exception message is kept for the caller.
                sException = oException.Message;
                return EnumSpecialEditResult.Exception;
            }
            finally
            {
                if (oAppDomain != null)
                {
                    // Unloading the domain is how the loaded library is released, since a single
                    // assembly cannot be unloaded on its own.
                    AppDomain.Unload(oAppDomain);
                }
            }
        }

        /// <summary>
        /// 実行.
        /// </summary>
        /// <param name="sTarget">特殊編集を行いたい対象文字列.</param>
        /// <param name="sLibraryName">ライブラリ名.</param>
        /// <param name="sClassName">クラス名.</param>
        /// <param name="sArgument">引数.</param>
        /// <param name="sEditValue">編集後文字列.</param>
        /// <param name="sException">エラー文.</param>
        /// <returns>結果</returns>
        public static EnumSpecialEditResult Run(string sTarget, string sLibraryName, string sClassName, string sArgument, out string sEditValue, out string sException)
        {
            // If the domain or loading step fails, the caller receives the original target as the
            // edited value.
            sEditValue = sTarget;
            sException = string.Empty;

            AppDomain oAppDomain = null;
            try
            {
                //サンドボックスの構築
                PermissionSet oPermission = new PermissionSet(PermissionState.Unrestricted);
                AppDomainSetup oAppDomainSetup = new AppDomainSetup();
                oAppDomainSetup.ApplicationBase = Path.GetDirectoryName(
                    new Uri(Assembly.GetExecutingAssembly().EscapedCodeBase).LocalPath
                );
                oAppDomain = AppDomain.CreateDomain("SpecialEditDomain", null, oAppDomainSetup, oPermission);
                Type oType = typeof(SpecialEdit);

                //読み込み
                SpecialEdit oSpecialEdit = (SpecialEdit)oAppDomain.CreateInstanceAndUnwrap(
                    Assembly.GetExecutingAssembly().FullName,
                    oType.FullName
                );
                if (!oSpecialEdit.Load(sLibraryName, sClassName))
                {
                    return EnumSpecialEditResult.LoadFailed;
                }

                //編集
                if (!oSpecialEdit.Edit(sTarget, sArgument, out sEditValue))
                {
                    return EnumSpecialEditResult.EditFailed;
                }

                return EnumSpecialEditResult.OK;
            }
            catch (Exception oException)
            {
                sException = oException.Message;
                return EnumSpecialEditResult.Exception;
            }
            finally
            {
                if (oAppDomain != null)
                {
                    // The domain is unloaded on every path, including early returns and
                    // exceptions.
                    AppDomain.Unload(oAppDomain);
                }
            }
        }

        #endregion
    }
}
