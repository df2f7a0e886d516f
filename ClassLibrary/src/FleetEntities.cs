/*
 * Defines the data model for a fleet management system as plain classes nested in FleetEntities:
 * customers and their settings, locations and zones, vehicles held in fleet entries, users, and
 * the activity, movement and check records attached to them. The types hold no logic. They link to
 * each other only through properties: a Fleet entry points to its type, vehicle, assigned user and
 * current zone, and holds lists of documents, activities and movements. No list property has an
 * initialiser, so every collection is null until a caller assigns one. Each enum starts at zero,
 * and that first member is also the value of any enum property left unset.
 */
using System.Collections.Generic;
using System;

namespace ClassLibrary
{
    /// <summary>
    /// Only acts as a container, so every type here is referred to from outside as
    /// FleetEntities.TypeName.
    /// </summary>
    public class FleetEntities
    {
        public FleetEntities()
        {
        }

        #region Customer Classes

        public class UserSettings
        {

            public int UserSettingsId { get; set; }
            public bool isNumberPlateRead { get; set; }
            /// <summary>
            /// Despite the is-prefix this holds a string, not a flag.
            /// </summary>
            public string isPlateCountry { get; set; }
            public int CameraWidth { get; set; }
            public int CameraHeight { get; set; }
            public int CameraQuality { get; set; }
        }

        public class CustomerSettings
        {

            public int CustomerSettingsId { get; set; }
            public bool IsActive { get; set; }
            /// <summary>
            /// Not nullable, so a record created without setting it carries DateTime.MinValue
            /// rather than null.
            /// </summary>
            public DateTime CreatedAt { get; set; }
            public DateTime? LastPaid { get; set; }
            public bool FreeService { get; set; }        
            public string QrIdentyfier { get; set; }
            public bool EnablePlateRecognition { get; set; }
            public bool EnableTaskBooking { get; set; }
            public bool EnableMovements { get; set; }
            public int AllowedUsers { get; set; }
            public int AllowedWorkers { get; set; }
            /// <summary>
            /// Nothing here requires Min to be at most Max or ties the prefix to the range. Any
            /// code that hands out worker numbers has to check that itself.
            /// </summary>
            public int WorkerNoRangeMin { get; set; }
            public int WorkerNoRangeMax { get; set; }
            public string WorkerNoRangePrefix { get; set; }
            public bool AutoEmailWorkers { get; set; }
            /// <summary>
            /// Null means no end date has been set, which is different from a past date.
            /// </summary>
            public DateTime? ActiveUntil { get; set; }

        }

        public class Customer
        {

            public int CustomerId { get; set; }
            // Customer info
            public string Name { get; set; }    
            public string Address { get; set; }
            public string PostCode { get; set; }
            // Settings
            public virtual CustomerSettings CustomerSettings { get; set; }

        }

        public class Location
        {

            public int LocationId { get; set; }
            public string Name { get; set; } // Name
            public string QrCode { get; set; }
            public bool isActive { get; set; } //Active
            // Extra
            public bool isMain { get; set; }
            public virtual Customer Customer { get; set; }
            /// <summary>
            /// RequiredSteps and Zones start as null, so check them for null before adding items.
            /// </summary>
            public List<Steps> RequiredSteps { get; set; }


            public virtual List<Zone> Zones { get; set; }

        }

        public class Zone
        {

            public int ZoneId { get; set; }
            public string Name { get; set; } // Name
            public string QrCode { get; set; }
            public bool isActive { get; set; } //Active
            /// <summary>
            /// A zone links back to its location by this integer id rather than through a Location
            /// reference, while Location reaches its zones through the Zones list.
            /// </summary>
            public int LocationId { get; set; }

        }

        public class Steps
        {

