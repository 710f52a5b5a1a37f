using System;
using System.Windows;
using System.Management;

namespace SeoComposer
{
    /// <summary>
    /// Holds static references to the application's windows and small helpers shared between them.
    /// </summary>
    static class SeoComposerController
    {
        public static MainWindow mainView;
        public static TermsWindow termsView;
        public static LicenseWindow licenseView;
        public static KeywordWindow keywordView;


        public static void setView(MainWindow mView, KeywordWindow kView, TermsWindow tView, LicenseWindow lView)
        {
            mainView = mView;
            keywordView = kView;
            licenseView = lView;
            termsView = tView;
        }

        public static void ChageView(string[] param)
        {

        }

        /// <summary>
        /// Returns the ProcessorId of the last processor that reports one, or null if none does. A
        /// WMI failure is shown to the user, and null is returned.
        /// </summary>
        public static string GetPCID()
        {
            ManagementObjectSearcher srcDiskId = null;
            ManagementObjectCollection getDiskId = null;
            String diskId = null;

            try
            {
                srcDiskId = new ManagementObjectSearcher("SELECT * FROM Win32_Processor");
                getDiskId = srcDiskId.Get();

                foreach (ManagementObject manage in getDiskId)
                {
                    if (manage["ProcessorId"] != null)
                    {
                        diskId = manage["ProcessorId"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "エラー");
            }

            srcDiskId.Dispose();
            return diskId;
        }

        public static void KillAllWindow()
        {
            if (mainView != null)
            {
                mainView.Close();
            }
        }

        /// <summary>
        /// setView must be called before this, or mainView is null.
        /// </summary>
        public static void UpdateMainStackPanel(SeoComposerModel model)
        {
            mainView.UpdateStackPanel(model);
        }

        /// <summary>
        /// Runs a nested dispatcher loop until the queue reaches ApplicationIdle priority, so
        /// pending rendering and input are processed before returning. If the idle callback has not
        /// run, it is aborted so it cannot end a later frame.
        /// </summary>
        public static void Review()
        {
            System.Windows.Threading.DispatcherFrame frame = new System.Windows.Threading.DispatcherFrame();
            System.Windows.Threading.DispatcherOperation dispatcherOperation = System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, new System.Windows.Threading.DispatcherOperationCallback(obj => ((System.Windows.Threading.DispatcherFrame)obj).Continue = false), frame);

            try
            {
                System.Windows.Threading.Dispatcher.PushFrame(frame); // WPFの場合
            }
            catch { }

            if (dispatcherOperation.Status != System.Windows.Threading.DispatcherOperationStatus.Completed) dispatcherOperation.Abort();
        }
    }
}
