// Stand-in for the SolmeMex web API: its in-memory data, loaded from seed.json at each start, and the blob
// container `data` that the seed's images are uploaded to.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;
using Microsoft.WindowsAzure.Storage.RetryPolicies;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SolmeMex.Droid.Helpers;
using static SolmeMex.Droid.Helpers.ModelHelper;

namespace SolmeMex.Api
{
    public class Store
    {
        // Each user carries its own Customer (same CustomerId), whose CustomerSettings are the modules that user sees.
        public List<User> Users { get; set; }
        public List<Location> Locations { get; set; }
        public List<FleetType> FleetTypes { get; set; }
        public List<Client> Clients { get; set; }
        public List<JtCustomer> JtCustomers { get; set; }
        public List<JtLocation> JtLocations { get; set; }
        public List<JtServices> JtServices { get; set; }
        public List<JtModules> JtModules { get; set; }
        public List<JtJobs> JtJobs { get; set; }
        public List<CarWash> CarWashes { get; set; }
        public List<Worksheet> Worksheets { get; set; }
        public List<Tasks> Tasks { get; set; }
        public List<Site> Sites { get; set; }
        public List<Movements> Movements { get; set; }
        public List<Handover> Handovers { get; set; }
        public List<Form> Forms { get; set; }
        public List<Stock> Stock { get; set; }

        public readonly Dictionary<string, (User User, DateTime Until)> Tokens = new Dictionary<string, (User, DateTime)>();
        private int lastId = 999;
        public int NewId() => ++lastId;

        // Reads the seed; every string "seed-images/<file>" in it is uploaded to the container and becomes the blob's address.
        // References written as ids in the seed ({"Id": 2}, {"SiteId": 1}, {"CodeId": 3}, ...) become the seeded objects.
        public static Store Load(string seedPath, string storage, ILogger log)
        {
            var json = JObject.Parse(File.ReadAllText(seedPath));
            var client = CloudStorageAccount.Parse(storage).CreateCloudBlobClient();
            client.DefaultRequestOptions = new BlobRequestOptions { RetryPolicy = new NoRetry(), MaximumExecutionTime = TimeSpan.FromSeconds(10) };
            var container = client.GetContainerReference("data");
            var images = new Dictionary<string, string>();
            foreach (var v in json.Descendants().OfType<JValue>().Where(v => v.Value is string s && s.StartsWith("seed-images/")).ToList())
            {
                var name = Path.GetFileName((string)v.Value);
                images[name] = Path.Combine(Path.GetDirectoryName(seedPath), (string)v.Value);
                v.Value = container.GetBlockBlobReference(name).Uri.ToString();
            }
            Upload(container, images, log);

            var db = json.ToObject<Store>();
            var codes = db.Locations.SelectMany(l => l.Zones ?? new List<Zone>()).SelectMany(z => z.Codes ?? new List<Code>()).ToList();
            db.JtLocations.ForEach(l => l.Customer = Ref(db.JtCustomers, l.Customer, c => c.Id));
            db.JtServices.ForEach(s => s.Location = Ref(db.JtLocations, s.Location, l => l.Id));
            db.JtModules.ForEach(m => m.JtCustomer = Ref(db.JtCustomers, m.JtCustomer, c => c.Id));
            db.JtJobs.ForEach(j => j.Location = Ref(db.JtLocations, j.Location, l => l.Id));
            db.CarWashes.ForEach(w => w.Code = Ref(codes, w.Code, c => c.CodeId));
            db.Stock.ForEach(s => { s.Code = Ref(codes, s.Code, c => c.CodeId); s.Client = Ref(db.Clients, s.Client, c => c.ClientId); });
            foreach (var m in db.Movements)
            {
                m.SiteFrom = Ref(db.Sites, m.SiteFrom, s => s.SiteId); m.SiteFromStr = m.SiteFrom?.Name;
                m.SiteTo = Ref(db.Sites, m.SiteTo, s => s.SiteId); m.SiteToStr = m.SiteTo?.Name;
            }
            Fill(db);
            log.LogInformation("Seed {seed}: {users} users, {images} images", seedPath, db.Users.Count, images.Count);
            return db;
        }

