/*
 * Checks DatabaseService directly, without the device. Each test gets a fresh database because
 * xUnit builds a new instance for every test, and the constructor points HOME and
 * XDG_DOCUMENTS_DIR at a new temporary directory before it creates the service. The tests cover
 * the car wash, car wash job, error, damage and diagram tables. Most of them check how the Synced
 * flag moves rows from the plain getters to the synced ones.
 */
using System;
using System.IO;
using System.Linq;
using SolmeMex.Droid.Repositories;
using Xunit;
using static SolmeMex.Droid.Repositories.DatabaseService;

namespace SolmeMexDroid.Tests
{
    // The local database, on a Tortador.db under a temporary HOME.
    [Collection("home")]
    public class DatabaseServiceTests : IDisposable
    {
        private readonly string _home = Directory.CreateTempSubdirectory("solmemex-db").FullName;
        /// <summary>
        /// The old values are kept so Dispose can restore these process-wide variables. A null
        /// value unsets the variable again.
        /// </summary>
        private readonly string _oldHome = Environment.GetEnvironmentVariable("HOME");
        private readonly string _oldDocuments = Environment.GetEnvironmentVariable("XDG_DOCUMENTS_DIR");
        private readonly DatabaseService _db;

        /// <summary>
        /// Both variables are set before the service is built. Tests in the "home" collection run
        /// one at a time, so no other test sees these variables changed.
        /// </summary>
        public DatabaseServiceTests()
        {
            Environment.SetEnvironmentVariable("HOME", _home);
            Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", _home);
            _db = new DatabaseService();
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("HOME", _oldHome);
            Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", _oldDocuments);
        }

        [Fact]
        public void CarWashEntriesAreKeptUntilSyncedAndRemoved()
        {
            Assert.True(_db.AddNewCarWash(new CarWashHelper { VehicleReg = "AB12 CDE", CreatedAt = DateTime.Now }).Status);
            Assert.True(_db.AddNewCarWash(new CarWashHelper { VehicleReg = "XY34 ZZZ", CreatedAt = DateTime.Now }).Status);
            // CheckCarWash is true for an open entry with that registration and false for a
            // registration not stored.
            Assert.True(_db.CheckCarWash("AB12 CDE"));
            Assert.False(_db.CheckCarWash("NOPE"));

            var wash = _db.GetCarWashes().Single(x => x.VehicleReg == "AB12 CDE");
            wash.Synced = true;
            wash.SyncedCarWashId = 41;
            wash.Images = "[]";
            Assert.True(_db.UpdateCarWash(wash).Status);

            // a synced entry no longer blocks a new one with the same registration
            Assert.False(_db.CheckCarWash("AB12 CDE"));
            // A synced entry drops out of GetCarWashes and shows only in GetSyncedCarWashes, with
            // its server id kept. GetCarWash by id still returns it with its Images.
            Assert.Equal(new[] { "XY34 ZZZ" }, _db.GetCarWashes().Select(x => x.VehicleReg));
            var synced = _db.GetSyncedCarWashes().Single();
            Assert.Equal(41, synced.SyncedCarWashId);
            Assert.Equal("[]", _db.GetCarWash(synced.Id).Images);

            // RemoveSyncedCarWashes is given the entry's id and returns a response with Status,
            // while RemoveCarWash returns a plain bool.
            Assert.True(_db.RemoveSyncedCarWashes(synced.Id).Status);
            Assert.Empty(_db.GetSyncedCarWashes());
            Assert.True(_db.RemoveCarWash(_db.GetCarWashes().Single().Id));
            Assert.Empty(_db.GetCarWashes());
        }

        [Fact]
        public void UpdatingAMissingCarWashFails()
        {
            _db.GetCarWashes();
            // An id that no row has gives Status false and a message, rather than an exception.
            var response = _db.UpdateCarWash(new CarWashHelper { Id = 99 });
            Assert.False(response.Status);
            Assert.NotNull(response.Message);
        }

        [Fact]
        public void CarWashJobsTableKeepsImagesAndSyncState()
        {
            Assert.True(_db.AddCarWashJob(7, "[\"a.jpg\"]").Status);
            Assert.True(_db.AddCarWashJob(8, "[]").Status);
            var job = _db.GetCarWashJobs().Single(x => x.CarWashId == 7);
            Assert.Equal("[\"a.jpg\"]", job.Images);
            job.Synced = true;
            Assert.True(_db.UpdateCarWashJob(job).Status);
            // Job 7, now synced, shows only in GetSyncedCarWashJobs, while the unsynced job 8
            // shows only in GetCarWashJobs.
            Assert.Equal(new[] { 7 }, _db.GetSyncedCarWashJobs().Select(x => x.CarWashId));
            Assert.Equal(new[] { 8 }, _db.GetCarWashJobs().Select(x => x.CarWashId));
            Assert.True(_db.RemoveCarWashJobs(job.Id).Status);
            Assert.Empty(_db.GetSyncedCarWashJobs());
        }

        [Fact]
        public void ErrorLogKeepsMessagesWithTheirTime()
        {
            // One second earlier than now, as a margin for the stored times.
            var before = DateTime.Now.AddSeconds(-1);
            Assert.True(_db.AddError("first").Status);
            Assert.True(_db.AddError("second").Status);
            var errors = _db.GetErrors();
            // Errors come back in the order they were added.
            Assert.Equal(new[] { "first", "second" }, errors.Select(x => x.Message));
            Assert.All(errors, e => Assert.True(e.CreatedAt >= before));
        }

        [Fact]
        public void DamageAndDiagramJobsAreKeptAndUpdated()
        {
            Assert.True(_db.AddDamageJob(new DamageTable { JobId = 3, Images = "[]" }).Status);
            var damage = _db.GetDamages().Single();
            damage.Synced = true;
            Assert.True(_db.UpdateDamage(damage).Status);
            // Setting Synced hides a damage row from GetDamages, just as RemoveDamage does by
            // deleting it.
            Assert.Empty(_db.GetDamages());
            Assert.True(_db.AddDamageJob(new DamageTable { JobId = 4, Images = "[]" }).Status);
            Assert.True(_db.RemoveDamage(_db.GetDamages().Single().Id).Status);
            Assert.Empty(_db.GetDamages());

            Assert.True(_db.AddDiagramJob(new DiagramTable { EntryId = 5, Diagram = "d.png" }).Status);
            var diagram = _db.GetDiagramJobs().Single();
            diagram.Synced = true;
            Assert.True(_db.UpdateDiagramJob(diagram).Status);
            Assert.Empty(_db.GetDiagramJobs());
        }
    }
}
