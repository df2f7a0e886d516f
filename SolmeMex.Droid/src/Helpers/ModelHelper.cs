/*
 * Holds the data shapes used by the Droid project: entity classes marked with sqlite-net
 * attributes, carrier classes named with Helper, Response or Data that bundle an entity with ids
 * or coordinates, and enums for statuses and levels. Every type is nested inside ModelHelper, so
 * callers reach them as ModelHelper.Tasks, ModelHelper.Fleet and so on. Entities point to one
 * another through object and list properties, for example a Tasks holds a Code, a FleetMovements
 * and lists of Asset and Steps. No type declares a method, so every rule here lives in the
 * property types, their nullability and their attributes.
 */
using System;
using System.Collections.Generic;
using SQLite;

namespace SolmeMex.Droid.Helpers
{
    /// <summary>
    /// Has no fields or methods of its own and serves only as the enclosing scope for the nested
    /// types below.
    /// </summary>
    public class ModelHelper
    {
        /// <summary>
        /// Bundles either one task or a list of tasks with the user id, a position and travel
        /// figures; it carries no key attribute, so it is shaped as a carrier rather than a table
        /// row.
        /// </summary>
        public class TaskHelper
        {
            public Tasks Task { get; set; }
            public List<Tasks> Tasks { get; set; }
            public int UserId { get; set; }
            /// <summary>
            /// Latitude and Longitude are double here but decimal on FleetMovements and
            /// FleetMovementCheck, so copying between them needs an explicit cast in either
            /// direction, such as (decimal)Latitude.
            /// </summary>
            public double Latitude { get; set; }
            public double Longitude { get; set; }
            /// <summary>
            /// Uses the same three travel properties as FleetMovements: a decimal distance and two
            /// text values for time, which nothing in this class parses.
            /// </summary>
            public decimal TravelDistance { get; set; }
            public string TravelTime { get; set; }
            public string TravelArrivalTime { get; set; }
            /// <summary>
            /// Carries a single check, whereas FleetMovements keeps a list of them in Checks.
            /// </summary>
            public FleetMovementCheck Check { get; set; }
        }
        /// <summary>
        /// Has the same eight descriptive properties as Vehicles but no key attribute, and its id
        /// is named VehicleDataId, so a copy that matches properties by name fills everything
        /// except the id.
        /// </summary>
        public class VehicleData
        {
            public int VehicleDataId { get; set; }
            public string Make { get; set; }
            public string Model { get; set; }
            public string CarReg { get; set; }
            public string BodyStyle { get; set; }
            public string Colour { get; set; }
            /// <summary>
            /// Doors and Gears are text rather than numbers, here and on Vehicles.
            /// </summary>
            public string Doors { get; set; }
            public string FuelType { get; set; }
            public string Gears { get; set; }
        }
        /// <summary>
        /// Property names follow the OAuth 2.0 token response fields access_token, token_type and
        /// expires_in; renaming them in C# style would stop a deserializer that matches by name
        /// from filling them.
        /// </summary>
        public class LoginResponse
        {
            public string access_token { get; set; }
            public string token_type { get; set; }
            /// <summary>
            /// In an OAuth 2.0 token response expires_in is a lifetime in seconds, for example 3600
            /// for one hour; tokenExpires holds a separate text value.
            /// </summary>
            public int expires_in { get; set; }
            /// <summary>
            /// Kept as raw text, not as a typed object, so its contents must be deserialized
            /// separately before use.
            /// </summary>
            public string userdata { get; set; }
            public string tokenExpires { get; set; }
        }
        /// <summary>
        /// Carries customer and user as plain strings next to the numeric UserId, the role, both
        /// settings objects and three lists.
        /// </summary>
        public class UserDataResponse
        {
            public string Customer { get; set; }
            public string User { get; set; }
            public int UserId { get; set; }
            /// <summary>
            /// An unset Role holds the enum's default, its first member God with value 0.
            /// </summary>
            public AccountType Role { get; set; }

            public UserSettings UserSettings { get; set; }
            public CustomerSettings CustomerSettings { get; set; }

            /// <summary>
            /// None of the lists is initialised, so each is null until assigned and code that
            /// iterates them has to check for null first.
            /// </summary>
            public List<Location> Locations { get; set; }
            public List<FleetType> FleetType { get; set; }
            public List<Client> Clients { get; set; }
        }
        public class UserSettings
        {
            /// <summary>
            /// PrimaryKey with AutoIncrement makes sqlite-net leave the key out of an insert and
            /// write the id the database assigns back into the property; every entity below follows
            /// the same pattern.
            /// </summary>
            [PrimaryKey]
            [AutoIncrement]
            public int UserSettingsId { get; set; }

            public bool isNumberPlateRead { get; set; }
            /// <summary>
            /// isPlateCountry is a string, not a flag, despite the is prefix.
            /// </summary>
            public string isPlateCountry { get; set; }

            /// <summary>
            /// Width, height and quality are plain ints with no range enforced here, while
            /// CameraOrientation is text.
            /// </summary>
            public int CameraWidth { get; set; }
            public int CameraHeight { get; set; }
            public int CameraQuality { get; set; }
            public string CameraOrientation { get; set; }

            public bool isStockSignatureRequired { get; set; }
            /// <summary>
            /// Refers to a car wash location by int id rather than by object.
            /// </summary>
            public int CarWashLocationId { get; set; }

            public bool isImageRequired { get; set; }
            public bool isJtOtherCustomerAllow { get; set; }

            /// <summary>
            /// A single string for further settings; this class imposes no format on it.
            /// </summary>
            public string ExtraSettings { get; set; }

        }
        /// <summary>
        /// Holds a customer's account state, user and worker limits and one flag per module; each
        /// flag is an independent bool, so any combination can be on at once.
        /// </summary>
        public class CustomerSettings
        {
            [PrimaryKey]
            [AutoIncrement]
            public int CustomerSettingsId { get; set; }
            public bool IsActive { get; set; }
            /// <summary>
            /// CreatedAt is not nullable and reads as DateTime.MinValue when never set, whereas
            /// LastPaid and ActiveUntil are nullable and use null for no value.
            /// </summary>
            public DateTime CreatedAt { get; set; }
            public DateTime? LastPaid { get; set; }
            public bool FreeService { get; set; }

