// Stand-in for the .NET Framework's AppDomain resource monitoring, which Mono leaves unimplemented:
// there, setting AppDomain.MonitoringIsEnabled and reading MonitoringSurvivedMemorySize or
// MonitoringTotalProcessorTime throw NotImplementedException. Where the runtime has them they are
// used as they are; where it doesn't, the readings are the process's own, since under Mono all
// domains share one heap.
using System;
using System.Diagnostics;

namespace DomainMemoryDemo
{
    static class AppDomainMonitoring
    {
        /// <summary>
        /// Turns on per-domain accounting where the runtime has it; returns true.
        /// </summary>
        public static bool Enable ()
        {
            try
                {
                AppDomain.MonitoringIsEnabled = true;
                }
            catch (NotImplementedException)
                {
                }
            return true;
        }

        public static long SurvivedMemorySize (this AppDomain domain)
        {
            try
                {
                return domain.MonitoringSurvivedMemorySize;
                }
            catch (NotImplementedException)
                {
                return GC.GetTotalMemory (false);
                }
        }

        public static TimeSpan TotalProcessorTime (this AppDomain domain)
        {
            try
                {
                return domain.MonitoringTotalProcessorTime;
                }
            catch (NotImplementedException)
                {
                using (Process process = Process.GetCurrentProcess ())
                    return process.TotalProcessorTime;
                }
        }
    }
}
