/*
 * Public entry point that picks the 32- or 64-bit implementation once from the process bitness and
 * sends every property call through execute. execute serializes all calls behind one lock. Unless
 * the app setting EnableCalculationWithTimeout is false, it runs the call on a native thread that
 * is terminated after the timeout. The worker's result or exception is captured in shared locals
 * and surfaced on the caller's thread, and a timeout becomes a ReflibTimeoutException.
 */
using System;
using System.Configuration;
using System.Diagnostics.CodeAnalysis;
using Caldedex.Vap.Reflib.Exceptions;
using Caldedex.Vap.Reflib.Pinvoke;

namespace Caldedex.Vap.Reflib
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public static class ReflibAny
    {
        /// <summary>
        /// Read once when the type initializes. Initialize and every property method branch on it,
        /// so all calls in a process go to the same implementation.
        /// </summary>
        private static readonly bool Is64bit = Environment.Is64BitProcess;
        
        /// <summary>
        /// In milliseconds. The wait adds 100, giving 30100 ms, and the timeout message reports
        /// 30000 / 1000 = 30 seconds.
        /// </summary>
        private const int TaskExecutionTimeout = 30000;

        /// <summary>
        /// Initialize reflib via refrigerant lib. For debugging purpose, this is separate from Refrigerant constructor.
        /// </summary>
        public static void Initialize(string refPath)
        {
            // Sends the path to the same implementation that the property methods later call.
            if (Is64bit)
                Reflib64.Initialize(refPath);
            else
                Reflib32.Initialize(refPath);
        }

        /// <summary>
        /// One lock shared by every property method, so the native libraries are entered by one
        /// thread at a time. A call that times out holds the lock for about 30.1 s, and all other
        /// callers wait during that time.
        /// </summary>
        private static volatile object executeLock = new object();

        /// <summary>
        /// Execute action directly or, if calculation with timeout is enabled, in a worker thread.
        /// </summary>
        private static double execute(Func<double> func)
        {
            // Read on every call. A missing setting counts as "True", so the timeout path is the
            // default. A value other than true or false (case-insensitive) makes Convert.ToBoolean
            // throw FormatException before the lock is taken.
            var isEnableCalculationWithTimeout = Convert.ToBoolean(ConfigurationManager.AppSettings["EnableCalculationWithTimeout"] ?? Boolean.TrueString);
            lock (executeLock)
            {
                return isEnableCalculationWithTimeout
                    ? executeWithTimeout(func)
                    : func();
            }
        }

        /// <summary>
        /// Runs func on a separate native thread and waits for it with a timeout. A nullable result
        /// is used so that a genuine 0.0 can be told apart from "no result yet"; for example, func
        /// returning 0.0 sets result to 0.0, not null, and counts as success.
        /// </summary>
        private static double executeWithTimeout(Func<double> func)
        {
            double? result = null;
            Exception threadException = null;
            // Catches every exception inside the worker, because an unhandled exception on a
            // thread would end the process. The exception is handed back through threadException
            // instead.
            Action taskAction = () =>
            {
                try
                {
                    result = func();
                }
                catch (Exception ex)
                {
                    threadException = ex;
                }
            };

            // The delegate is marshalled to a native function pointer and used as the thread's
            // start routine. Creation flags of 0 start the thread immediately.
            IntPtr thread = WindowsSystemServices.CreateThread(
                IntPtr.Zero,
                IntPtr.Zero,
                taskAction,
                IntPtr.Zero,
                0, out int threadId);

            // Returns when the thread ends or the wait expires. Its return value is not examined;
            // the captured result and threadException decide the outcome.
            WindowsSystemServices.WaitForSingleObject(thread, TaskExecutionTimeout + 100); // extra 100 ms for thread switching
            // If neither field is set, the worker is assumed to be still running and is killed
            // without unwinding, so it runs no finally blocks.
            if (threadException == null && result == null)
                WindowsSystemServices.TerminateThread(thread, 0);
            // Keeps the delegate, and with it the native thunk, reachable until after the wait, so
            // the GC cannot collect it while the native thread may still be running through it.
            GC.KeepAlive(taskAction);
            WindowsSystemServices.CloseHandle(thread);

            // Rethrows the worker's exception object on the calling thread, so callers see the
            // original exception type.
            if (threadException != null)
                throw threadException;

            // Reached only when the worker neither returned nor threw within the wait.
            if (result == null)
                throw new ReflibTimeoutException($"Execution of thread {threadId} timed out after {TaskExecutionTimeout / 1000} seconds");

            return (double)result;
        }

        public static double ILK_h_V(string refrigerant, double to, double po) =>
            execute(() =>
                Is64bit
                    ? Reflib64.ILK_h_V(refrigerant, to, po)
                    : Reflib32.ILK_h_V(refrigerant, to, po)
            );

        public static double ILK_V_V(string refrigerant, double to, double po) =>
            execute(() =>
                Is64bit
                    ? Reflib64.ILK_V_V(refrigerant, to, po)
                    : Reflib32.ILK_V_V(refrigerant, to, po)
            );

        public static double ILK_t_B(string refrigerant, double p) =>
            execute(() =>
                Is64bit
                    ? Reflib64.ILK_t_B(refrigerant, p)
                    : Reflib32.ILK_t_B(refrigerant, p)
            );

        public static double ILK_p_D(string refrigerant, double tc) =>
            execute(() =>
                Is64bit
                    ? Reflib64.ILK_p_D(refrigerant, tc)
                    : Reflib32.ILK_p_D(refrigerant, tc)
            );

        public static double ILK_p_B(string refrigerant, double tc) =>
            execute(() =>
                Is64bit
                    ? Reflib64.ILK_p_B(refrigerant, tc)
                    : Reflib32.ILK_p_B(refrigerant, tc)
            );

        public static double ILK_t_D(string refrigerant, double p) =>
            execute(() =>
                Is64bit
                    ? Reflib64.ILK_t_D(refrigerant, p)
                    : Reflib32.ILK_t_D(refrigerant, p)
            );

        public static double ILK_pc(string refrigerant) =>
            execute(() =>
                Is64bit
                    ? Reflib64.ILK_pc(refrigerant)
                    : Reflib32.ILK_pc(refrigerant)
            );

        public static double ILK_h_V_v(string refrigerant, double tc2, double vc2u) =>
            execute(() =>
                Is64bit
                    ? Reflib64.ILK_h_V_v(refrigerant, tc2, vc2u)
                    : Reflib32.ILK_h_V_v(refrigerant, tc2, vc2u)
            );
        
        public static double ILK_V_LPT(string refrigerant, double tc2, double pHD) =>
            execute(() =>
                Is64bit
                    ? Reflib64.ILK_V_LPT(refrigerant, tc2, pHD)
                    : Reflib32.ILK_V_LPT(refrigerant, tc2, pHD)
            );

        public static double ILK_V_PT(string refrigerant, double t, double p) =>
            execute(() =>
                Is64bit
                    ? Reflib64.ILK_V_PT(refrigerant, t, p)
                    : Reflib32.ILK_V_PT(refrigerant, t, p)
            );

        public static double ILK_h_L(string refrigerant, double tc2) =>
            execute(() =>
                Is64bit
                    ? Reflib64.ILK_h_L(refrigerant, tc2)
                    : Reflib32.ILK_h_L(refrigerant, tc2)
            );

        public static double ILK_F_Entha(string refrigerant, double pc, double hv2) =>
            execute(() =>
                Is64bit
                    ? Reflib64.ILK_F_Entha(refrigerant, pc, hv2)
                    : Reflib32.ILK_F_Entha(refrigerant, pc, hv2)
            );
        
        public static double ILK_F_Entro(string refrigerant, double p, double s) =>
            execute(() =>
                Is64bit
                    ? Reflib64.ILK_F_Entro(refrigerant, p, s)
                    : Reflib32.ILK_F_Entro(refrigerant, p, s)
            );

        public static double ILK_h_Tv(string refrigerant, double tc2, double v) =>
            execute(() =>
                Is64bit
                    ? Reflib64.ILK_h_Tv(refrigerant, tc2, v)
                    : Reflib32.ILK_h_Tv(refrigerant, tc2, v)
            );

        public static double ILK_h_Tp(string refrigerant, double t, double p) =>
            execute(() =>
                Is64bit
                    ? Reflib64.ILK_h_Tp(refrigerant, t, p)
                    : Reflib32.ILK_h_Tp(refrigerant, t, p)
            );

        public static double ILK_T_ph(string refrigerant, double p, double h) =>
            execute(() =>
                Is64bit
                    ? Reflib64.ILK_T_ph(refrigerant, p, h)
                    : Reflib32.ILK_T_ph(refrigerant, p, h)
            );
        
        public static double ILK_T_ps(string refrigerant, double p, double s) =>
            execute(() =>
                Is64bit
                    ? Reflib64.ILK_T_ps(refrigerant, p, s)
                    : Reflib32.ILK_T_ps(refrigerant, p, s)
            );

        public static double ILK_s_Tp(string refrigerant, double t, double p) =>
            execute(() =>
                Is64bit
                    ? Reflib64.ILK_s_Tp(refrigerant, t, p)
                    : Reflib32.ILK_s_Tp(refrigerant, t, p)
            );
    }
}
