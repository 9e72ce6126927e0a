/*
 * Provides process-wide helpers for forcing garbage collection and for pumping the WPF dispatcher
 * of the current thread. The two collection modes are each configured once: the first Set call
 * wins, and later calls return without changes. The forced mode collects on every Execute call
 * when enabled, optionally only above a working-set size in megabytes. The once-only mode collects
 * a single time until IsRunOnlyOnceGcCollect is cleared. The pumping helpers push nested
 * dispatcher frames so queued messages run, and they swallow any exception.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Interop;
using System.Windows.Forms;


namespace TELRIVIA.MLV5  {
    /// <summary>
    /// システムのリソースに関係するメソッドを提供するクラスライブラリー。
    /// </summary>
    static class LibSystemResource {

        /// <summary>
        /// Guards only the "has been configured" checks and the writes made by the Set methods.
        /// </summary>
        private static readonly object SyncObject = new object();
        private static readonly int GcCollectForcedThresholdDefaultValue = 0;
        private static readonly int GcCollectForcedThresholdMinValue = 0;
        /// <summary>
        /// Thresholds are in megabytes; anything outside 0..2048 falls back to the default of 0.
        /// </summary>
        private static readonly int GcCollectForcedThresholdMaxValue = 2048;
        /// <summary>
        /// Set once by SetGcCollectForcedThreshold; until then ExecuteGcCollectForced does nothing.
        /// </summary>
        private static bool IsSetGcCollectForced = false;
        private static bool IsEnableGcCollectForced = false;
        private static int GcCollectForcedThreshold = GcCollectForcedThresholdDefaultValue;
        private static bool IsSetOnlyOnceGcCollect = false;
        private static bool IsEnableOnlyOnceGcCollect = false;
        /// <summary>
        /// Records whether the once-only collection already ran; the public property allows
        /// resetting it so it can run again.
        /// </summary>
        private static bool bIsRunOnlyOnceGcCollect = false;

        /// <summary>
        /// 一度だけガベージコレクト処理を実行されたかの判断情報を取得・設定します。
        /// </summary>
        public static bool IsRunOnlyOnceGcCollect {
            get { return bIsRunOnlyOnceGcCollect; }
            set { bIsRunOnlyOnceGcCollect = value; }
        }

        /// <summary>
        /// ガベージコレクテッド強制処理に伴う特性条件を設定します。
        /// </summary>
        /// <param name="IsEnable">高精度化を行うかどうかの情報を指定します</param>
        /// <param name="Threshold">高精度化を行うしきい値をMB単位で指定します。高精度遅延機能を行わない場合は0を指定</param>
        public static void SetGcCollectForcedThreshold(bool IsEnable, int Threshold) {
            lock (SyncObject) {
                // First call wins: once configured, later calls cannot change the enable flag or
                // the threshold.
                if (IsSetGcCollectForced) {
                    return;
                }

                IsEnableGcCollectForced = IsEnable;
                // Example: 3000 or -1 gives 0 (no memory check), while 512 is kept as is.
                if ((Threshold < GcCollectForcedThresholdMinValue) || (GcCollectForcedThresholdMaxValue < Threshold)) {
                    GcCollectForcedThreshold = GcCollectForcedThresholdDefaultValue;
                }
                else {
                    GcCollectForcedThreshold = Threshold;
                }

                IsSetGcCollectForced = true;
            }
        }

        /// <summary>
        /// ガベージコレクテッド強制処理を実行します。
        /// </summary>
        public static void ExecuteGcCollectForced() {

            lock (SyncObject) {
                if (!IsSetGcCollectForced) {
                    return;
                }
            }

            if (!IsEnableGcCollectForced) {
                return;
            }

            // A threshold of 0 skips the memory check, so every call collects while the mode is
            // enabled.
            if (0 < GcCollectForcedThreshold) {
                System.Diagnostics.Process process = System.Diagnostics.Process.GetCurrentProcess();
                // Integer division truncates: a working set of 1,572,864,000 bytes gives 1500 MB.
                // With a threshold of 512 that collects, while 400 MB returns early.
                Int64 mb = process.WorkingSet64 / 1024 / 1024;
                if (mb < GcCollectForcedThreshold) {
                    return;
                }
            }

            ExecuteGCCollect();
        }

        /// <summary>
        /// 一度だけだけのガベージコレクテッド処理に伴う特性条件を設定します。
        /// </summary>
        /// <param name="IsEnable">高精度化を行うかどうかの情報を指定します</param>
        public static void SetOnlyOnceGcCollect(bool IsEnable) {
            lock (SyncObject) {
                // Like the forced mode, only the first configuration is kept.
                if (IsSetOnlyOnceGcCollect) {
                    return;
                }
                IsEnableOnlyOnceGcCollect = IsEnable;
                IsSetOnlyOnceGcCollect = true;
            }
        }

        /// <summary>
        /// 一度だけのガベージコレクテッド処理を実行します。
        /// </summary>
        public static void ExecuteOnlyOnceGcCollect() {

            lock (SyncObject) {
                if (!IsSetOnlyOnceGcCollect) {
                    return;
                }
            }

            // After the first collection the flag blocks further runs until IsRunOnlyOnceGcCollect
            // is set back to false.
            if (IsEnableOnlyOnceGcCollect && !bIsRunOnlyOnceGcCollect) {
                ExecuteGCCollect();
                bIsRunOnlyOnceGcCollect = true;
            }
        }

        /// <summary>
        /// ユーザーインターフェースを保持するスレッドの実行が中断している場合に、他のメソッドをブロックしないメッセージ ループ中を処理可能にします。
        /// </summary>
        public static void ReleaseUIElementOnBackgroundSTA() {
            // Exceptions from pumping are discarded, so the caller continues even if no dispatcher
            // can run on this thread.
            try {
                DoEvents();
            }
            catch {
            }
        }

        /// <summary>
        /// 明示的にスレッドを終了する。
        /// </summary>
        public static void NotifyEndOfBackgroundSTA() {
            try {
                // The shutdown is queued at SystemIdle, the lowest priority, so work already
                // queued on this thread's dispatcher runs first; Run then pumps until the shutdown
                // executes and returns.
                System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvokeShutdown(DispatcherPriority.SystemIdle);
                System.Windows.Threading.Dispatcher.Run();
            }
            catch {
            }
        }

        /// <summary>
        /// ユーザーインターフェースを保持する明示的な回数だけの周回処理を実行します。
        /// </summary>
        /// <param name="count">周回する回数</param>
        public static void PumpMessage(int count = 1) {
            try {
                // Each pass processes the messages queued at or above Background priority; with
                // count 0 or less nothing happens.
                for (int idx = 0; idx < count; idx++) {
                    DoEvents();
                }
            }
            catch {
            }
        }

        //--------------------------------------------------------------------------
        // プライベートメソッド
        //--------------------------------------------------------------------------

        private static void DoEvents() {
            var frame = new DispatcherFrame();
            // ExitFrames is queued at Background priority, below input and rendering, so pending
            // higher-priority work runs before the frame is told to stop.
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(ExitFrames), frame);
            // PushFrame blocks here in a nested loop until ExitFrames sets Continue to false.
            Dispatcher.PushFrame(frame);
        }

        /// <summary>
        /// Ends the nested loop started by DoEvents by clearing Continue on the frame passed as the
        /// operation's argument.
        /// </summary>
        private static object ExitFrames(object f) {
            ((DispatcherFrame)f).Continue = false;
            return null;
        }

        private static void ExecuteGCCollect() {
            // The first collection queues unreachable objects that have finalizers. Waiting lets
            // those finalizers run, and the second collection reclaims the objects they released.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }

    }
}