            public string QrIdentyfier { get; set; }

            /// <summary>
            /// AllowedUsers and AllowedWorkers are plain ints; zero is a valid value and this class
            /// gives it no special meaning.
            /// </summary>
            public int AllowedUsers { get; set; }
            public int AllowedWorkers { get; set; }
            /// <summary>
            /// WorkerNoRangeMin, WorkerNoRangeMax and WorkerNoRangePrefix are three independent
            /// properties that this class does not relate to one another.
            /// </summary>
            public int WorkerNoRangeMin { get; set; }
            public int WorkerNoRangeMax { get; set; }
            public string WorkerNoRangePrefix { get; set; }
            public bool AutoEmailWorkers { get; set; }
            public bool isModuleFleet { get; set; }
            public bool isModuleTask { get; set; }
            public bool isModuleStock { get; set; }
            public bool isModuleWorksheet { get; set; }
            public bool isModuleForms { get; set; }
            public bool isModuleHandover { get; set; }
            public bool isModuleMovements { get; set; }
            public bool isModuleCarWash { get; set; }
            public bool isModuleDamage { get; set; }
            public bool isModuleJobTracker { get; set; }
            /// <summary>
            /// The two lookup flags are read the same way as the module flags above, as plain bools
            /// that default to false.
            /// </summary>
            public bool isDvlaLookupEnabled { get; set; }
            public bool isGMapsLookupEnabled { get; set; }
            public bool isStockClientVisable { get; set; }
            public DateTime? ActiveUntil { get; set; }
        }
        public class Customer
        {
            [PrimaryKey]
            [AutoIncrement]
            public int CustomerId { get; set; }
            /// <summary>
            /// Indexed makes sqlite-net create an index on Name when it creates the table; it
            /// speeds lookups by name but does not make names unique.
            /// </summary>
            [Indexed]
            public string Name { get; set; }
            public string Address { get; set; }
            public string PostCode { get; set; }
            /// <summary>
            /// The virtual keyword on this and the other navigation properties only lets a subclass
            /// override the property; the class itself adds no loading logic.
            /// </summary>
            public virtual CustomerSettings CustomerSettings { get; set; }
        }

        /// <summary>
        /// Location owns Zones and each Zone owns Codes, giving the chain Location, Zone, Code;
        /// RequiredSteps holds Steps attached to the location.
        /// </summary>
        public class Location
        {
            [PrimaryKey]
            [AutoIncrement]
            public int LocationId { get; set; }
            public string Name { get; set; }
            public string QrCode { get; set; }
            /// <summary>
            /// isActive, isMain and isClients are separate flags, so any mix of them can be true at
            /// once.
            /// </summary>
            public bool isActive { get; set; }
            public bool isMain { get; set; }
            public bool isClients { get; set; }

            public virtual Customer Customer { get; set; }

            public List<Steps> RequiredSteps { get; set; }

            public virtual List<Zone> Zones { get; set; }
        }
        /// <summary>
        /// Points back to its location only through the int LocationId while Location points down
        /// through its Zones list, so moving a zone means updating both sides.
        /// </summary>
        public class Zone
        {
            [PrimaryKey]
            [AutoIncrement]
            public int ZoneId { get; set; }
            public string Name { get; set; }
            public string QrCode { get; set; }
            public bool isActive { get; set; }
            public int LocationId { get; set; }
            public virtual List<Code> Codes { get; set; }
        }
        /// <summary>
        /// Position is an int and Ratio is text; Status uses StepStatus and defaults to New (0).
        /// </summary>
        public class Steps
        {
            [PrimaryKey]
            [AutoIncrement]
            public int StepsId { get; set; }
            public string Name { get; set; }
            public string Description { get; set; }
            public string Ratio { get; set; }
            public int Position { get; set; }
            public StepStatus Status { get; set; }

            /// <summary>
            /// OverlayImage and Image are two separate Asset references, each null until set.
            /// </summary>
            public virtual Asset OverlayImage { get; set; }
            public virtual Asset Image { get; set; }
        }
        /// <summary>
        /// Describes a stored file entirely with strings, so FileSize is text rather than a number;
        /// ImgState defaults to Before (0).
        /// </summary>
        public class Asset
        {
            [PrimaryKey]
            [AutoIncrement]
            public int AssetId { get; set; }
            public string FileName { get; set; }
            public string EndPoint { get; set; }
            public string FileType { get; set; }
            public string FileSize { get; set; }
            public ImgState ImgState { get; set; }

        }

        /// <summary>
        /// Carries a Fleet with LocationId, CodeId and ClientId as strings, while the entity
        /// classes key those records by int, so the strings have to be parsed, which fails on
        /// non-numeric text, before they can be matched.
        /// </summary>
        public class FleetHelper
        {
            public Fleet Fleet { get; set; }
            public string FleetType { get; set; }
            public string VehicleLocation { get; set; }
            public int UserId { get; set; }
            public string LocationId { get; set; }
            public string CodeId { get; set; }
            public string ClientId { get; set; }
        }

        /// <summary>
        /// Marks removal with the isDeleted flag while the record itself is kept, and ties a fleet
        /// entry to its type, vehicle, assigned user, documents, activities, movements and current
        /// zone.
        /// </summary>
        public class Fleet
        {
            [PrimaryKey]
            [AutoIncrement]
            public int FleetId { get; set; }
            /// <summary>
            /// Type, Vehicle, Assigned and CurrentZone are single references that stay null until
            /// set.
            /// </summary>
            public virtual FleetType Type { get; set; }
            public virtual Vehicles Vehicle { get; set; }
            public User Assigned { get; set; }
            public bool isDeleted { get; set; }
            public virtual List<Asset> Documents { get; set; }

