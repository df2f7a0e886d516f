// Stand-in for Android.App.Job (Mono.Android): JobScheduler.Schedule creates the job's JobService and calls OnStartJob on
// the UI thread; the job stays in AllPendingJobs, and keeps the device busy, until JobFinished.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Headless;

namespace Android.App.Job
{
    public enum NetworkType { Any = 1 }

    public class JobInfo : Java.Lang.Object
    {
        JobInfo(int id, ComponentName service) { Id = id; Service = service; }
        public int Id { get; }
        public ComponentName Service { get; }

        public class Builder : Java.Lang.Object
        {
            readonly int id;
            readonly ComponentName service;
            public Builder(int jobId, ComponentName jobService) { id = jobId; service = jobService; }
            // The job runs at once: the device's network is the machine's.
            public Builder SetRequiredNetworkType(NetworkType networkType) => this;
            public JobInfo Build() => new JobInfo(id, service);
        }
    }

    public class JobParameters : Java.Lang.Object
    {
        internal JobParameters(JobInfo job, JobService service) { Job = job; Service = service; }
        internal JobInfo Job { get; }
        internal JobService Service { get; }
    }

    public abstract class JobService : Service
    {
        public abstract bool OnStartJob(JobParameters @params);
        public abstract bool OnStopJob(JobParameters @params);
        public void JobFinished(JobParameters @params, bool wantsReschedule) => Device.Jobs.Finished(@params, wantsReschedule);
    }

    public class JobScheduler : Java.Lang.Object
    {
        readonly List<JobInfo> pending = new List<JobInfo>();
        readonly List<JobParameters> running = new List<JobParameters>();
        internal JobScheduler() { }

        public IList<JobInfo> AllPendingJobs { get { lock (pending) return pending.ToList(); } }
        internal bool Busy { get { lock (pending) return running.Count > 0; } }

        // A job with the same id is replaced; OnStartJob returning false finishes the job at once.
        public int Schedule(JobInfo job)
        {
            var service = (JobService)Activator.CreateInstance(job.Service.Type);
            var p = new JobParameters(job, service);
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
            return 1; // RESULT_SUCCESS
        }

        // The finished service's receivers go with it.
        internal void Finished(JobParameters p, bool reschedule)
        {
            lock (Device.Receivers) Device.Receivers.RemoveAll(r => r.Owner == p.Service);
            lock (pending)
            {
                running.Remove(p);
                if (!reschedule) pending.Remove(p.Job);
            }
        }
    }
}
