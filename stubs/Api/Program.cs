// Stand-in for the SolmeMex web API: ASP.NET Core minimal API, in memory, loaded from seed.json at each start;
// the app's ModelHelper shapes, serialized with Newtonsoft.Json; bearer tokens from POST api/account/login,
// checked on every other route (401 otherwise). Routes are those the app calls.
//
// Users in seed.json:  driver / pass1  Dan Driver, every module (CarWashLocationId 1, images required)
//                      washer / pass2  Wendy Washer, car wash and worksheets only (CarWashLocationId 2)
//
// Run:  dotnet run --project stubs/Api -- [--urls http://127.0.0.1:5080] [--seed FILE]
//   seed: --seed, else SOLMEMEX_SEED, else the seed.json built beside the program (stubs/Api/seed.json);
//   storage: SOLMEMEX_STORAGE (default UseDevelopmentStorage=true: Azurite on 127.0.0.1:10000). On start the
//   container `data` (public read for blobs) is created there and each "seed-images/<file>" the seed names is
//   uploaded and answered as its blob address; unreachable storage is logged and the API goes on.
// New records take their ids from one counter starting at 1000.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SolmeMex.Api;
using static SolmeMex.Droid.Helpers.ModelHelper;

var builder = WebApplication.CreateBuilder(args);
if (string.IsNullOrEmpty(builder.Configuration["urls"])) builder.WebHost.UseUrls("http://127.0.0.1:5080");
builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
var app = builder.Build();
var storage = Environment.GetEnvironmentVariable("SOLMEMEX_STORAGE");
var db = Store.Load(Path.GetFullPath(app.Configuration["seed"] ?? Environment.GetEnvironmentVariable("SOLMEMEX_SEED") ?? Path.Combine(AppContext.BaseDirectory, "seed.json")),
    string.IsNullOrEmpty(storage) ? "UseDevelopmentStorage=true" : storage, app.Logger);

// "//api/x" (a base address ending in '/' joined to "/api/x") is "/api/x"; then the bearer token.
app.Use(async (ctx, next) =>
{
    ctx.Request.Path = Regex.Replace(ctx.Request.Path.Value ?? "", "/{2,}", "/");
    if (!ctx.Request.Path.Equals("/api/account/login", StringComparison.OrdinalIgnoreCase))
    {
        var auth = ctx.Request.Headers.Authorization.ToString();
        (User User, DateTime Until) session = default;
        lock (db) if (auth.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase)) db.Tokens.TryGetValue(auth.Substring(7).Trim(), out session);
        if (session.User == null || session.Until < DateTime.Now) { ctx.Response.StatusCode = 401; return; }
        ctx.Items["user"] = session.User;
    }
    await next();
});
app.UseRouting();

// Each handler runs under the store's lock and answers an IResult, or an object sent as JSON.
void On(string verb, string route, Func<Call, object> handle) => app.MapMethods(route, new[] { verb }, async (HttpContext ctx) =>
{
    string body;
    using (var reader = new StreamReader(ctx.Request.Body)) body = await reader.ReadToEndAsync();
    try { lock (db) { var res = handle(new Call(ctx, body)); return res as IResult ?? Store.Json(res); } }
    catch (JsonException e) { return Results.BadRequest(e.Message); }
});
IResult Bad(string why) => Results.BadRequest(why);

On("POST", "api/account/login", c =>
{
    var login = c.Read<User>();
    var user = db.Users.FirstOrDefault(u => login != null && string.Equals(u.Username, login.Username?.Trim(), StringComparison.OrdinalIgnoreCase) && u.Password == login.Password);
    if (user == null) return Results.Unauthorized();
    var token = Guid.NewGuid().ToString("N");
    var until = DateTime.Now.AddDays(1);
    db.Tokens[token] = (user, until);
    var data = db.UserData(user);
    Store.Fill(data);
    return new LoginResponse { access_token = token, token_type = "bearer", expires_in = 86400, tokenExpires = until.ToString("yyyy-MM-ddTHH:mm:ss"), userdata = JsonConvert.SerializeObject(data) };
});

