// Stand-in for the client library's worker base: runs a job now (Run) or on a background thread (BeginRun),
// then its UI part (_RunAfter) on the UI thread, and reports the end or the failure.
using System;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Extensions.Logging;
using PELDEBEX.Client.Language;
using PELDEBEX.Utils.Common;

namespace PELDEBEX.Library.FormLibrary
{
    public abstract class AsyncWorker<TIn, TOut>
    {
        // isCanceled: true when Cancel() was called during the run.
        public delegate void WorkerCompletedDelegate(object sender, bool isCanceled, TOut result);
        public delegate void WorkerExceptionDelegate(object sender, Exception ex);
        public delegate void WorkerProgressDelegate(object sender, long done, long total, string message);

        public event WorkerCompletedDelegate WorkerCompleted;
        public event WorkerExceptionDelegate WorkerException;
        public event WorkerProgressDelegate WorkerProgress;

        protected ILogger m_logger;

        protected AsyncWorker()
        {
            m_logger = ApplicationLogging.CreateLogger(GetType());
        }

        public TIn Param { get; private set; }

        protected bool IfCancel { get; private set; }

        protected abstract TOut _Run(TIn param);

        protected virtual void _Cancel()
        {
        }

        // Runs on the UI thread after _Run.
        protected virtual TOut _RunAfter(TOut result)
        {
            return result;
        }

        // Runs after _RunAfter; the copy worker base keeps its clipboard data here.
        internal virtual void AfterRun(TOut result)
        {
        }

        public void Cancel()
        {
            IfCancel = true;
            _Cancel();
        }

        protected void OnWorkerProgress(long done, long total, string message)
        {
            WorkerProgress?.Invoke(this, done, total, message);
        }

        // Runs on the caller's thread. showSucceedMessage: no worker here has a success text, so nothing is shown.
        public TOut Run(TIn param, bool showSucceedMessage, bool throwExceptions, IWin32Window owner)
        {
            Param = param;
            IfCancel = false;
            try
            {
                TOut result = _RunAfter(_Run(param));
                AfterRun(result);
                return result;
            }
            catch (Exception ex)
            {
                m_logger.LogError(ex, GetType().Name);
                if (throwExceptions)
                {
                    throw;
                }
                ShowError(owner, ex);
                return default(TOut);
            }
        }

        // Runs _Run on a background thread; _RunAfter and the events run on the owner's UI thread
        // (or the synchronization context of the calling thread).
        public void BeginRun(TIn param, bool showSucceedMessage, bool throwExceptions, IWin32Window owner)
        {
            Param = param;
            IfCancel = false;
            Control control = owner as Control;
            SynchronizationContext context = SynchronizationContext.Current;
            Action<Action> post = a =>
            {
                if (control != null && control.IsHandleCreated)
                {
                    control.BeginInvoke(a);
                }
                else if (context != null)
                {
                    context.Post(s => a(), null);
                }
                else
                {
                    a();
                }
            };
            ThreadPool.QueueUserWorkItem(s =>
            {
                Exception error = null;
                TOut result = default(TOut);
                try
                {
                    result = _Run(param);
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                post(() =>
                {
                    if (error == null)
                    {
                        try
                        {
                            result = _RunAfter(result);
                            AfterRun(result);
                        }
                        catch (Exception ex)
                        {
                            error = ex;
                        }
                    }
                    if (error != null)
                    {
                        m_logger.LogError(error, GetType().Name);
                        if (WorkerException != null)
                        {
                            WorkerException(this, error);
                        }
                        else if (!throwExceptions)
                        {
                            ShowError(owner, error);
                        }
                        return;
                    }
                    WorkerCompleted?.Invoke(this, IfCancel, result);
                });
            });
        }

        private static void ShowError(IWin32Window owner, Exception ex)
        {
            PELDEBEXMessageBox.Show(owner, ex.Message, LanguageService.GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