            public virtual List<FleetActivity> Activities { get; set; }
            public virtual List<FleetMovements> Movements { get; set; }
            public virtual Zone CurrentZone { get; set; }
            public string Comments { get; set; }

        }
        /// <summary>
        /// Type holds the type name as text, and Customer ties each fleet type to one customer.
        /// </summary>
        public class FleetType
        {
            [PrimaryKey]
            [AutoIncrement]
            public int FleetTypeId { get; set; }
            public string Type { get; set; }
            public virtual Customer Customer { get; set; }
        }
        /// <summary>
        /// Records one vehicle journey with start, end and current positions, timing, checks and
        /// the users who requested and were assigned it.
        /// </summary>
        public class FleetMovements
        {
            [PrimaryKey]
            [AutoIncrement]
            public int FleetMovementsId { get; set; }
            /// <summary>
            /// CreatedAt always has a value, while RequestedDateTime is null when no time was
            /// requested.
            /// </summary>
            public DateTime CreatedAt { get; set; }
            public DateTime? RequestedDateTime { get; set; }

            public string VehicleIdentyfier { get; set; }
            public string AddressStart { get; set; }
            public string PostcodeStart { get; set; }
            public string AddressEnd { get; set; }
            public string PostcodeEnd { get; set; }
            /// <summary>
            /// Coordinates are decimal, so a value such as 51.507351 is kept exactly in base ten,
            /// unlike double.
            /// </summary>
            public decimal LongitudeStart { get; set; }
            public decimal LatitudeStart { get; set; }
            public decimal LongitudeEnd { get; set; }
            public decimal LatitudeEnd { get; set; }
            public decimal LongitudeCurrent { get; set; }
            public decimal LatitudeCurrent { get; set; }
            /// <summary>
            /// Time taken appears three ways, as the int TimeTaken and as the text values
            /// TimeTakenPrediction and TimeTakenString; none is derived from another here.
            /// </summary>
            public int TimeTaken { get; set; }
            public string TimeTakenPrediction { get; set; }
            public string Notes { get; set; }
            public string ContactDetails { get; set; }
            /// <summary>
            /// isCompleted and isRequested are independent flags, so both can be true at once.
            /// </summary>
            public bool isCompleted { get; set; }
            public bool isRequested { get; set; }
            public string Signature { get; set; }

            public Vehicles Vehicle { get; set; }
            /// <summary>
            /// Each movement can hold several checks, one per CheckTime value or more.
            /// </summary>
            public List<FleetMovementCheck> Checks { get; set; }
            public User RequestedBy { get; set; }

            public decimal TravelDistance { get; set; }
            public string TravelTime { get; set; }
            public string TravelArrivalTime { get; set; }
            public User AssignedTo { get; set; }
            public string TimeTakenString { get; set; }

        }
        /// <summary>
        /// CheckTime defaults to Before (0); FuelLevel here is a decimal rather than the FuelLevel
        /// enum that FleetActivity uses.
        /// </summary>
        public class FleetMovementCheck
        {
            [PrimaryKey]
            [AutoIncrement]
            public int FleetMovementCheckId { get; set; }
            public CheckTime CheckTime { get; set; }
            public DateTime CreatedAt { get; set; }
            public decimal Longitude { get; set; }
            public decimal Latitude { get; set; }
            /// <summary>
            /// Mileage is text here but an int on FleetActivity and MovementCheck, so moving values
            /// between them needs parsing or formatting.
            /// </summary>
            public string Mileage { get; set; }
            public decimal FuelLevel { get; set; }
            public bool isDamaged { get; set; }

            public bool isSignature { get; set; }
            public string Notes { get; set; }
            public string SignatureName { get; set; }
            public string SignatureUrl { get; set; }
            /// <summary>
            /// Images is null until assigned, like every list on these classes.
            /// </summary>
            public List<Asset> Images { get; set; }
        }

        /// <summary>
        /// Seven separate flags describe the event, so any mix can be set; Issued and Returned are
        /// nullable times, while Created always has a value.
        /// </summary>
        public class FleetActivity
        {
            [PrimaryKey]
            [AutoIncrement]
            public int FleetActivityId { get; set; }
            public DateTime? Issued { get; set; }
            public DateTime? Returned { get; set; }

            public DateTime Created { get; set; }

            public bool isDamage { get; set; }
            public bool isRepair { get; set; }
            public bool isAtBase { get; set; }
            public bool isReport { get; set; }
            public bool isRequest { get; set; }
            public bool isIssued { get; set; }
            public bool isReturned { get; set; }

            /// <summary>
            /// RepairCost is decimal, so sums of costs stay exact, for example 120.10 plus 80.15
            /// gives exactly 200.25.
            /// </summary>
            public decimal RepairCost { get; set; }

            public int Mileage { get; set; }

            /// <summary>
            /// Uses the five-step enum, whose Half member has value 2.
            /// </summary>
            public FuelLevel FuelLevel { get; set; }
            public virtual List<Asset> Damages { get; set; }

            public virtual List<FleetActivityNotes> Notes { get; set; }

            public string CreatedBy { get; set; }
            public string EventName { get; set; }
            public string Comments { get; set; }

            public virtual User Driver { get; set; }
        }
        /// <summary>
        /// Stores who wrote a note as text in CreatedBy rather than as a User reference.
        /// </summary>
        public class FleetActivityNotes
        {
            [PrimaryKey]
            [AutoIncrement]
            public int FleetActivityNotesId { get; set; }
            public string Note { get; set; }
            public DateTime CreatedAt { get; set; }
            public string CreatedBy { get; set; }

        }
        /// <summary>
        /// FirstName is indexed for lookups, while Username and Email carry no index or uniqueness
        /// attribute.
        /// </summary>
        public class User
        {
            [PrimaryKey]
            [AutoIncrement]
            public int UserId { get; set; }
            [Indexed]
            public string FirstName { get; set; }
            public string LastName { get; set; }
            public string Username { get; set; }
            public string Email { get; set; }
            public string Phone { get; set; }
            public string Password { get; set; }
            public string Salt { get; set; }
            public bool IsActive { get; set; }
            /// <summary>
            /// LastLogin and TokenExpires are nullable and null until set; CreatedAt is not.
            /// </summary>
            public DateTime? LastLogin { get; set; }
            public DateTime CreatedAt { get; set; }
            public string Token { get; set; }
            public DateTime? TokenExpires { get; set; }
            /// <summary>
            /// An unset AccountType holds its first member, God (0).
            /// </summary>
            public AccountType AccountType { get; set; }
            public virtual Customer Customer { get; set; }
            public virtual UserSettings Settings { get; set; }
        }


