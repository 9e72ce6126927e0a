/*
 * Loads external function classes into a separate application domain and runs them by library and
 * class name. Initialize creates the domain with an unrestricted permission set, then for each
 * FunctionInfo creates an MLFunction inside it, points it at a DLL beside the executing assembly
 * and has it load and instantiate the named class; each loaded object is kept in a static list.
 * Run searches that list and forwards the arguments to the matching instance through IMLFunction,
 * so a function can run only after Initialize has loaded it. BarSponsor keeps the leases of the
 * remote objects from running out.
 */
using TELRIVIA.MLV5.Common.App.Data;
using System;
using System.IO;
using System.Reflection;
using System.Security;
using System.Security.Permissions;
using System.Security.Policy;

namespace TELRIVIA.MLV5
{
    #region BarSponsor

    /// <summary>
    /// リモートオブジェクトの期限の延長
    /// </summary>
    public class BarSponsor : MarshalByRefObject, System.Runtime.Remoting.Lifetime.ISponsor
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public BarSponsor()
        {
        }

        /// <summary>
        /// 期限の延長メソッド
        /// </summary>
        /// <param name="lease">接続の残り時間</param>
        /// <returns>更新後の残り時間</returns>
        public TimeSpan Renewal(System.Runtime.Remoting.Lifetime.ILease lease)
        {
            // Renews by the lease's initial time, so each expiry is pushed back by the same span
            // for as long as the lease consults this sponsor.
            return lease.InitialLeaseTime;
        }
    }
    #endregion

    #region MLFunction
    /// <summary>
    /// MLFunction
    /// </summary>
    public class MLFunction : MarshalByRefObject
    {
        /// <summary>
        /// インスタンス
        /// </summary>
        private Object m_oInstance;
        /// <summary>
        /// ライブラリ名称
        /// </summary>
        public String m_sLibraryName;
        /// <summary>
        /// クラス名称
        /// </summary>
        public String m_sClassName;

        /// <summary>
        /// コンストラクター
        /// </summary>
        public MLFunction()
        {
        }

        /// <summary>
        /// ライブラリ名称
        /// </summary>
        public String LibraryName
        {
            get
            {
                return m_sLibraryName;
            }

            set
            {
                if (value != m_sLibraryName)
                {
                    m_sLibraryName = value;
                }
            }
        }

        /// <summary>
        /// クラス名称
        /// </summary>
        public String ClassName
        {
            get
            {
                return m_sClassName;
            }

            set
            {
                if (value != m_sClassName)
                {
                    m_sClassName = value;
                }
            }
        }

        /// <summary>
        /// ロード
        /// </summary>
        /// <param name="sLibraryName">ライブラリ名称</param>
        /// <param name="sClassName">クラス名称</param>
        /// <returns>結果</returns>
        public Boolean Load(String sLibraryName, String sClassName)
        {
            // DLLをAssembly
            Assembly oAssembly = Assembly.LoadFile(sLibraryName);
            // Assembly.LoadFile throws rather than returning null for a missing or invalid file,
            // so such errors reach the caller as exceptions.
            if (oAssembly == null)
            {
                return false;
            }

            // Assemblyからクラスを取得
            Type oType = oAssembly.GetType(sClassName);
            // Assembly.GetType with a string returns null for an unknown name, so sClassName must
            // be the namespace-qualified name of a type in that assembly.
            if (oType == null)
            {
                return false;
            }

            // クラスからインスタンスを作成
            m_oInstance = Activator.CreateInstance(oType);
            // CreateInstance needs a public parameterless constructor; the instance stays in
            // m_oInstance even if the interface test below fails.
            if (m_oInstance == null)
            {
                return false;
            }

            // クラスがIMLFunctionを継承しているか
            if ((m_oInstance is IMLFunction) == false)
            {
                // The object stays in m_oInstance after this false result, but Run checks the
                // interface again and refuses it.
                return false;
            }

            return true;
        }

        /// <summary>
        /// 命令
        /// </summary>
        /// <param name="oArguments">引数</param>
        /// <param name="sOutData">OutData</param>
        /// <returns>結果</returns>
        public Boolean Run(System.Collections.Generic.List<String> oArguments, out String sOutData)
        {
            // Set first so the out value is empty on every false path.
            sOutData = String.Empty;

            // クラスがIMLFunctionを継承しているか
            if ((m_oInstance is IMLFunction) == false)
            {
                // Covers both a failed Load and a Run before any Load.
                return false;
            }

            // 命令を実行させる
            return (m_oInstance as IMLFunction).Run(oArguments, out sOutData);
        }

        /// <summary>
        /// リモートの有効期限の管理者に登録する。
        /// </summary>
        /// <returns>InitializeLifetimeService</returns>
        public override object InitializeLifetimeService()
        {
            // リモートの有効期限の管理者を取得
            System.Runtime.Remoting.Lifetime.ILease oLease = (System.Runtime.Remoting.Lifetime.ILease)base.InitializeLifetimeService();

            // リモートの有効期限の管理者が初期状態かどうか
            if (oLease.CurrentState == System.Runtime.Remoting.Lifetime.LeaseState.Initial)
            {
                // 期限の延長オブジェクトを通知先に登録する
                oLease.Register(new BarSponsor());
            }

            // リモートの有効期限の管理者を返す
            return oLease;
        }
    }
    #endregion

    #region MLFunctions
    /// <summary>
    /// MLFunction
    /// </summary>
    public static class MLFunctions
    {
        #region 変数

        /// <summary>
        /// AppDomain
        /// </summary>
        private static AppDomain m_oAppDomain;

        /// <summary>
        /// MLFunction配列
        /// </summary>
        private static System.Collections.Generic.List<MLFunction> m_oMLFunctions = new System.Collections.Generic.List<MLFunction>();

        #endregion

        #region メソッド

        #region Initialize

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="oInfos">情報</param>
        /// <returns>初期化結果</returns>
        public static Boolean Initialize(ArrayOfFunctionInfo oInfos)
        {
            // セキュリティ設定
            PermissionSet oPermissionSet = new PermissionSet(PermissionState.Unrestricted);

            // 作成したアプリケーションドメインの設定
            AppDomainSetup oAppDomainSetup = new AppDomainSetup();
            // The new domain resolves assemblies from the same base directory as the current one.
            oAppDomainSetup.ApplicationBase = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;

            // 作成したアプリケーションドメインの作成
            m_oAppDomain = AppDomain.CreateDomain("MLFunctionDomain", null, oAppDomainSetup, oPermissionSet);

            // Each call replaces m_oAppDomain with a new domain and appends to the same list, so
            // entries from an earlier call stay in it.
            foreach (FunctionInfo oInfo in oInfos)
            {
                // 型情報
                Type oType = typeof(MLFunction);

                // オブジェクト生成
                MLFunction oMLFunction = (MLFunction)m_oAppDomain.CreateInstanceAndUnwrap(
                    Assembly.GetExecutingAssembly().FullName, oType.FullName);

                // オブジェクト作成
                oMLFunction.LibraryName = oInfo.LibraryName;
                // MLFunction derives from MarshalByRefObject, so CreateInstanceAndUnwrap returns a
                // proxy; these property sets and the Load call below run in the new domain, which
                // is where the DLL gets loaded.
                oMLFunction.ClassName = oInfo.ClassName;
                // The DLL path is the executing assembly's directory, taken from its escaped code
                // base as a local path, joined with LibraryName; Path.Combine returns LibraryName
                // as is when it is already rooted. The stored LibraryName stays the short form,
                // and that is what Run matches.
                String sPath = Path.Combine(Path.GetDirectoryName(new System.Uri(System.Reflection.Assembly.GetExecutingAssembly().EscapedCodeBase).LocalPath), oInfo.LibraryName);

                // MLFunctionをロード
                if (oMLFunction.Load(sPath, oInfo.ClassName) == false)
                {
                    // Stops at the first failed load: objects loaded before it stay in the list
                    // and later entries are not loaded, so the list can be partial.
                    return false;
                }

                // 追加
                m_oMLFunctions.Add(oMLFunction);
            }

            // An empty oInfos still creates the domain and returns true.
            return true;
        }

        /// <summary>
        /// 命令
        /// </summary>
        /// <param name="sLibraryName">ライブラリ名</param>
        /// <param name="sClassName">クラス名</param>
        /// <param name="oArguments">引数</param>
        /// <param name="sOutData">返信データ</param>
        /// <returns>処理結果(True:OK, False:NG)</returns>
        public static Boolean Run(String sLibraryName, String sClassName, System.Collections.Generic.List<String> oArguments, out String sOutData)
        {
            sOutData = String.Empty;

            // 作成したオブジェクト一覧の分
            foreach (MLFunction oMLFunction in m_oMLFunctions)
            {
                // 見付かったら
                if (oMLFunction.LibraryName == sLibraryName && oMLFunction.ClassName == sClassName)
                {
                    // 命令
                    return oMLFunction.Run(oArguments, out sOutData);
                }
            }

            // Reached when no entry matches both names with ordinal, case-sensitive equality,
            // including when Initialize has loaded nothing; sOutData is then empty.
            return false;
        }

        #endregion

        #endregion
    }
    #endregion
}