            public int StepsId { get; set; }
            public string Name { get; set; }
            public string Description { get; set; }
            /// <summary>
            /// Held as free text, with no numeric parsing done here.
            /// </summary>
            public string Ratio { get; set; }
            public virtual Asset OverlayImage { get; set; }
            public virtual Asset Image { get; set; }
            public int Position { get; set; }
            /// <summary>
            /// Defaults to New (0) when not set.
            /// </summary>
            public StepStatus Status { get; set; }

        }

        #endregion

        #region Fleet Management




        #region Asset

        public class Asset
        {
            public int AssetId { get; set; }
            public string FileName { get; set; }
            public string EndPoint { get; set; }
            public string FileType { get; set; }
            /// <summary>
            /// A string rather than a number, so sizes can't be compared or summed without parsing
            /// first.
            /// </summary>
            public string FileSize { get; set; }

        }

        #endregion

        #region Fleet


        /// <summary>
        /// Groups a Fleet entry with a user id and location id for one call. Both ids are strings,
        /// while User.UserId and Location.LocationId are ints, so they must be parsed before
        /// matching.
        /// </summary>
        public class FleetHelper {

            public Fleet Fleet { get; set; }
            public string UserId { get; set; }
            public string LocationId { get; set; }

        }


        public class Fleet
        {
            public int FleetId { get; set; }
            public virtual FleetType Type { get; set; }
            public virtual Vehicles Vehicle { get; set; }
            /// <summary>
            /// Unlike most other references on this class, this one is not virtual.
            /// </summary>
            public User Assigned { get; set; }
            /// <summary>
            /// Marks the entry as deleted while keeping the object and its links.
            /// </summary>
            public bool isDeleted { get; set; }
            public virtual List<Asset> Documents { get; set; }            
            public virtual List<FleetActivity> Activities { get; set; }
            public virtual List<FleetMovements> Movements { get; set; }
            /// <summary>
            /// Null when the entry has no current zone set.
            /// </summary>
            public virtual Zone CurrentZone { get; set; }
            public string Comments { get; set; }
        }
                
        public class FleetType
        {
            public int FleetTypeId { get; set; }
            public string Type { get; set; }
            public virtual Customer Customer { get; set; }


        }

        public class Vehicles
        {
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

        #endregion

        public class User
        {
            public int UserId { get; set; }
            public string FirstName { get; set; }
            public string LastName { get; set; }
            public string Username { get; set; }
            public string Email { get; set; }
            public string Phone { get; set; }
            public string Password { get; set; }
            /// <summary>
            /// Kept next to Password as a separate string. Nothing in this type links the two
            /// values.
            /// </summary>
            public string Salt { get; set; }
            public bool IsActive { get; set; }
            public DateTime? LastLogin { get; set; }
            public DateTime CreatedAt { get; set; }
            public string Token { get; set; }
            /// <summary>
            /// Null when no expiry is stored for Token.
            /// </summary>
            public DateTime? TokenExpires { get; set; }
            // Settings
            public AccountType AccountType { get; set; }
            public virtual Customer Customer { get; set; }
            public virtual UserSettings Settings { get; set; }

        }

        public class FleetActivity
        {

            public int FleetActivityId { get; set; }
            /// <summary>
            /// Issued and Returned are nullable times, and isIssued and isReturned are separate
            /// flags. Nothing here keeps a flag and its matching time in step.
            /// </summary>
            public DateTime? Issued { get; set; }
            public DateTime? Returned { get; set; }
            public DateTime Created { get; set; }
            /// <summary>
            /// The six is-flags are independent booleans, so more than one can be true at once. The
            /// type does not enforce a single kind of event.
            /// </summary>
            public bool isDamage { get; set; }
            public bool isRepair { get; set; }
            public bool isAtBase { get; set; }
            public bool isReport { get; set; }
            public bool isRequest { get; set; }
            public bool isIssued { get; set; }
            public bool isReturned { get; set; }
            public decimal RepairCost { get; set; }
            /// <summary>
            /// Stored as an int here, while FleetMovementCheck.Mileage is a string.
            /// </summary>
            public int Mileage { get; set; }
            /// <summary>
            /// Uses the five-step FuelLevel enum, while FleetMovementCheck stores fuel as a
            /// decimal. Moving a value between them needs a conversion.
            /// </summary>
            public FuelLevel FuelLevel { get; set; }
            