        /// <summary>
        /// Members take values 0 to 7 in declaration order, God being 0 and User 7; inserting or
        /// reordering members changes the number behind every existing role wherever roles are kept
        /// as integers.
        /// </summary>
        public enum AccountType
        {
            God,
            CustomerAdmin,
            CustomerManager,
            CustomerRequester,
            Employee,
            Manager,
            Admin,
            User,
        }

        /// <summary>
        /// Same descriptive properties as VehicleData, with VehiclesId as the auto-assigned key.
        /// </summary>
        public class Vehicles
        {
            [PrimaryKey]
            [AutoIncrement]
            public int VehiclesId { get; set; }
            public string Make { get; set; }
            public string Model { get; set; }
            public string CarReg { get; set; }
            public string BodyStyle { get; set; }
            public string Colour { get; set; }
            public string Doors { get; set; }
            public string FuelType { get; set; }
            public string Gears { get; set; }

        }


        public class Tasks
        {
            [PrimaryKey]
            [AutoIncrement]
            public int TasksId { get; set; }
            /// <summary>
            /// Identyfier is indexed, while TaskRefNumber is a separate reference with no index.
            /// </summary>
            [Indexed]
            public string Identyfier { get; set; }
            public string RequestNotes { get; set; }
            public string Comments { get; set; }

            /// <summary>
            /// CreatedAt always has a value; StartedAt, RequestedFor and Completed are nullable and
            /// null until set.
            /// </summary>
            public DateTime CreatedAt { get; set; }
            public DateTime? StartedAt { get; set; }
            public DateTime? RequestedFor { get; set; }
            public DateTime? Completed { get; set; }
            /// <summary>
            /// isDuplicate is a nullable bool with three states: true, false and null when never
            /// set.
            /// </summary>
            public bool? isDuplicate { get; set; }
            public bool isMovement { get; set; }
            public bool isRequested { get; set; }
            /// <summary>
            /// The three required flags are independent of one another and default to false.
            /// </summary>
            public bool isCheckRequire { get; set; }
            public bool isSignatureRequired { get; set; }
            public bool isDamageReportRequired { get; set; }
            public string TaskRefNumber { get; set; }

            public virtual User RequestedBy { get; set; }
            public virtual User AssignedTo { get; set; }
            public virtual Code Code { get; set; }
            public List<Asset> Images { get; set; }
            public List<Steps> CompletedSteps { get; set; }
            /// <summary>
            /// Links a task to at most one FleetMovements, which is null for tasks without one.
            /// </summary>
            public virtual FleetMovements Movement { get; set; }

            /// <summary>
            /// Defaults to New (0) and is set independently of the Completed timestamp above.
            /// </summary>
            public TaskStatus Status { get; set; }
        }
        /// <summary>
        /// Values run New 0, Pending 1, Completed 2 and Canceled 3.
        /// </summary>
        public enum TaskStatus
        {
            New,
            Pending,
            Completed,
            Canceled
        }
        /// <summary>
        /// OpsPrice and CusPrice are doubles, unlike the decimal prices on Parts, so binary
        /// rounding applies, for example 0.1 plus 0.2 gives 0.30000000000000004.
        /// </summary>
        public class Code
        {
            [PrimaryKey]
            [AutoIncrement]
            public int CodeId { get; set; }
            public string Name { get; set; }
            public string QrCode { get; set; }
            public string Description { get; set; }
            public double OpsPrice { get; set; }
            public double CusPrice { get; set; }
            public bool isActive { get; set; }
        }

        public class Worksheet
        {
            [PrimaryKey]
            [AutoIncrement]
            public int WorksheetId { get; set; }
            /// <summary>
            /// Reference is indexed; PO and JobType are plain text columns.
            /// </summary>
            [Indexed]
            public string Reference { get; set; }
            public string PO { get; set; }
            public string JobType { get; set; }

            public string CreatedBy { get; set; }
            public string Equipment { get; set; }
            /// <summary>
            /// Customer is a plain string here, not the Customer class.
            /// </summary>
            public string Customer { get; set; }
            public string Contact { get; set; }
            public string ContactTel { get; set; }
            public string Address { get; set; }
            public string Postcode { get; set; }
            /// <summary>
            /// CreatedAt always has a value; RequestedFor, Completed, StartTime, FinishTime and
            /// NextService are nullable.
            /// </summary>
            public DateTime? RequestedFor { get; set; }
            public DateTime CreatedAt { get; set; }
            public DateTime? Completed { get; set; }
            public WorksheetStatus Status { get; set; }
            public string Description { get; set; }
            /// <summary>
            /// TravelTime is a decimal on worksheets but text on TaskHelper and FleetMovements.
            /// </summary>
            public decimal TravelTime { get; set; }
            public string NotifyEmail { get; set; }
            /// <summary>
            /// isSendEmail and NotifyEmail are stored separately, so the address can be set while
            /// the flag is false.
            /// </summary>
            public bool isSendEmail { get; set; }
            public DateTime? StartTime { get; set; }
            public DateTime? FinishTime { get; set; }
            public DateTime? NextService { get; set; }
            public bool isRequested { get; set; }
            public virtual User AssignedTo { get; set; }
            public virtual List<Labour> Labours { get; set; }
            public virtual List<Signature> Signatures { get; set; }

        }

        /// <summary>
        /// Each labour entry owns its own images and parts lists.
        /// </summary>
        public class Labour
        {
            [PrimaryKey]
            [AutoIncrement]
            public int LabourId { get; set; }
            public DateTime CreatedAt { get; set; }
            public string Description { get; set; }
            public virtual List<Asset> Images { get; set; }
            public virtual List<Parts> Parts { get; set; }
        }

