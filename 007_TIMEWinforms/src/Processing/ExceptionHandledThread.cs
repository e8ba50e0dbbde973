/*
 * Wraps a ThreadStart so that an exception thrown by the work, or raised through
 * Application.ThreadException while it runs, is shown in an error popup. ProgressDialog passes an
 * instance's start method to a new Thread. A ThreadAbortException caused by the dialog's abort is
 * only recorded in exceptionHandled and never shown.
 */
using System;
using System.Windows.Forms;
using System.Threading;

namespace TIME.Winforms.Processing
{

    /// <summary>
    /// Class written to be used with the ProgressDialog progress window,
    /// This allows the handling of exceptions inside a new thread,
    /// common to winforms, which have no exception handler
    /// with which to call to report exceptions
    /// </summary>
    public class ExceptionHandledThread
    {

        #region Fields

        private ThreadStart _actualWork;
        /// <summary>
        /// True when the work ended by abort or after an error was shown; stays false after normal
        /// completion.
        /// </summary>
        public bool exceptionHandled;
        #endregion Fields

        /// <summary>
        /// Initialises the object instance with the work to be handled
        /// </summary>
        /// <param name="actualWork">The work cited above</param>
        public ExceptionHandledThread(ThreadStart actualWork)
        {
            _actualWork = actualWork;
        }

        /// <summary>
        /// Method for starting the work
        /// </summary>
        public void start()
        {
            // Subscribes on each call to start, so exceptions reported to the Windows Forms
            // handler also reach the popup.
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException); // Handle forms MessageBox.Show etc error reporting
            try
            {
                _actualWork.Invoke(); // Handle C# try catch errors
            }
            catch (ThreadAbortException)
            {
                exceptionHandled = true;
                // Do nothing, the ProgressForm will kill this all off
            }
            catch (Exception e)
            {
                dealWithException(e);
            }
        }

        /// <summary>
        /// Called when an unhandled Windows Forms thread exception occurs
        /// </summary>
        private void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            dealWithException(e.Exception);
        }

        /// <summary>
        /// Called when a thread exception received from elsewhere is to
        /// be dealt with
        /// </summary>
        /// <param name="e">The exception to be dealt with</param>
        public void dealWithException(Exception e)
        {
            // Aborts are filtered here as well, since the ThreadException route does not pass
            // through the catch blocks in start.
            if (!(e is ThreadAbortException))
            {
                ErrorForm.PopupErrorForm("Error", e);
                exceptionHandled = true;
            }
        }

    }
}