            public virtual List<Asset> Damages { get; set; }
            public virtual List<FleetActivityNotes> Notes { get; set; }

            public string CreatedBy { get; set; }
            public string EventName { get; set; }
            public string Comments { get; set; }
            public virtual User Driver { get; set; }

        }

        public class FleetMovements
        {

            public int FleetMovementsId { get; set; }            
            public DateTime CreatedAt { get; set; }
            /// <summary>
            /// Null when no time was requested. CreatedAt below is always present.
            /// </summary>
            public DateTime? RequestedDateTime { get; set; }
            public string VehicleIdentyfier { get; set; }
            public string AddressStart { get; set; }
            public string PostcodeStart { get; set; }
            public string AddressEnd { get; set; }
            public string PostcodeEnd { get; set; }
            /// <summary>
            /// Start, end and current coordinates are held as decimals, each longitude paired with
            /// its latitude.
            /// </summary>
            public decimal LongitudeStart { get; set; }
            public decimal LatitudeStart { get; set; }
            public decimal LongitudeEnd { get; set; }
            public decimal LatitudeEnd { get; set; }
            public decimal LongitudeCurrent { get; set; }
            public decimal LatitudeCurrent { get; set; }
            /// <summary>
            /// The numeric duration. The two strings below keep a prediction and a text form
            /// separately, and nothing here derives one from another.
            /// </summary>
            public int TimeTaken { get; set; }
            public string TimeTakenPrediction { get; set; }
            public string TimeTakenString { get; set; }


            public string Notes { get; set; }
            public string ContactDetails { get; set; }

            public bool isCompleted { get; set; }
            public bool isRequested { get; set; }

            public string Signature { get; set; }

            public Vehicles Vehicle { get; set; }
            /// <summary>
            /// One movement can hold several checks. Each check's CheckTime says whether it was
            /// taken Before or After.
            /// </summary>
            public List<FleetMovementCheck> Checks { get; set; }
            public User RequestedBy { get; set; }
            public User AssignedTo { get; set; }
        }
        
        public class FleetActivityNotes
        {

            public int FleetActivityNotesId { get; set; }            
            public string Note { get; set; }
            public DateTime CreatedAt { get; set; }
            public string CreatedBy { get; set; }

        }
        
        public class FleetMovementCheck
        {

            public int FleetMovementCheckId { get; set; }            
            public CheckTime CheckTime { get; set; }
            public DateTime CreatedAt { get; set; }
            /// <summary>
            /// Position at the time of the check, in the same decimal form as the movement
            /// coordinates.
            /// </summary>
            public decimal Longitude { get; set; }
            public decimal Latitude { get; set; }
            public string Mileage { get; set; }
            /// <summary>
            /// A decimal, unlike the FuelLevel enum used on FleetActivity.
            /// </summary>
            public decimal FuelLevel { get; set; }
            public bool isDamaged { get; set; }
            public string Notes { get; set; }
            public List<Asset> Images { get; set; } 
        }
        #endregion
        
        #region Enums

        /// <summary>
        /// Values run 0 to 4 in declared order: Empty=0, QuaterEmpty=1, Half=2, QuaterFull=3,
        /// Full=4. Reordering them changes any stored numbers.
        /// </summary>
        public enum FuelLevel
        {
            Empty,
            QuaterEmpty,
            Half,
            QuaterFull,
            Full
        }

        public enum StepStatus
        {
            New,
            Approved,
            Rejected
        }

        /// <summary>
        /// Numbered from God=0 to User=7 in declared order, so adding or moving a member shifts the
        /// meaning of stored values.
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
        /// Before=0 is the default for a check whose CheckTime is never set.
        /// </summary>
        public enum CheckTime
        {
            Before,
            After
        }

        #endregion
    }
}