        /// <summary>
        /// Price is decimal and Quantity an int, so a line total such as 3 * 12.50m comes out as
        /// exactly 37.50.
        /// </summary>
        public class Parts
        {
            [PrimaryKey]
            [AutoIncrement]
            public int PartsId { get; set; }
            public string Name { get; set; }
            public string Number { get; set; }
            public int Quantity { get; set; }
            public decimal Price { get; set; }
        }
        /// <summary>
        /// Type defaults to Engineer (0) when not set.
        /// </summary>
        public class Signature
        {
            [PrimaryKey]
            [AutoIncrement]
            public int SignatureId { get; set; }
            public string Endpoint { get; set; }
            public string Name { get; set; }
            public SignatureType Type { get; set; }
        }
        /// <summary>
        /// Holds a single and a list form of worksheet, labour and signature side by side; any
        /// member not set stays null, or 0 for the ids and coordinates.
        /// </summary>
        public class WorksheetHelper
        {
            public Worksheet Worksheet { get; set; }
            public List<Worksheet> Worksheets { get; set; }
            public int UserId { get; set; }
            public int WorksheetId { get; set; }
            public double Latitude { get; set; }
            public double Longitude { get; set; }
            public List<Labour> Labours { get; set; }
            public Labour Labour { get; set; }
            public List<Signature> Signatures { get; set; }
            public Signature Signature { get; set; }
        }

        /// <summary>
        /// Has no Canceled member, unlike TaskStatus; values run New 0, Pending 1, Completed 2.
        /// </summary>
        public enum WorksheetStatus
        {
            New,
            Pending,
            Completed
        }
        /// <summary>
        /// Values run Engineer 0, Customer 1 and User 2.
        /// </summary>
        public enum SignatureType
        {
            Engineer,
            Customer,
            User
        }

        /// <summary>
        /// Stores the names and URLs of both signatures directly, next to the location and question
        /// list.
        /// </summary>
        public class Form
        {
            [PrimaryKey]
            [AutoIncrement]
            public int FormId { get; set; }

            public string Name { get; set; }
            public string Email { get; set; }
            public bool isEmailSent { get; set; }
            public bool isActive { get; set; }
            public string CustomerSignatureName { get; set; }
            public string UserSignatureName { get; set; }
            public string CustomerSignatureUrl { get; set; }
            public string UserSignatureUrl { get; set; }

            public virtual Location Location { get; set; }
            public virtual List<FormQuestions> Questions { get; set; }
        }

        public class FormQuestions
        {
            [PrimaryKey]
            [AutoIncrement]
            public int FormQuestionsId { get; set; }

            /// <summary>
            /// Unique makes sqlite-net create a unique index on Order; since the class holds no
            /// form id, the index spans the whole table, so a second question with Order 1 fails
            /// its insert with a constraint error even on another form.
            /// </summary>
            [Unique]
            public int Order { get; set; }
            public string Question { get; set; }
            public string Guidance { get; set; }
            public string Email { get; set; }
            public string ImageUrl { get; set; }
            public bool isNegativeEmailSend { get; set; }
            public bool isActive { get; set; }
            /// <summary>
            /// BoxType is text, and isNegativeEmailSend and isActive are plain flags.
            /// </summary>
            public string BoxType { get; set; }
        }

        /// <summary>
        /// Keeps its own copies of Order, Question and Email rather than a reference to
        /// FormQuestions, and its Order has no Unique attribute.
        /// </summary>
        public class FormAnswers
        {
            [PrimaryKey]
            [AutoIncrement]
            public int FormAnswersId { get; set; }
            public int Order { get; set; }
            public string Question { get; set; }
            public string Answer { get; set; }
            public string Email { get; set; }
            public bool isEmailSend { get; set; }
            public string Notes { get; set; }

            public virtual List<Asset> Images { get; set; }

            public virtual Form Form { get; set; }
        }

        /// <summary>
        /// Groups one Form with its answers and a second set of the four signature fields that Form
        /// also carries.
        /// </summary>
        public class FormHolder
        {
            [PrimaryKey]
            [AutoIncrement]
            public int FormHolderId { get; set; }

            public virtual Form Form { get; set; }
            public string CustomerSignatureName { get; set; }
            public string UserSignatureName { get; set; }
            public string CustomerSignatureUrl { get; set; }
            public string UserSignatureUrl { get; set; }

            public virtual List<FormAnswers> Answers { get; set; }

        }

        /// <summary>
        /// Carries a Signature object, a separate signature string and the int id of a FormHolder.
        /// </summary>
        public class FormHelper
        {
            public Signature Signature { get; set; }
            public string StockSignature { get; set; }
            public int FormHolderId { get; set; }
        }

        /// <summary>
        /// CarWashUserId is an int id rather than a User reference.
        /// </summary>
        public class Client
        {
            [PrimaryKey]
            [AutoIncrement]
            public int ClientId { get; set; }
            public string Name { get; set; }
            public string Address { get; set; }
            public string Postcode { get; set; }

            public string ContactName { get; set; }
            public string ContactDetails { get; set; }

            public virtual Customer Customer { get; set; }

            public bool isActive { get; set; }
            public int CarWashUserId { get; set; }
        }

        /// <summary>
        /// Refers to its location only by the int LocationId but to its client, vehicle and code by
        /// object.
        /// </summary>
        public class Stock
        {
            [PrimaryKey]
            [AutoIncrement]
            public int StockId { get; set; }
            public DateTime CreatedAt { get; set; }
            public string Notes { get; set; }
            public string AddedBy { get; set; }
            public string SignatureUser { get; set; }
            public string SignatureCustomer { get; set; }
            public virtual Vehicles Vehicle { get; set; }
            public virtual Code Code { get; set; }

