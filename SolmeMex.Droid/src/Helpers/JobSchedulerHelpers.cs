/*
 * Extension on Context that starts a JobInfo.Builder for the given job id, naming the JobService
 * type T through its Java class.
 */
using Android.App.Job;
using Android.Content;

namespace SolmeMex.Droid.Helpers
{
    public static class JobSchedulerHelpers
    {
        public static JobInfo.Builder CreateJobBuilderUsingJobId<T>(this Context context, int jobId) where T : JobService
        {
            var component = new ComponentName(context, Java.Lang.Class.FromType(typeof(T)));
            return new JobInfo.Builder(jobId, component);
        }
    }
}