// Job tracker: the JT routes that change a job answer the whole pending list.
object Pending() => db.JtJobs.Where(j => !j.IsDeleted && j.JtStatus != JtStatus.Completed && j.JtStatus != JtStatus.Canceled && j.JtStatus != JtStatus.Invoiced).ToList();
object OnJob(int id, Action<JtJobs> change)
{
    var job = db.JtJobs.FirstOrDefault(j => j.Id == id);
    if (job == null) return Results.NotFound("no job " + id);
    change(job);
    return Pending();
}
JtAsset NewJtAsset(JtAsset a) { a.Id = db.NewId(); a.FileName ??= Path.GetFileName(a.EndPoint?.Split('?')[0]); a.FileType ??= Store.ContentType(a.EndPoint ?? ""); return a; }
On("GET", "api/jt/getdata", c => new LoginData { Modules = db.JtModules, Locations = db.JtLocations, Services = db.JtServices });
On("GET", "api/jt/getpendingdata", c => Pending());
On("POST", "api/jt/addnote", c => string.IsNullOrWhiteSpace(c.Q("note")) ? Bad("no note")
    : OnJob(c.Int("id"), j => j.Notes.Add(new JtNote { Id = db.NewId(), CreatedAt = DateTime.Now, Note = c.Q("note"), Header = Store.Name(c.User) })));
On("POST", "api/jt/addservices", c =>
{
    var m = c.Read<JobHelper>();
    if (m?.Services == null || m.Services.Count == 0) return Bad("no services");
    return OnJob(m.Id, j => j.Services.AddRange(m.Services.Select(s => new JtJobServices
    {
        Id = db.NewId(), Name = s.Name, Description = s.Description, OpsPrice = s.OpsPrice, CusPrice = s.CusPrice,
        JtLocationId = s.Location?.Id ?? j.Location?.Id ?? 0, JtCustomerId = j.Location?.Customer?.Id ?? 0,
    })));
});
On("POST", "api/jt/addsignature", c =>
{
    var m = c.Read<JobHelper>();
    if (string.IsNullOrEmpty(m?.Signature?.Endpoint)) return Bad("no signature");
    return OnJob(m.Id, j => { m.Signature.Id = db.NewId(); j.Signature = m.Signature; });
});
// Body: the job with its Id and Audit ({"Id": 2, "Audit": {"Answers": [...]}}); or ?id= with a JtAudit or a list of answers.
On("POST", "api/jt/addaudit", c =>
{
    var t = c.Read<JToken>();
    var audit = t is JArray list ? new JtAudit { Answers = list.ToObject<System.Collections.Generic.List<JtAuditAnswers>>() } : (t?["Audit"] ?? t)?.ToObject<JtAudit>();
    var id = c.Int("id") != 0 ? c.Int("id") : (int?)(t as JObject)?["Id"] ?? (int?)(t as JObject)?["jobId"] ?? 0;
    if (audit?.Answers == null) return Bad("no audit answers");
    audit.Id = db.NewId();
    audit.Answers.ForEach(a => a.Id = db.NewId());
    return OnJob(id, j => j.Audit = audit);
});
On("POST", "api/jt/addimages", c =>
{
    var m = c.Read<JobHelper>();
    if (m?.Images == null || m.Images.Count == 0) return Bad("no images");
    return OnJob(m.Id, j => j.Images.AddRange(m.Images.Select(NewJtAsset)));
});
On("POST", "api/jt/adddiagram", c =>
{
    var m = c.Read<DiagramHelper>();
    if (m?.Diagram == null) return Bad("no diagram");
    m.Diagram.Id = db.NewId();
    foreach (var p in m.Diagram.Points ?? new System.Collections.Generic.List<JtPoint>()) { p.Id = db.NewId(); p.Images?.ForEach(a => NewJtAsset(a)); }
    return OnJob(m.jobId, j => j.Diagram = m.Diagram);
});