            public virtual List<Asset> Images { get; set; }
            public int LocationId { get; set; }
            public virtual Client Client { get; set; }
        }
        public class Handover
        {
            [PrimaryKey]
            [AutoIncrement]
            public int HandoverId { get; set; }
            /// <summary>
            /// Indexed makes sqlite-net create an index on CreatedAt when it creates the table.
            /// </summary>
            [Indexed]
            public DateTime CreatedAt { get; set; }
            /// <summary>
            /// CompletedAt is null until the handover is finished; start and finish each have their
            /// own notes, signature and customer name.
            /// </summary>
            public DateTime? CompletedAt { get; set; }
            public string Identyfier { get; set; }
            public string StartNotes { get; set; }
            public string FinishNotes { get; set; }
            public string SignatureCustomerStart { get; set; }
            public string NameCustomerStart { get; set; }
            public string SignatureCustomerFinish { get; set; }
            public string NameCustomerFinish { get; set; }
            public virtual List<Asset> Images { get; set; }
            public virtual User User { get; set; }
            public virtual Customer Customer { get; set; }
            /// <summary>
            /// Defaults to Before (0).
            /// </summary>
            public HandoverStatus Status { get; set; }
        }
        public enum HandoverStatus
        {
            Before,
            After
        }

        /// <summary>
        /// Holds one SiteChecks object and a list of SiteLink entries naming other sites.
        /// </summary>
        public class Site
        {
            [PrimaryKey]
            [AutoIncrement]
            public int SiteId { get; set; }
            [Indexed]
            public string Name { get; set; }
            /// <summary>
            /// isFromSelectable is a separate flag from isActive; both default to false.
            /// </summary>
            public string QrCode { get; set; }
            public bool isActive { get; set; }
            public bool isFromSelectable { get; set; }
            public virtual List<Code> Codes { get; set; }
            public virtual Customer Customer { get; set; }
            public virtual SiteChecks Checks { get; set; }
            public virtual List<SiteLink> LinkedSites { get; set; }
        }

        /// <summary>
        /// Five independent flags, each defaulting to false.
        /// </summary>
        public class SiteChecks
        {
            [PrimaryKey]
            [AutoIncrement]
            public int SiteChecksId { get; set; }

            public bool isDamage { get; set; }
            public bool isTyre { get; set; }
            public bool isMileage { get; set; }
            public bool isSignature { get; set; }
            public bool isFuelLevel { get; set; }

        }

        /// <summary>
        /// Refers to the other site by int id and keeps its own copy of that site's name, which
        /// this class does not refresh.
        /// </summary>
        public class SiteLink
        {
            [PrimaryKey]
            [AutoIncrement]
            public int SiteLinkId { get; set; }
            public int LinkedSiteId { get; set; }
            public string LinkedSiteName { get; set; }
            public bool isActive { get; set; }
        }

        public class Movements
        {

            [PrimaryKey]
            [AutoIncrement]
            public int MovementsId { get; set; }
            /// <summary>
            /// Identyfier is indexed, as on Tasks.
            /// </summary>
            [Indexed]
            public string Identyfier { get; set; }
            public string AddedBy { get; set; }
            /// <summary>
            /// SiteFromStr and SiteToStr hold text next to the SiteFrom and SiteTo objects below,
            /// and nothing here keeps the two in step.
            /// </summary>
            public string SiteFromStr { get; set; }
            public string SiteToStr { get; set; }
            public string Notes { get; set; }
            /// <summary>
            /// SignatureUrl is kept as text alongside the separate Signature object.
            /// </summary>
            public string SignatureUrl { get; set; }
            public MovementStatus MovementStatus { get; set; }
            public DateTime CreatedAt { get; set; }
            public DateTime? CompletedAt { get; set; }

            public virtual Signature Signature { get; set; }
            public virtual Code Code { get; set; }
            public virtual List<Asset> Images { get; set; }
            public virtual Site SiteFrom { get; set; }
            public virtual Site SiteTo { get; set; }
            public virtual List<MovementCheck> MovementChecks { get; set; }
            /// <summary>
            /// CustomerId and UserId are plain ints, not references.
            /// </summary>
            public int CustomerId { get; set; }
            public int UserId { get; set; }
        }
        /// <summary>
        /// Values run New 0, InProgress 1 and Completed 2, so an unset status reads as New.
        /// </summary>
        public enum MovementStatus
        {
            New,
            InProgress,
            Completed

        }
        
        /// <summary>
        /// Values run Before 0 and After 1.
        /// </summary>
        public enum MovementCheckState
        {
            Before,
            After

        }
        public class MovementCheck
        {
            [PrimaryKey]
            [AutoIncrement]
            public int MovementCheckId { get; set; }

            /// <summary>
            /// Mileage is an int and FuelLevel a float here.
            /// </summary>
            public int Mileage { get; set; }
            public float FuelLevel { get; set; }
            public MovementCheckState State { get; set; }

        }
        /// <summary>
        /// Mileage, FuelLevel and CodeId arrive as strings, so filling MovementCheck's int Mileage
        /// and float FuelLevel needs parsing, which fails on non-numeric text.
        /// </summary>
        public class MovementsHelper
        {
            public Movements Movement { get; set; }
            public int UserId { get; set; }
            public int SiteFromId { get; set; }
            public int SiteToId { get; set; }
            public string CodeId { get; set; }
            public string Mileage { get; set; }
            public string FuelLevel { get; set; }
        }
        public class CarWash
        {
            [PrimaryKey]
            [AutoIncrement]
            public int CarWashId { get; set; }
            /// <summary>
            /// Indexed makes sqlite-net create an index on CreatedAt; CompletedAt stays null until
            /// set.
            /// </summary>
            [Indexed]
            public DateTime CreatedAt { get; set; }
            public DateTime? CompletedAt { get; set; }
            public string Notes { get; set; }
            public string AddedBy { get; set; }
            public string SignatureUser { get; set; }
            /// <summary>
            /// Client is plain text here, while Stock refers to a Client object.
            /// </summary>
            public string Client { get; set; }

            public virtual Vehicles Vehicle { get; set; }           
            public virtual Code Code { get; set; }

