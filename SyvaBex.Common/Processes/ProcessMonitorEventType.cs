/*
 * Kinds of event a process monitor reports: started, exited or activity.
 */
namespace SyvaBex.Common.Processes
{
    public enum ProcessMonitorEventType
    {
        Started = 0,
        Exited = 1,
        Activity = 2
    }
}
