// A short example of the fleet entities library: a fleet with a vehicle, an activity with a note
// and a movement with a before-check, printed as JSON.
using System;
using System.Collections.Generic;
using ClassLibrary;
using Newtonsoft.Json;

namespace ClassLibrary.Example
{
    /// <summary>
    /// Console entry point for the example; it uses only the library and Json.NET.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Builds one fleet object graph in memory and prints it; nothing is read or stored.
        /// </summary>
        public static void Main()
        {
            // One fleet holds one vehicle, one activity and one movement, all set through object
            // initialisers.
            var fleet = new FleetEntities.Fleet
            {
                FleetId = 1,
                Vehicle = new FleetEntities.Vehicles { Make = "Ford", Model = "Transit", CarReg = "AB12 CDE" },
                Activities = new List<FleetEntities.FleetActivity>
                {
                    new FleetEntities.FleetActivity
                    {
                        // The activity stores its fuel level as the FuelLevel enum value Full and
                        // its mileage as the number 12000.
                        Created = DateTime.Now, EventName = "Issued", Mileage = 12000, FuelLevel = FleetEntities.FuelLevel.Full,
                        Notes = new List<FleetEntities.FleetActivityNotes> { new FleetEntities.FleetActivityNotes { Note = "Keys handed over", CreatedAt = DateTime.Now } }
                    }
                },
                Movements = new List<FleetEntities.FleetMovements>
                {
                    new FleetEntities.FleetMovements
                    {
                        // VehicleIdentyfier repeats the vehicle's CarReg, "AB12 CDE". Its
                        // before-check stores the same mileage as the string "12000" and the fuel
                        // as the decimal 1, not as the activity's enum.
                        CreatedAt = DateTime.Now, VehicleIdentyfier = "AB12 CDE", AddressStart = "Depot", AddressEnd = "Client site",
                        Checks = new List<FleetEntities.FleetMovementCheck>
                        {
                            new FleetEntities.FleetMovementCheck { CheckTime = FleetEntities.CheckTime.Before, CreatedAt = DateTime.Now, Mileage = "12000", FuelLevel = 1m }
                        }
                    }
                }
            };
            // Json.NET serialises the whole graph, nested lists included, and Formatting.Indented
            // puts each property on its own line.
            Console.WriteLine(JsonConvert.SerializeObject(fleet, Formatting.Indented));
        }
    }
}