            public virtual List<Asset> Images { get; set; }
            public int LocationId { get; set; }
            public int CustomerId { get; set; }
            public int UserId { get; set; }
            /// <summary>
            /// TimeTaken is a plain int with no unit fixed by this class.
            /// </summary>
            public int TimeTaken { get; set; }
        }
        /// <summary>
        /// Values run Before 0, During 1, After 2 and Sign 3.
        /// </summary>
        public enum CheckTime
        {
            Before,
            During,
            After,
            Sign
        }
        /// <summary>
        /// Five steps valued Empty 0 through Full 4, with Half at 2.
        /// </summary>
        public enum FuelLevel
        {
            Empty,
            QuaterEmpty,
            Half,
            QuaterFull,
            Full,
        }
        /// <summary>
        /// Values run Before 0 and After 1; Before is the default.
        /// </summary>
        public enum ImgState
        {
            Before,
            After,
        }


        
        /// <summary>
        /// Eight members valued Requested 0 through Invoiced 7, so an unset job status reads as
        /// Requested.
        /// </summary>
        public enum JtStatus
        {
            Requested,
            AwaitingApproval,
            Approved,
            Accepted,
            Pending,
            Completed,
            Canceled,
            Invoiced
        }
        /// <summary>
        /// JtEntryStatus, JtStepStatus and StepStatus share the names New, Approved and Rejected
        /// with values 0 to 2, but they are distinct types, so moving a value between them needs an
        /// explicit cast.
        /// </summary>
        public enum JtEntryStatus
        {
            New,
            Approved,
            Rejected
        }

        public enum JtStepStatus
        {
            New,
            Approved,
            Rejected
        }

        public enum StepStatus
        {
            New,
            Approved,
            Rejected
        }
        /// <summary>
        /// The three notification fields each hold all their addresses in one string; CustomerId
        /// links to a customer by int.
        /// </summary>
        public class JtCustomer
        {
            [PrimaryKey]
            [AutoIncrement]
            public int Id { get; set; }
            public string Name { get; set; }
            public string Account { get; set; }
            public string Logo { get; set; }
            public string Address { get; set; }
            public string PostCode { get; set; }
            public string Town { get; set; }
            public int CustomerId { get; set; }
            public bool InUse { get; set; }

            public string NewJobNotificationEmails { get; set; }
            public string AcceptedJobNotificationEmails { get; set; }
            public string CompletedJobNotificationEmails { get; set; }

        }
        /// <summary>
        /// Owns the step list and audit questions for a location; AllowServiceBook and RequireAudit
        /// default to false.
        /// </summary>
        public class JtLocation
        {
            [PrimaryKey]
            [AutoIncrement]
            public int Id { get; set; }
            public string Name { get; set; }
            public string LocationNumber { get; set; }
            public string QrCode { get; set; }
            public bool isActive { get; set; }
            public string Address { get; set; }
            public string PostCode { get; set; }
            public string Town { get; set; }
            public bool AllowServiceBook { get; set; }
            public bool RequireAudit { get; set; }
            public string DiagramBackgroundImage { get; set; }
            public virtual JtCustomer Customer { get; set; }
            public virtual List<JtStep> Steps { get; set; }
            public virtual List<JtAuditQuestions> AuditQuestions { get; set; }

        }
        /// <summary>
        /// Like Steps but with one overlay image and no Status or second image.
        /// </summary>
        public class JtStep
        {
            [PrimaryKey]
            [AutoIncrement]
            public int Id { get; set; }
            public string Name { get; set; }
            public string Description { get; set; }
            public string Ratio { get; set; }
            public int Position { get; set; }
            public virtual JtAsset OverlayImage { get; set; }
        }
        /// <summary>
        /// IsRequired, IsActive and IsCompleted are independent flags for one module.
        /// </summary>
        public class JtModules
        {
            [PrimaryKey]
            [AutoIncrement]
            public int Id { get; set; }
            public string Name { get; set; }
            public bool IsRequired { get; set; }
            public bool IsActive { get; set; }
            public virtual JtCustomer JtCustomer { get; set; }
            public bool IsCompleted { get; set; }
        }
        public class JtNote
        {
            [PrimaryKey]
            [AutoIncrement]
            public int Id { get; set; }
            public DateTime CreatedAt { get; set; }
            public string Note { get; set; }
            public string Header { get; set; }
        }
        /// <summary>
        /// Belongs to a JtLocation through the Location reference and uses double prices, as Code
        /// does.
        /// </summary>
        public class JtServices
        {
            [PrimaryKey]
            [AutoIncrement]
            public int Id { get; set; }

            public string Name { get; set; }
            public string QrCode { get; set; }
            public string Description { get; set; }
            public double OpsPrice { get; set; }
            public double CusPrice { get; set; }
            public bool isActive { get; set; }
            public JtLocation Location { get; set; }
        }
        public class JtSignature
        {
            [PrimaryKey]
            [AutoIncrement]
            public int Id { get; set; }
            public string Endpoint { get; set; }
            public string Name { get; set; }
        }
        /// <summary>
        /// Keeps its own copy of name, description and prices, plus int ids for customer and
        /// location rather than object references.
        /// </summary>
        public class JtJobServices
        {
            [PrimaryKey]
            [AutoIncrement]
            public int Id { get; set; }

            public string Name { get; set; }
            public string Description { get; set; }
            public double OpsPrice { get; set; }
            public double CusPrice { get; set; }
            public int JtCustomerId { get; set; }
            public int JtLocationId { get; set; }
        }
        /// <summary>
        /// Identifies the adder both by int id and by text name and email; the acceptor and
        /// completer are text only.
        /// </summary>
        public class JtJobs
        {
            [PrimaryKey]
            [AutoIncrement]
            public int Id { get; set; }
            /// <summary>
            /// CreatedAt always has a value, while RequestedFor and CompletedAt are null until set.
            /// </summary>
            public DateTime CreatedAt { get; set; }
            public DateTime? RequestedFor { get; set; }
            public DateTime? CompletedAt { get; set; }
            
            public int AddedById { get; set; }

            public string AddedBy { get; set; }
            public string AddedByEmail { get; set; }