// Car wash: PUT answers the new wash's id.
object OnWash(int id, Func<CarWash, object> act) { var w = db.CarWashes.FirstOrDefault(x => x.CarWashId == id); return w == null ? Results.NotFound("no car wash " + id) : act(w); }
On("GET", "api/carwash", c => db.CarWashes.Where(w => w.CustomerId == c.CustomerId).OrderByDescending(w => w.CreatedAt).ToList());
On("PUT", "api/carwash", c =>
{
    var m = c.Read<CarWash>();
    if (string.IsNullOrWhiteSpace(m?.Vehicle?.CarReg)) return Bad("no registration");
    m.Vehicle.VehiclesId = db.NewId();
    var w = new CarWash
    {
        CarWashId = db.NewId(), CreatedAt = DateTime.Now, Notes = m.Notes, Client = m.Client, AddedBy = Store.Name(c.User), Vehicle = m.Vehicle,
        Code = db.FindCode(m.Code?.CodeId), Images = new(), LocationId = m.LocationId, CustomerId = c.CustomerId, UserId = c.User.UserId,
    };
    db.CarWashes.Add(w);
    return w.CarWashId;
});
On("POST", "api/carwash/images", c => string.IsNullOrEmpty(c.Q("url")) ? Bad("no url") : OnWash(c.Int("id"), w => { w.Images.Add(db.NewAsset(c.Q("url"), c.Q("state"))); return w; }));
On("POST", "api/carwash", c => OnWash(c.Read<CarWash>()?.CarWashId ?? 0, w =>
{
    if (w.CompletedAt == null) { w.CompletedAt = DateTime.Now; w.TimeTaken = (int)(w.CompletedAt.Value - w.CreatedAt).TotalMinutes; }
    return w;
}));
On("POST", "api/carwash/remove", c => OnWash(c.Int("id"), w => { w.Notes = c.Q("note"); db.CarWashes.Remove(w); return w; }));

// Worksheets: each route answers the worksheet.
object OnSheet(WorksheetHelper m, Func<Worksheet, object> act)
{
    var id = m == null ? 0 : m.WorksheetId != 0 ? m.WorksheetId : m.Worksheet?.WorksheetId ?? 0;
    var w = db.Worksheets.FirstOrDefault(x => x.WorksheetId == id);
    return w == null ? Results.NotFound("no worksheet " + id) : act(w);
}
On("GET", "api/worksheet", c => db.Worksheets.Where(w => w.AssignedTo == null || w.AssignedTo.UserId == c.User.UserId).ToList());
On("POST", "api/worksheet", c =>
{
    var m = c.Read<WorksheetHelper>();
    return m?.Worksheet == null ? Bad("no worksheet") : OnSheet(m, w =>
    {
        var n = m.Worksheet;
        (w.Description, w.Customer, w.Address, w.Equipment, w.JobType, w.TravelTime, w.PO, w.Reference) = (n.Description, n.Customer, n.Address, n.Equipment, n.JobType, n.TravelTime, n.PO, n.Reference);
        (w.StartTime, w.FinishTime, w.NextService) = (n.StartTime, n.FinishTime, n.NextService);
        return w;
    });
});
On("POST", "api/worksheet/complete", c => OnSheet(c.Read<WorksheetHelper>(), w => { w.Status = WorksheetStatus.Completed; w.Completed ??= DateTime.Now; return w; }));
On("PUT", "api/worksheet/labour", c =>
{
    var m = c.Read<WorksheetHelper>();
    if (string.IsNullOrWhiteSpace(m?.Labour?.Description)) return Bad("no labour description");
    return OnSheet(m, w =>
    {
        var l = m.Labour;
        (l.LabourId, l.CreatedAt) = (db.NewId(), DateTime.Now);
        l.Parts?.ForEach(p => p.PartsId = db.NewId());
        l.Images?.ForEach(a => db.Keep(a));
        w.Labours.Add(l);
        return w;
    });
});
On("PUT", "api/worksheet/signature", c =>
{
    var m = c.Read<WorksheetHelper>();
    var signatures = m?.Signature != null ? new() { m.Signature } : m?.Signatures;
    if (signatures == null || signatures.Count == 0 || signatures.Any(s => string.IsNullOrEmpty(s.Endpoint))) return Bad("no signature");
    return OnSheet(m, w =>
    {
        foreach (var s in signatures) { s.SignatureId = db.NewId(); w.Signatures.RemoveAll(x => x.Type == s.Type); w.Signatures.Add(s); }
        return w;
    });
});