        private static T Ref<T>(List<T> list, T stub, Func<T, int> id) where T : class =>
            stub == null ? null : list.FirstOrDefault(x => id(x) == id(stub)) ?? stub;

        private static void Upload(CloudBlobContainer container, Dictionary<string, string> images, ILogger log)
        {
            for (int attempt = 1; ; attempt++)
            {
                try
                {
                    container.CreateIfNotExistsAsync(BlobContainerPublicAccessType.Blob, null, null).GetAwaiter().GetResult();
                    container.SetPermissionsAsync(new BlobContainerPermissions { PublicAccess = BlobContainerPublicAccessType.Blob }).GetAwaiter().GetResult();
                    foreach (var image in images)
                    {
                        var blob = container.GetBlockBlobReference(image.Key);
                        blob.Properties.ContentType = ContentType(image.Key);
                        blob.UploadFromFileAsync(image.Value).GetAwaiter().GetResult();
                    }
                    log.LogInformation("Blob container {uri} ready, {count} seed images uploaded", container.Uri, images.Count);
                    return;
                }
                catch (Exception e) when (attempt < 3) { log.LogInformation("Storage not ready ({msg}), retrying", e.Message); Thread.Sleep(1000); }
                catch (Exception e) { log.LogWarning("Storage {uri} not reachable, going on without it: {msg}", container.Uri, e.Message); return; }
            }
        }

        public static string ContentType(string name)
        {
            switch (Path.GetExtension(name.Split('?')[0]).ToLowerInvariant())
            {
                case ".png": return "image/png";
                case ".jpg": case ".jpeg": return "image/jpeg";
                case ".mp4": return "video/mp4";
                default: return "application/octet-stream";
            }
        }

        // Sets every null List<> of the app's model classes to an empty list, as the real API answers them.
        public static void Fill(object o, HashSet<object> seen = null)
        {
            if (o == null) return;
            seen = seen ?? new HashSet<object>(ReferenceEqualityComparer.Instance);
            if (o is IList list) { foreach (var x in list) Fill(x, seen); return; }
            var t = o.GetType();
            if ((t.DeclaringType != typeof(ModelHelper) && t != typeof(Store)) || t.IsEnum || !seen.Add(o)) return;
            foreach (var p in t.GetProperties().Where(p => p.CanWrite && p.GetIndexParameters().Length == 0))
            {
                var v = p.GetValue(o);
                if (v == null && p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(List<>))
                    p.SetValue(o, v = Activator.CreateInstance(p.PropertyType));
                Fill(v, seen);
            }
        }

        public static IResult Json(object o)
        {
            Fill(o);
            return Results.Content(JsonConvert.SerializeObject(o), "application/json");
        }

        public UserDataResponse UserData(User u) => new UserDataResponse
        {
            Customer = u.Customer?.Name, User = Name(u), UserId = u.UserId, Role = u.AccountType,
            UserSettings = u.Settings, CustomerSettings = u.Customer?.CustomerSettings,
            Locations = Locations, FleetType = FleetTypes, Clients = Clients,
        };

        public static string Name(User u) => (u.FirstName + " " + u.LastName).Trim();

        public Code FindCode(int? id) => Locations.SelectMany(l => l.Zones).SelectMany(z => z.Codes).FirstOrDefault(c => c.CodeId == id);

        // An uploaded file's address as an Asset: state "Before"/"After" or 0/1 (else Before).
        public Asset NewAsset(string url, string state) => Keep(new Asset
        {
            EndPoint = url, ImgState = Enum.TryParse(state, true, out ImgState s) && Enum.IsDefined(s) ? s : ImgState.Before,
        });

        public Asset Keep(Asset a)
        {
            a.AssetId = NewId();
            a.FileName ??= Path.GetFileName(a.EndPoint?.Split('?')[0]);
            a.FileType ??= ContentType(a.EndPoint ?? "");
            return a;
        }
    }
}
