// Stand-in for Android.App.Job (Mono.Android): JobScheduler.Schedule creates the job's JobService and calls OnStartJob on
// the UI thread; the job stays in AllPendingJobs, and keeps the device busy, until JobFinished.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Headless;

namespace Android.App.Job
{
    public enum NetworkType { None = 0, Any = 1 }

    public class JobInfo : Java.Lang.Object
    {
        JobInfo(int id, ComponentName service, NetworkType network) { Id = id; Service = service; NetworkType = network; }
        public int Id { get; }
        public ComponentName Service { get; }
        public NetworkType NetworkType { get; }

        public class Builder : Java.Lang.Object
        {
            readonly int id;
            readonly ComponentName service;
            NetworkType network;
            public Builder(int jobId, ComponentName jobService) { id = jobId; service = jobService; }
            public Builder SetRequiredNetworkType(NetworkType networkType) { network = networkType; return this; }
            public JobInfo Build() => new JobInfo(id, service, network);
        }
    }

    public class JobParameters : Java.Lang.Object
    {
        internal JobParameters(JobInfo job) { Job = job; }
        internal JobInfo Job { get; }
        public int JobId => Job.Id;
    }

    public abstract class JobService : Service
    {
        public abstract bool OnStartJob(JobParameters @params);
        public abstract bool OnStopJob(JobParameters @params);
        public void JobFinished(JobParameters @params, bool wantsReschedule) => Device.Jobs.Finished(@params, wantsReschedule);
    }

    public class JobScheduler : Java.Lang.Object
    {
        public const int ResultSuccess = 1;
        readonly List<JobInfo> pending = new List<JobInfo>();
        readonly List<JobParameters> running = new List<JobParameters>();
        internal JobScheduler() { }

        public IList<JobInfo> AllPendingJobs { get { lock (pending) return pending.ToList(); } }
        internal bool Busy { get { lock (pending) return running.Count > 0; } }

        // A job with the same id is replaced; OnStartJob returning false finishes the job at once.
        public int Schedule(JobInfo job)
        {
            var service = (JobService)Activator.CreateInstance(job.Service.Type);
            var p = new JobParameters(job);
            lock (pending)
            {
                pending.RemoveAll(j => j.Id == job.Id);
                pending.Add(job);
                running.Add(p);
            }
            Device.Post(() =>
            {
                var more = false;
                try { more = service.OnStartJob(p); }
                finally { if (!more) Finished(p, false); }
            });
            return ResultSuccess;
        }

        internal void Finished(JobParameters p, bool reschedule)
        {
            lock (pending)
            {
                running.Remove(p);
                if (!reschedule) pending.Remove(p.Job);
            }
        }
    }
}