// Tasks: a check goes into the task's movement, at the position the app sends.
On("GET", "api/task", c => db.Tasks.Where(t => t.AssignedTo == null || t.AssignedTo.UserId == c.User.UserId).ToList());
On("POST", "api/task/update", c =>
{
    var m = c.Read<TaskHelper>();
    var task = db.Tasks.FirstOrDefault(t => t.TasksId == (m?.Task?.TasksId ?? 0));
    if (task == null) return Results.NotFound("no task");
    if (m.Check == null) return Bad("no check");
    var k = m.Check;
    (k.FleetMovementCheckId, k.CreatedAt, k.Latitude, k.Longitude) = (db.NewId(), DateTime.Now, (decimal)m.Latitude, (decimal)m.Longitude);
    k.Images?.ForEach(a => db.Keep(a));
    task.Movement ??= new FleetMovements { FleetMovementsId = db.NewId(), CreatedAt = DateTime.Now };
    (task.Movement.Checks ??= new()).Add(k);
    if (task.Status == TaskStatus.New) (task.Status, task.StartedAt) = (TaskStatus.Pending, DateTime.Now);
    return task;
});

// Movements between linked sites.
object OnMove(int id, Func<Movements, object> act) { var mv = db.Movements.FirstOrDefault(x => x.MovementsId == id); return mv == null ? Results.NotFound("no movement " + id) : act(mv); }
On("GET", "api/sites", c => db.Sites);
On("GET", "api/movements", c => db.Movements.Where(m => m.UserId == c.User.UserId).OrderByDescending(m => m.CreatedAt).ToList());
On("PUT", "api/movements", c =>
{
    var m = c.Read<MovementsHelper>();
    var from = db.Sites.FirstOrDefault(s => s.SiteId == m?.SiteFromId);
    var to = db.Sites.FirstOrDefault(s => s.SiteId == m?.SiteToId);
    if (from == null || to == null) return Bad("unknown site");
    if (!from.LinkedSites.Any(l => l.isActive && l.LinkedSiteId == to.SiteId)) return Bad(from.Name + " has no link to " + to.Name);
    if (string.IsNullOrWhiteSpace(m.Movement?.Identyfier)) return Bad("no registration");
    var mv = new Movements
    {
        MovementsId = db.NewId(), Identyfier = m.Movement.Identyfier.Trim().ToUpperInvariant(), Notes = m.Movement.Notes, AddedBy = Store.Name(c.User),
        SiteFrom = from, SiteTo = to, SiteFromStr = from.Name, SiteToStr = to.Name, MovementStatus = MovementStatus.New, CreatedAt = DateTime.Now,
        Code = int.TryParse(m.CodeId, out var code) ? db.FindCode(code) : null, Images = new(), MovementChecks = new(), CustomerId = c.CustomerId, UserId = c.User.UserId,
    };
    db.Movements.Add(mv);
    return mv;
});
On("POST", "api/movements", c =>
{
    var m = c.Read<MovementsHelper>();
    return OnMove(m?.Movement?.MovementsId ?? 0, mv =>
    {
        var checks = mv.SiteFrom?.Checks ?? new SiteChecks();
        if (checks.isMileage && !int.TryParse(m.Mileage, out _)) return Bad("mileage required");
        if (checks.isFuelLevel && !float.TryParse(m.FuelLevel, out _)) return Bad("fuel level required");
        if (!string.IsNullOrEmpty(m.Mileage) || !string.IsNullOrEmpty(m.FuelLevel))
            mv.MovementChecks.Add(new MovementCheck
            {
                MovementCheckId = db.NewId(), State = MovementCheckState.After,
                Mileage = int.TryParse(m.Mileage, out var miles) ? miles : 0, FuelLevel = float.TryParse(m.FuelLevel, out var fuel) ? fuel : 0,
            });
        (mv.MovementStatus, mv.CompletedAt) = (MovementStatus.Completed, DateTime.Now);
        return mv;
    });
});
On("POST", "api/movements/cancel", c => OnMove(c.Read<MovementsHelper>()?.Movement?.MovementsId ?? 0, mv => { db.Movements.Remove(mv); return mv; }));
// Body: the movement (or a MovementsHelper holding it) with MovementsId and SignatureUrl, and optionally Signature {Name, Endpoint}.
On("POST", "api/movements/signature", c =>
{
    var t = c.Read<JToken>();
    var posted = (t?["Movement"] as JObject ?? t as JObject)?.ToObject<Movements>();
    var url = posted?.SignatureUrl ?? posted?.Signature?.Endpoint;
    if (string.IsNullOrEmpty(url)) return Bad("no signature");
    return OnMove(posted.MovementsId, mv =>
    {
        mv.SignatureUrl = url;
        if (posted.Signature != null) { posted.Signature.SignatureId = db.NewId(); posted.Signature.Endpoint ??= url; mv.Signature = posted.Signature; }
        return mv;
    });
});
On("POST", "api/movements/images", c => string.IsNullOrEmpty(c.Q("url")) ? Bad("no url") : OnMove(c.Int("id"), mv => { mv.Images.Add(db.NewAsset(c.Q("url"), c.Q("state"))); return mv; }));

