/*
 * Provides a WPF user control that implements IMLPreviewWPF by handing each property and method on
 * to a PreviewPresenter built over the previewView element. Every call follows the same steps. It
 * takes the per-instance lock and switches the current thread's culture to the ML culture. It then
 * calls the presenter inside try, and in finally restores the culture only if the switch reported
 * success. The constructor must finish first, because it creates the presenter that every other
 * member uses. Calls on one instance are therefore serialized, and values pass through unchanged
 * with no checks of their own.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using TELRIVIA.MLV5.Common.Component;

namespace TELRIVIA.MLPreviewComponent
{
  /// <summary>
  /// MLPreviewComponentWPF.xaml の相互作用ロジック
  /// </summary>
  public partial class MLPreviewComponentWPF : UserControl, IMLPreviewWPF
  {

    /// <summary>
    /// Assigned once in the constructor, after InitializeComponent; every public member reads or
    /// writes through it.
    /// </summary>
    private Preview.PreviewPresenter m_oPresenter = null;

    // swfile ロック
    private object m_oLock;

    //  カルチャコントローラ
    CultureController m_oCultureController;


    //コンストラクタ　→ 必ずのInitializeComponent();を挿入して下さい。（いじらないで）
    static private object m_oStaticLockObject = new object();
    public MLPreviewComponentWPF()
    {
      // The static lock is shared by all instances, so two controls constructed on different
      // threads never run InitializeComponent at the same time.
      lock (m_oStaticLockObject)
      {
        InitializeComponent();
      }
      // The instance lock must exist before the presenter is created under it, and it guards every
      // later call on this control.
      m_oLock = new object();



      m_oCultureController = new CultureController();


      // Because the presenter is created under the ML culture, anything culture-dependent it does
      // during construction uses that culture rather than the caller's.
      lock (m_oLock)
      {
        //カルチャ変更
        bool OK = false;
        // The change call sits outside try. If it throws, finally never runs and no restore is
        // tried, though the lock statement still releases the lock.
        OK = m_oCultureController.ChangeCurrentThreadCultureToMLCulture();
        try
        {
          // previewView is assigned by InitializeComponent, which is why the presenter can only be
          // built after that call.
          m_oPresenter = new Preview.PreviewPresenter(previewView);
        }
        finally
        {
          // Restore runs only when the change returned true, so a failed change leaves the
          // thread's culture as the caller had it.
          if (OK)
          {
            //カルチャ復帰
            m_oCultureController.RestoreCurrentThreadCulture();
          }
        }
      }
    }

    //ユーザー定義設定
    public string Setting
    {
      // The return inside try reads the presenter's value under the ML culture, and finally
      // restores the culture before the value reaches the caller.
      get
      {
        lock (m_oLock)
        {
          //カルチャ変更
          bool OK = false;
          OK = m_oCultureController.ChangeCurrentThreadCultureToMLCulture();
          try
          {
            return m_oPresenter.Setting;
          }
          finally
          {
            if (OK)
            {
              //カルチャ復帰
              m_oCultureController.RestoreCurrentThreadCulture();
            }
          }
        }

      }
      // Passes the value to the presenter unchanged. If the presenter throws, finally still
      // restores the culture and the lock is still released.
      set
      {
        lock (m_oLock)
        {
          //カルチャ変更
          bool OK = false;
          OK = m_oCultureController.ChangeCurrentThreadCultureToMLCulture();
          try
          {
            m_oPresenter.Setting = value;
          }
          finally
          {
            if (OK)
            {
              //カルチャ復帰
              m_oCultureController.RestoreCurrentThreadCulture();
            }
          }
        }
      }
    }

    //レイアウトファイル
    public string LayoutFile
    {
      // Read under the ML culture; the culture is back to the caller's before the path string is
      // returned.
      get
      {
        lock (m_oLock)
        {
          //カルチャ変更
          bool OK = false;
          OK = m_oCultureController.ChangeCurrentThreadCultureToMLCulture();
          try
          {
            return m_oPresenter.LayoutFile;
          }
          finally
          {
            if (OK)
            {
              //カルチャ復帰
              m_oCultureController.RestoreCurrentThreadCulture();
            }
          }
        }
      }
      // The path string goes to the presenter as given; this wrapper does no path or null check.
      set
      {
        lock (m_oLock)
        {
          //カルチャ変更
          bool OK = false;
          OK = m_oCultureController.ChangeCurrentThreadCultureToMLCulture();
          try
          {
            m_oPresenter.LayoutFile = value;
          }
          finally
          {
            if (OK)
            {
              //カルチャ復帰
              m_oCultureController.RestoreCurrentThreadCulture();
            }
          }
        }
      }
    }

    //発行文字列
    public string PrnData
    {
      // Reads and writes of the print string share the instance lock, so a read never overlaps a
      // write made by another thread on this control.
      get
      {
        lock (m_oLock)
        {
          //カルチャ変更
          bool OK = false;
          OK = m_oCultureController.ChangeCurrentThreadCultureToMLCulture();
          try
          {
            return m_oPresenter.PrnData;
          }
          finally
          {
            if (OK)
            {
              //カルチャ復帰
              m_oCultureController.RestoreCurrentThreadCulture();
            }
          }
        }
      }
      // The whole string is handed over in one locked call; the caller's culture is restored even
      // if the presenter rejects it by throwing.
      set
      {
        lock (m_oLock)
        {
          //カルチャ変更
          bool OK = false;
          OK = m_oCultureController.ChangeCurrentThreadCultureToMLCulture();
          try
          {
            m_oPresenter.PrnData = value;
          }
          finally
          {
            if (OK)
            {
              //カルチャ復帰
              m_oCultureController.RestoreCurrentThreadCulture();
            }
          }
        }
      }
    }

    //発行文字列種別
    public PrnDataTypes PrnDataType
    {
      // The PrnDataTypes value is returned exactly as the presenter gives it.
      get
      {
        lock (m_oLock)
        {
          //カルチャ変更
          bool OK = false;
          OK = m_oCultureController.ChangeCurrentThreadCultureToMLCulture();
          try
          {
            return m_oPresenter.PrnDataType;
          }
          finally
          {
            if (OK)
            {
              //カルチャ復帰
              m_oCultureController.RestoreCurrentThreadCulture();
            }
          }
        }
      }
      // The setting goes to the presenter without any check that it fits the current PrnData.
      set
      {
        lock (m_oLock)
        {
          //カルチャ変更
          bool OK = false;
          OK = m_oCultureController.ChangeCurrentThreadCultureToMLCulture();
          try
          {
            m_oPresenter.PrnDataType = value;
          }
          finally
          {
            if (OK)
            {
              //カルチャ復帰
              m_oCultureController.RestoreCurrentThreadCulture();
            }
          }
        }
      }
    }

    //通信ヘッダ・フッタ追加フラグ
    public bool HeaderTailSetting
    {
      // A plain bool passed both ways; the lock and culture steps are the same as for every other
      // member.
      get
      {
        lock (m_oLock)
        {
          //カルチャ変更
          bool OK = false;
          OK = m_oCultureController.ChangeCurrentThreadCultureToMLCulture();
          try
          {
            return m_oPresenter.HeaderTailSetting;
          }
          finally
          {
            if (OK)
            {
              //カルチャ復帰
              m_oCultureController.RestoreCurrentThreadCulture();
            }
          }
        }
      }
      set
      {
        lock (m_oLock)
        {
          //カルチャ変更
          bool OK = false;
          OK = m_oCultureController.ChangeCurrentThreadCultureToMLCulture();
          try
          {
            m_oPresenter.HeaderTailSetting = value;
          }
          finally
          {
            if (OK)
            {
              //カルチャ復帰
              m_oCultureController.RestoreCurrentThreadCulture();
            }
          }
        }
      }
    }

    //プリンタ識別子
    public string PrinterCaption
    {
      // The caption string is read from the presenter under the ML culture and returned unchanged.
      get
      {
        lock (m_oLock)
        {
          //カルチャ変更
          bool OK = false;
          OK = m_oCultureController.ChangeCurrentThreadCultureToMLCulture();
          try
          {
            return m_oPresenter.PrinterCaption;
          }
          finally
          {
            if (OK)
            {
              //カルチャ復帰
              m_oCultureController.RestoreCurrentThreadCulture();
            }
          }
        }
      }
      // The caption is passed through as given, null included; any effect it has depends only on
      // the presenter.
      set
      {
        lock (m_oLock)
        {
          //カルチャ変更
          bool OK = false;
          OK = m_oCultureController.ChangeCurrentThreadCultureToMLCulture();
          try
          {
            m_oPresenter.PrinterCaption = value;
          }
          finally
          {
            if (OK)
            {
              //カルチャ復帰
              m_oCultureController.RestoreCurrentThreadCulture();
            }
          }
        }
      }
    }

    //台紙色
    public Color MountColor
    {
      // Color is a struct, so the caller gets its own copy of the presenter's color; changing that
      // copy has no effect without the setter.
      get
      {
        lock (m_oLock)
        {
          //カルチャ変更
          bool OK = false;
          OK = m_oCultureController.ChangeCurrentThreadCultureToMLCulture();
          try
          {
            return m_oPresenter.MountColor;
          }
          finally
          {
            if (OK)
            {
              //カルチャ復帰
              m_oCultureController.RestoreCurrentThreadCulture();
            }
          }
        }
      }
      // The Color value is copied into the presenter's setter, so later changes to the caller's
      // variable do not reach it.
      set
      {
        lock (m_oLock)
        {
          //カルチャ変更
          bool OK = false;
          OK = m_oCultureController.ChangeCurrentThreadCultureToMLCulture();
          try
          {
            m_oPresenter.MountColor = value;
          }
          finally
          {
            if (OK)
            {
              //カルチャ復帰
              m_oCultureController.RestoreCurrentThreadCulture();
            }
          }
        }
      }
    }

    //台紙枠色
    public Color MountBorderColor
    {
      // As with MountColor, the border color is a value copy returned under the lock.
      get
      {
        lock (m_oLock)
        {
          //カルチャ変更
          bool OK = false;
          OK = m_oCultureController.ChangeCurrentThreadCultureToMLCulture();
          try
          {
            return m_oPresenter.MountBorderColor;
          }
          finally
          {
            if (OK)
            {
              //カルチャ復帰
              m_oCultureController.RestoreCurrentThreadCulture();
            }
          }
        }
      }
      // The new border color is handed to the presenter in the same locked, culture-switched call
      // as the other setters.
      set
      {
        lock (m_oLock)
        {
          //カルチャ変更
          bool OK = false;
          OK = m_oCultureController.ChangeCurrentThreadCultureToMLCulture();
          try
          {
            m_oPresenter.MountBorderColor = value;
          }
          finally
          {
            if (OK)
            {
              //カルチャ復帰
              m_oCultureController.RestoreCurrentThreadCulture();
            }
          }
        }
      }
    }

    //印刷範囲枠表示フラグ
    public bool PrintAreaBorder
    {
      // The flag value comes straight from the presenter.
      get
      {
        lock (m_oLock)
        {
          //カルチャ変更
          bool OK = false;
          OK = m_oCultureController.ChangeCurrentThreadCultureToMLCulture();
          try
          {
            return m_oPresenter.PrintAreaBorder;
          }
          finally
          {
            if (OK)
            {
              //カルチャ復帰
              m_oCultureController.RestoreCurrentThreadCulture();
            }
          }
        }
      }
      // Sets the flag on the presenter; this wrapper triggers no redraw of its own.
      set
      {
        lock (m_oLock)
        {
          //カルチャ変更
          bool OK = false;
          OK = m_oCultureController.ChangeCurrentThreadCultureToMLCulture();
          try
          {
            m_oPresenter.PrintAreaBorder = value;
          }
          finally
          {
            if (OK)
            {
              //カルチャ復帰
              m_oCultureController.RestoreCurrentThreadCulture();
            }
          }
        }
      }
    }

    //ディスプレイ高さ（ピクセル単位）
    public double DisplayHeight
    {
      // Read-only: there is no setter, so callers can only query the height the presenter reports.
      get
      {
        lock (m_oLock)
        {
          //カルチャ変更
          bool OK = false;
          OK = m_oCultureController.ChangeCurrentThreadCultureToMLCulture();
          try
          {
            return m_oPresenter.DisplayHeight;
          }
          finally
          {
            if (OK)
            {
              //カルチャ復帰
              m_oCultureController.RestoreCurrentThreadCulture();
            }
          }
        }
      }
    }

    //ディスプレイ横幅（ピクセル単位）
    public double DisplayWidth
    {
      // Read-only like DisplayHeight; the width comes straight from the presenter.
      get
      {
        lock (m_oLock)
        {
          //カルチャ変更
          bool OK = false;
          OK = m_oCultureController.ChangeCurrentThreadCultureToMLCulture();
          try
          {
            return m_oPresenter.DisplayWidth;
          }
          finally
          {
            if (OK)
            {
              //カルチャ復帰
              m_oCultureController.RestoreCurrentThreadCulture();
            }
          }
        }
      }
    }

    //ページ番号
    public int Page
    {
      // The current page number is read under the lock, so it cannot be read halfway through a
      // Page write on another thread.
      get
      {
        lock (m_oLock)
        {
          //カルチャ変更
          bool OK = false;
          OK = m_oCultureController.ChangeCurrentThreadCultureToMLCulture();
          try
          {
            return m_oPresenter.Page;
          }
          finally
          {
            if (OK)
            {
              //カルチャ復帰
              m_oCultureController.RestoreCurrentThreadCulture();
            }
          }
        }
      }
      // The page number goes through unchanged; this wrapper does no bounds check against
      // PageCount.
      set
      {
        lock (m_oLock)
        {
          //カルチャ変更
          bool OK = false;
          OK = m_oCultureController.ChangeCurrentThreadCultureToMLCulture();
          try
          {
            m_oPresenter.Page = value;
          }
          finally
          {
            if (OK)
            {
              //カルチャ復帰
              m_oCultureController.RestoreCurrentThreadCulture();
            }
          }
        }
      }
    }

    //ページ数
    public int PageCount
    {
      // Read-only; this control offers no way to set the page count.
      get
      {
        lock (m_oLock)
        {
          //カルチャ変更
          bool OK = false;
          OK = m_oCultureController.ChangeCurrentThreadCultureToMLCulture();
          try
          {
            return m_oPresenter.PageCount;
          }
          finally
          {
            if (OK)
            {
              //カルチャ復帰
              m_oCultureController.RestoreCurrentThreadCulture();
            }
          }
        }
      }
    }

    //印字位置調整
    public AlignmentSettings Alignment
    {
      // The AlignmentSettings value is returned exactly as the presenter gives it.
      get
      {
        lock (m_oLock)
        {
          //カルチャ変更
          bool OK = false;
          OK = m_oCultureController.ChangeCurrentThreadCultureToMLCulture();
          try
          {
            return m_oPresenter.Alignment;
          }
          finally
          {
            if (OK)
            {
              //カルチャ復帰
              m_oCultureController.RestoreCurrentThreadCulture();
            }
          }
        }
      }
      // The alignment settings are handed to the presenter as given, with no check here.
      set
      {
        lock (m_oLock)
        {
          //カルチャ変更
          bool OK = false;
          OK = m_oCultureController.ChangeCurrentThreadCultureToMLCulture();
          try
          {
            m_oPresenter.Alignment = value;
          }
          finally
          {
            if (OK)
            {
              //カルチャ復帰
              m_oCultureController.RestoreCurrentThreadCulture();
            }
          }
        }
      }
    }

    //ズーム　0.0 ～ 100.0% で指定 デフォルト = 100.0%
    public double Zoom
    {
      // Returns the presenter's zoom value unchanged under the ML culture.
      get
      {
        lock (m_oLock)
        {
          //カルチャ変更
          bool OK = false;
          OK = m_oCultureController.ChangeCurrentThreadCultureToMLCulture();
          try
          {
            return m_oPresenter.Zoom;
          }
          finally
          {
            if (OK)
            {
              //カルチャ復帰
              m_oCultureController.RestoreCurrentThreadCulture();
            }
          }
        }
      }
      // The value goes to the presenter exactly as given; this wrapper does not check it against
      // the range stated above.
      set
      {
        lock (m_oLock)
        {
          //カルチャ変更
          bool OK = false;
          OK = m_oCultureController.ChangeCurrentThreadCultureToMLCulture();
          try
          {
            m_oPresenter.Zoom = value;
          }
          finally
          {
            if (OK)
            {
              //カルチャ復帰
              m_oCultureController.RestoreCurrentThreadCulture();
            }
          }
        }

      }
    }

    //拡大してストレッチ表示
    public bool Stretch
    {
      // The setter is declared before the getter here. The order has no effect, and both follow
      // the same lock and culture steps.
      set
      {
        lock (m_oLock)
        {
          //カルチャ変更
          bool OK = false;
          OK = m_oCultureController.ChangeCurrentThreadCultureToMLCulture();
          try
          {
            m_oPresenter.Stretch = value;
          }
          finally
          {
            if (OK)
            {
              //カルチャ復帰
              m_oCultureController.RestoreCurrentThreadCulture();
            }
          }
        }
      }
      // Reads the stretch flag from the presenter under the lock.
      get
      {
        lock (m_oLock)
        {
          //カルチャ変更
          bool OK = false;
          OK = m_oCultureController.ChangeCurrentThreadCultureToMLCulture();
          try
          {
            return m_oPresenter.Stretch;
          }
          finally
          {
            if (OK)
            {
              //カルチャ復帰
              m_oCultureController.RestoreCurrentThreadCulture();
            }
          }
        }
      }
    }

    //プレビュー表示時の回転
    public RotationSettings Rotation
    {
      // As with Stretch, the setter comes first; the RotationSettings value goes to the presenter
      // unchanged.
      set
      {
        lock (m_oLock)
        {
          //カルチャ変更
          bool OK = false;
          OK = m_oCultureController.ChangeCurrentThreadCultureToMLCulture();
          try
          {
            m_oPresenter.Rotation = value;
          }
          finally
          {
            if (OK)
            {
              //カルチャ復帰
              m_oCultureController.RestoreCurrentThreadCulture();
            }
          }
        }
      }
      // The rotation is returned exactly as the presenter reports it.
      get
      {
        lock (m_oLock)
        {
          //カルチャ変更
          bool OK = false;
          OK = m_oCultureController.ChangeCurrentThreadCultureToMLCulture();
          try
          {
            return m_oPresenter.Rotation;
          }
          finally
          {
            if (OK)
            {
              //カルチャ復帰
              m_oCultureController.RestoreCurrentThreadCulture();
            }
          }
        }
      }
    }

    //品票上部名称表示フラグ
    public string LayoutNameCaption
    {
      // A string, returned from the presenter unchanged.
      get
      {
        lock (m_oLock)
        {
          //カルチャ変更
          bool OK = false;
          OK = m_oCultureController.ChangeCurrentThreadCultureToMLCulture();
          try
          {
            return m_oPresenter.LayoutNameCaption;
          }
          finally
          {
            if (OK)
            {
              //カルチャ復帰
              m_oCultureController.RestoreCurrentThreadCulture();
            }
          }
        }
      }
      // Passes the caption string straight to the presenter under the ML culture.
      set
      {
        lock (m_oLock)
        {
          //カルチャ変更
          bool OK = false;
          OK = m_oCultureController.ChangeCurrentThreadCultureToMLCulture();
          try
          {
            m_oPresenter.LayoutNameCaption = value;
          }
          finally
          {
            if (OK)
            {
              //カルチャ復帰
              m_oCultureController.RestoreCurrentThreadCulture();
            }
          }
        }
      }
    }

    // 合計数表示フラグ
    public int TotalQtyCaption
    {
      // An int, read from the presenter and returned unchanged after the culture is restored.
      get
      {
        lock (m_oLock)
        {
          //カルチャ変更
          bool OK = false;
          OK = m_oCultureController.ChangeCurrentThreadCultureToMLCulture();
          try
          {
            return m_oPresenter.TotalQtyCaption;
          }
          finally
          {
            if (OK)
            {
              //カルチャ復帰
              m_oCultureController.RestoreCurrentThreadCulture();
            }
          }
        }
      }
      // The int goes to the presenter with no range check in this wrapper.
      set
      {
        lock (m_oLock)
        {
          //カルチャ変更
          bool OK = false;
          OK = m_oCultureController.ChangeCurrentThreadCultureToMLCulture();
          try
          {
            m_oPresenter.TotalQtyCaption = value;
          }
          finally
          {
            if (OK)
            {
              //カルチャ復帰
              m_oCultureController.RestoreCurrentThreadCulture();
            }
          }
        }
      }
    }

    // 課税有無表示フラグ
    public string TaxRate
    {
      // The value is a string, returned from the presenter as is.
      get
      {
        lock (m_oLock)
        {
          //カルチャ変更
          bool OK = false;
          OK = m_oCultureController.ChangeCurrentThreadCultureToMLCulture();
          try
          {
            return m_oPresenter.TaxRate;
          }
          finally
          {
            if (OK)
            {
              //カルチャ復帰
              m_oCultureController.RestoreCurrentThreadCulture();
            }
          }
        }
      }
      // The string goes to the presenter unchanged; no parsing happens here, so culture rules
      // apply only inside the presenter's own handling.
      set
      {
        lock (m_oLock)
        {
          //カルチャ変更
          bool OK = false;
          OK = m_oCultureController.ChangeCurrentThreadCultureToMLCulture();
          try
          {
            m_oPresenter.TaxRate = value;
          }
          finally
          {
            if (OK)
            {
              //カルチャ復帰
              m_oCultureController.RestoreCurrentThreadCulture();
            }
          }
        }
      }
    }

    /// <summary>
    /// Read-only. Even this plain read takes the lock and switches culture, so it waits while
    /// another thread is inside any other call on this control.
    /// </summary>
    public string Version
    {
      get
      {
        lock (m_oLock)
        {
          //カルチャ変更
          bool OK = false;
          OK = m_oCultureController.ChangeCurrentThreadCultureToMLCulture();
          try
          {
            return m_oPresenter.Version;
          }
          finally
          {
            if (OK)
            {
              //カルチャ復帰
              m_oCultureController.RestoreCurrentThreadCulture();
            }
          }
        }

      }
    }

    //プレビューの実行　=====================================================================
    public int Output()
    {
      // A long-running Output holds the instance lock, so other threads calling any member of this
      // control wait until it returns. Monitor locks are reentrant, so a same-thread call back
      // into this control does not block.
      lock (m_oLock)
      {
        //カルチャ変更
        bool OK = false;
        OK = m_oCultureController.ChangeCurrentThreadCultureToMLCulture();
        try
        {
          return m_oPresenter.Output();
        }
        finally
        {
          if (OK)
          {
            //カルチャ復帰
            m_oCultureController.RestoreCurrentThreadCulture();
          }
        }
      }
    }

    //計測のための表示　計測の為に面付数分表示するのみ
    public int OutputHeader()
    {
      // Returns the presenter's int result unchanged, after the culture is restored.
      lock (m_oLock)
      {
        //カルチャ変更
        bool OK = false;
        OK = m_oCultureController.ChangeCurrentThreadCultureToMLCulture();
        try
        {
          return m_oPresenter.OutputHeader();
        }
        finally
        {
          if (OK)
          {
            //カルチャ復帰
            m_oCultureController.RestoreCurrentThreadCulture();
          }
        }
      }
    }

    //計測のための表示　計測の為に面付数分表示するのみ
    public int OutputTail()
    {
      // Same steps as OutputHeader; the int result is returned as the presenter gives it.
      lock (m_oLock)
      {
        //カルチャ変更
        bool OK = false;
        OK = m_oCultureController.ChangeCurrentThreadCultureToMLCulture();
        try
        {
          return m_oPresenter.OutputTail();
        }
        finally
        {
          if (OK)
          {
            //カルチャ復帰
            m_oCultureController.RestoreCurrentThreadCulture();
          }
        }
      }
    }

    //Data URI Scheme データの取得 Base64エンコード済み文字列
    public string ToDataURL(int Format)
    {
      // Format is passed through unchanged, and the returned string is whatever the presenter
      // builds.
      lock (m_oLock)
      {
        //カルチャ変更
        bool OK = false;
        OK = m_oCultureController.ChangeCurrentThreadCultureToMLCulture();
        try
        {
          return m_oPresenter.ToDataURL(Format);
        }
        finally
        {
          if (OK)
          {
            //カルチャ復帰
            m_oCultureController.RestoreCurrentThreadCulture();
          }
        }
      }
    }

    //レイアウトプレビューのクリア 完全に真白の表示領域に戻る機能
    public void Clear()
    {
      // No return value; if the presenter throws, the exception reaches the caller after the
      // culture is restored.
      lock (m_oLock)
      {
        //カルチャ変更
        bool OK = false;
        OK = m_oCultureController.ChangeCurrentThreadCultureToMLCulture();
        try
        {
          m_oPresenter.Clear();
        }
        finally
        {
          if (OK)
          {
            //カルチャ復帰
            m_oCultureController.RestoreCurrentThreadCulture();
          }
        }
      }
    }

    // 振り分けラベルのプレビュー実施の為の自動更新発行

    public void Refresh()
    {
      // Runs the presenter's refresh under the lock, so it cannot overlap a property change or
      // Output made from another thread on this control.
      lock (m_oLock)
      {
        //カルチャ変更
        bool OK = false;
        OK = m_oCultureController.ChangeCurrentThreadCultureToMLCulture();
        try
        {
          m_oPresenter.Refresh();
        }
        finally
        {
          if (OK)
          {
            //カルチャ復帰
            m_oCultureController.RestoreCurrentThreadCulture();
          }
        }
      }
    }

    //　任意フィールド情報の設定
    public int SetPrnDataField(string Name, string Data)
    {
      // Both arguments reach the presenter unchanged, and its int result is returned as is.
      lock (m_oLock)
      {
        //カルチャ変更
        bool OK = false;
        OK = m_oCultureController.ChangeCurrentThreadCultureToMLCulture();
        try
        {
          return m_oPresenter.SetPrnDataField(Name, Data);
        }
        finally
        {
          if (OK)
          {
            //カルチャ復帰
            m_oCultureController.RestoreCurrentThreadCulture();
          }
        }
      }
    }

    // カラー機種フラグを返す (カラー機種の時だけ反応させる)
    public bool IsColorPrinter()
    {
      // The answer comes straight from the presenter under the same lock and culture steps as
      // every other member.
      lock (m_oLock)
      {
        //カルチャ変更
        bool OK = false;
        OK = m_oCultureController.ChangeCurrentThreadCultureToMLCulture();
        try
        {
          return m_oPresenter.IsColorPrinter();
        }
        finally
        {
          if (OK)
          {
            //カルチャ復帰
            m_oCultureController.RestoreCurrentThreadCulture();
          }
        }
      }
    }


  }
}