            public string AcceptedBy { get; set; }
            public string CompletedBy { get; set; }
            public string Identyfier { get; set; }
            public string Description { get; set; }
            public string Comments { get; set; }
            /// <summary>
            /// Defaults to Requested (0).
            /// </summary>
            public virtual JtStatus JtStatus { get; set; }
            public virtual List<JtNote> Notes { get; set; }
            public virtual List<JtAsset> Images { get; set; }
            public virtual List<JtJobServices> Services { get; set; }
            /// <summary>
            /// Diagram, ImageEntry, Signature and Audit are single references that stay null until
            /// set.
            /// </summary>
            public virtual JtDiagram Diagram { get; set; }
            public virtual JtEntry ImageEntry { get; set; }
            public virtual JtSignature Signature { get; set; }
            public virtual JtAudit Audit { get; set; }            
            /// <summary>
            /// Deletion is a flag on the job, alongside three other independent flags.
            /// </summary>
            public bool IsDeleted { get; set; }
            public bool IsServiceBased { get; set; }
            public bool IsVehicle { get; set; }
            public bool IsPrebooked { get; set; }
            public string PoNumber { get; set; }
            /// <summary>
            /// JobCost is decimal, unlike the double prices on the services.
            /// </summary>
            public decimal JobCost { get; set; }
            public string EngineerNotes { get; set; }
            public virtual JtLocation Location { get; set; }
            public virtual User User { get; set; }
        }

        public class JtAudit
        {
            [PrimaryKey]
            [AutoIncrement]
            public int Id { get; set; }
            public virtual List<JtAuditAnswers> Answers { get; set; }
        }

        /// <summary>
        /// Keeps Order, Question and Comment as its own copies, with no Unique attribute on Order.
        /// </summary>
        public class JtAuditAnswers
        {
            [PrimaryKey]
            [AutoIncrement]
            public int Id { get; set; }
            public int Order { get; set; }
            public string Question { get; set; }
            public string Answer { get; set; }
            public string Comment { get; set; }
        }

        /// <summary>
        /// Mirrors FormQuestions plus a Comment field, but its Order carries no Unique attribute.
        /// </summary>
        public class JtAuditQuestions
        {
            [PrimaryKey]
            [AutoIncrement]
            public int Id { get; set; }
            public int Order { get; set; }
            public string Question { get; set; }
            public string Guidance { get; set; }
            public string ImageUrl { get; set; }
            public string Email { get; set; }
            public bool isNegativeEmailSend { get; set; }
            public bool isActive { get; set; }
            public string BoxType { get; set; }
            public string Comment { get; set; }
        }
        /// <summary>
        /// Deleted marks an entry as removed while keeping it; Status defaults to New.
        /// </summary>
        public class JtEntry
        {
            [PrimaryKey]
            [AutoIncrement]
            public int Id { get; set; }
            public JtEntryStatus Status { get; set; }
            public string Comment { get; set; }
            public DateTime CreatedAt { get; set; }
            public bool Deleted { get; set; }
            public virtual List<JtEntryStep> Steps { get; set; }
        }

        public class JtAsset
        {
            [PrimaryKey]
            [AutoIncrement]
            public int Id { get; set; }
            public string FileName { get; set; }
            public string EndPoint { get; set; }
            public string FileType { get; set; }
            public string FileSize { get; set; }
            public string Notes { get; set; }
        }

        /// <summary>
        /// Points back to its entry by the int EntryId, while JtEntry points down through its Steps
        /// list.
        /// </summary>
        public class JtEntryStep
        {
            [PrimaryKey]
            [AutoIncrement]
            public int Id { get; set; }
            public int EntryId { get; set; }
            public virtual JtStep Step { get; set; }
            public virtual JtAsset Image { get; set; }
            public virtual JtAsset Video { get; set; }
            /// <summary>
            /// IsBackgroundRemoved and the nullable BackgroundRemovedAt are stored separately and
            /// not kept in step here.
            /// </summary>
            public bool IsBackgroundRemoved { get; set; }
            public DateTime? BackgroundRemovedAt { get; set; }
            public JtStepStatus Status { get; set; }
            public string Comments { get; set; }

        }

        /// <summary>
        /// Holds the marked points plus two image strings.
        /// </summary>
        public class JtDiagram
        {
            [PrimaryKey]
            [AutoIncrement]
            public int Id { get; set; }
            public virtual List<JtPoint> Points { get; set; }
            public string MainImage { get; set; }
            public string ConvertedImage { get; set; }

        }
        /// <summary>
        /// Keeps two float coordinate pairs, x with y and Xp with Yp, together with the int screen
        /// size; nothing here converts one pair into the other.
        /// </summary>
        public class JtPoint
        {
            [PrimaryKey]
            [AutoIncrement]
            public int Id { get; set; }
            public float x { get; set; }
            public float y { get; set; }
            public int Position { get; set; }
            public float Xp { get; set; }
            public float Yp { get; set; }
            public int ScreenWidth { get; set; }
            public int ScreenHeight { get; set; }
            /// <summary>
            /// DamageType and DamageNotes are free text, and each point keeps its own image list.
            /// </summary>
            public string DamageType { get; set; }
            public string DamageNotes { get; set; }
            public virtual List<JtAsset> Images { get; set; }
        }

        /// <summary>
        /// Bundles the module, location and service lists; each is null until assigned.
        /// </summary>
        public class LoginData
        {
            public List<JtModules> Modules { get; set; }
            public List<JtLocation> Locations { get; set; }
            public List<JtServices> Services { get; set; }
        }

        /// <summary>
        /// Carries a job id with the services, signature and images for that job.
        /// </summary>
        public class JobHelper
        {
            public int Id { get; set; }
            public List<JtServices> Services { get; set; }
            public JtSignature Signature { get; set; }
            public List<JtAsset> Images { get; set; }
        }

        /// <summary>
        /// Pairs a service with an IsSelected flag that defaults to false.
        /// </summary>
        public class ServicesHelper
        {
            public JtServices Service { get; set; }
            public bool IsSelected { get; set; }
        }
        /// <summary>
        /// Pairs an audit question with an IsSelected flag that defaults to false.
        /// </summary>
        public class AuditHelper
        {
            public JtAuditQuestions Question { get; set; }
            public bool IsSelected { get; set; }
        }

        /// <summary>
        /// jobId is lower case, unlike the other id properties, so code that matches properties by
        /// exact name must use it as written.
        /// </summary>
        public class DiagramHelper
        {
            public int jobId { get; set; }
            public JtDiagram Diagram { get; set; }
        }

    }
}