// Handover, forms, stock.
On("GET", "api/handover", c => db.Handovers.Where(h => h.Customer == null || h.Customer.CustomerId == c.CustomerId).OrderByDescending(h => h.CreatedAt).ToList());
On("GET", "api/forms", c => db.Forms.Where(f => f.isActive).ToList());
On("GET", "api/stock", c => db.Stock.Where(s => c.Q("locationId") == "" || s.LocationId == c.Int("locationId")).OrderByDescending(s => s.CreatedAt).ToList());
// Body: a Stock with Vehicle.CarReg, LocationId, Code.CodeId, Client.ClientId and Notes; answers the new stock's id.
On("PUT", "api/stock", c =>
{
    var m = c.Read<Stock>();
    if (string.IsNullOrWhiteSpace(m?.Vehicle?.CarReg)) return Bad("no registration");
    if (!db.Locations.Any(l => l.LocationId == m.LocationId)) return Bad("unknown location " + m.LocationId);
    m.Vehicle.VehiclesId = db.NewId();
    m.Vehicle.CarReg = m.Vehicle.CarReg.Trim().ToUpperInvariant();
    var s = new Stock
    {
        StockId = db.NewId(), CreatedAt = DateTime.Now, Notes = m.Notes, AddedBy = Store.Name(c.User), SignatureUser = m.SignatureUser, SignatureCustomer = m.SignatureCustomer,
        Vehicle = m.Vehicle, Code = db.FindCode(m.Code?.CodeId), Images = new(), LocationId = m.LocationId, Client = db.Clients.FirstOrDefault(x => x.ClientId == m.Client?.ClientId),
    };
    db.Stock.Add(s);
    return s.StockId;
});
On("POST", "api/stock/images", c =>
{
    var s = db.Stock.FirstOrDefault(x => x.StockId == c.Int("id"));
    if (s == null) return Results.NotFound("no stock " + c.Int("id"));
    if (string.IsNullOrEmpty(c.Q("url"))) return Bad("no url");
    s.Images.Add(db.NewAsset(c.Q("url"), c.Q("state")));
    return s;
});

app.Run();

class Call
{
    private readonly HttpContext http;
    private readonly string body;
    public Call(HttpContext http, string body) { this.http = http; this.body = body; }
    public User User => (User)http.Items["user"];
    public int CustomerId => User.Customer?.CustomerId ?? 0;
    public string Q(string key) => http.Request.Query[key].ToString();
    public int Int(string key) => int.TryParse(Q(key), out var i) ? i : 0;
    public T Read<T>() => string.IsNullOrWhiteSpace(body) ? default : JsonConvert.DeserializeObject<T>(body);
}
