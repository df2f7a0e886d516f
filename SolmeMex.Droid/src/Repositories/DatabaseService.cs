/*
 * Stores car wash jobs, car wash records, damage jobs, diagram jobs and error messages in a local
 * SQLite file through sqlite-net, so work can be kept on the device and later marked as synced.
 * Every public method follows the same path: open a fresh connection to the file in path, take the
 * shared static lock, create the target table through IsTableExists and CreateTable if it is
 * missing, run one insert, query, update or delete, then close. The Synced flag splits each table
 * into pending rows and synced rows, and the Get methods read these separately. Failures never
 * propagate: list and record readers return null or false, and writers return a DbResponse whose
 * Status is false and whose Message holds the exception text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SQLite;

namespace SolmeMex.Droid.Repositories
{
    /// <summary>
    /// Instances hold no connection and no per-call state. Each method opens and disposes its own
    /// connection, so callers need no setup or teardown order, and one instance or many can be
    /// used.
    /// </summary>
    public class DatabaseService
    {
        /// <summary>
        /// Full path of the database file, built from the folder for SpecialFolder.Personal plus
        /// the file name. SQLiteConnection opens it with its default flags, which create the file
        /// on first use, so no separate create step is needed.
        /// </summary>
        private string path = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "Tortador.db");


        /// <summary>
        /// Static, so every DatabaseService instance serializes on the same object. Each method
        /// holds it across the table check, the statement and Close, so two threads cannot both see
        /// a table as missing and create it at once. The connection itself is opened before the
        /// lock is taken.
        /// </summary>
        protected static object databaseLock = new object();


        #region Models

        /// <summary>
        /// Diagram row tied to an entry by EntryId. sqlite-net names its table after the class,
        /// which is the string passed to IsTableExists.
        /// </summary>
        public class DiagramTable
        {
            /// <summary>
            /// SQLite assigns Id on insert. The Update methods find rows by it, so a model passed
            /// to them must carry the Id of a stored row.
            /// </summary>
            [PrimaryKey, AutoIncrement]
            public int Id { get; set; }
            public int EntryId { get; set; }
            public string Diagram { get; set; }
            /// <summary>
            /// False on new rows unless the caller sets it. GetDiagramJobs returns only rows where
            /// this is still false.
            /// </summary>
            public bool Synced { get; set; }
        }

        /// <summary>
        /// Result of the write methods. Status starts false and becomes true only after the
        /// statement and Close both succeed. Message is filled only on failure, with the full
        /// exception text, and stays null on success.
        /// </summary>
        public class DbResponse
        {
            public bool Status { get; set; }
            public string Message { get; set; }
        }
        /// <summary>
        /// Log row written by AddError, where CreatedAt is always set in UTC.
        /// </summary>
        public class ErrorTable
        {
            [PrimaryKey, AutoIncrement]
            public int Id { get; set; }
            public DateTime CreatedAt { get; set; }
            public string Message { get; set; }
        }
        /// <summary>
        /// Queue row linking a CarWashId to an Images string. AddCarWashJob creates it with Synced
        /// false, UpdateCarWashJob can change that flag, and the two Get methods each read one
        /// side.
        /// </summary>
        public class CarWashTable
        {
            [PrimaryKey, AutoIncrement]
            public int Id { get; set; }
            public int CarWashId { get; set; }
            public string Images { get; set; }
            public bool Synced { get; set; }
        }
        /// <summary>
        /// Damage row for a JobId with its Images string. GetDamages reads only the rows whose
        /// Synced is false.
        /// </summary>
        public class DamageTable
        {
            [PrimaryKey, AutoIncrement]
            public int Id { get; set; }
            public int JobId { get; set; }
           
            public string Images { get; set; }
            public bool Synced { get; set; }
        }

        /// <summary>
        /// Full car wash record. Synced decides whether GetCarWashes or GetSyncedCarWashes returns
        /// it and also limits CheckCarWash. SyncedCarWashId, Completed, ImagesSynced, Images and
        /// Synced are the only fields UpdateCarWash writes back.
        /// </summary>
        public class CarWashHelper
        {
            [PrimaryKey, AutoIncrement]
            public int Id { get; set; }
            public int SyncedCarWashId { get; set; }
            public DateTime CreatedAt { get; set; }
            public string Notes { get; set; }
            public string AddedBy { get; set; }
            public string SignatureUser { get; set; }
            public string Client { get; set; }
            public string VehicleReg { get; set; }
            public int CodeId { get; set; }
            public int LocationId { get; set; }
            public int CustomerId { get; set; }
            public int UserId { get; set; }
            public bool Synced { get; set; }
            public bool ImagesSynced { get; set; }
            public bool Completed { get; set; }
            public string Images { get; set; }
        }

        /// <summary>
        /// Image row keyed both to a local CarWashId and to a SyncedCarWashId, with a URL string, a
        /// type string and its own Synced flag.
        /// </summary>
        public class CarWashImages
        {
            [PrimaryKey, AutoIncrement]
            public int Id { get; set; }
            public int CarWashId { get; set; }
            public int SyncedCarWashId { get; set; }
          
            public string ImageUrl { get; set; }
            public string ImageType { get; set; }
            public bool Synced { get; set; }
        }
        #endregion


        /// <summary>
        /// Inserts a new CarWashTable row for id and images. Its Synced stays false, so
        /// GetCarWashJobs returns it until UpdateCarWashJob sets the flag. Calling twice with the
        /// same id adds two rows, since only Id is a key.
        /// </summary>
        public DbResponse AddCarWashJob(int id, string images)
        {
            var response = new DbResponse { Status = false };
            try
            {
                // The using declaration disposes the connection when the method leaves, both on
                // the return inside the lock and on the catch path. The explicit Close before each
                // return ends it sooner.
                using var connection = new SQLiteConnection(path);

                lock (databaseLock)
                {
                    // IsTableExists returns false both for a missing table and for any error while
                    // checking. In either case CreateTable runs before the first statement that
                    // needs the table.
                    if (IsTableExists(connection, "CarWashTable") == false)
                    {
                        connection.CreateTable<CarWashTable>();
                    }

                    var model = new CarWashTable();

                    model.CarWashId = id;
                    model.Images = images;

                    connection.Insert(model);
                    connection.Close();

                    // Status is set only after Insert and Close return. Any throw from them jumps
                    // to the catch with Status still false.
                    response.Status = true;
                    return response;
                }
            }

            catch (Exception exp)
            {
                response.Message = exp.ToString();
                return response;
            }
        }

        /// <summary>
        /// Returns every CarWashTable row still unsynced, or an empty list when there are none. It
        /// returns null only when opening, creating or querying throws, so callers must tell null
        /// apart from an empty list.
        /// </summary>
        public List<CarWashTable> GetCarWashJobs()
        {

            try
            {
                using var connection = new SQLiteConnection(path);

                lock (databaseLock)
                {
                    if (IsTableExists(connection, "CarWashTable") == false)
                    {
                        connection.CreateTable<CarWashTable>();
                    }

                    // sqlite-net turns this Where into SQL, and ToList runs it while the
                    // connection is still open, before Close.
                    var res = connection.Table<CarWashTable>().Where(x => x.Synced == false).ToList();

                    connection.Close();

                    return res;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Same as GetCarWashJobs, but for rows already marked Synced, with the same null-on-error
        /// rule.
        /// </summary>
        public List<CarWashTable> GetSyncedCarWashJobs()
        {

            try
            {
                using var connection = new SQLiteConnection(path);

                lock (databaseLock)
                {
                    if (IsTableExists(connection, "CarWashTable") == false)
                    {
                        connection.CreateTable<CarWashTable>();
                    }

                    var res = connection.Table<CarWashTable>().Where(x => x.Synced == true).ToList();

                    connection.Close();

                    return res;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Looks up the stored row by model.Id and copies only Synced and Images onto it, so the
        /// CarWashId in model is ignored. If no row has that Id, result is null and setting Synced
        /// throws. The caller then gets Status false with the exception text in Message.
        /// </summary>
        public DbResponse UpdateCarWashJob(CarWashTable model)
        {
            var response = new DbResponse { Status = false };
            try
            {
                using var connection = new SQLiteConnection(path);

                lock (databaseLock)
                {
                    if (IsTableExists(connection, "CarWashTable") == false)
                    {
                        connection.CreateTable<CarWashTable>();
                    }

                    // For a model.Id of 7, this first reads the stored row with Id 7. The Update
                    // then writes the stored values for every column except the two copied below.
                    var result = connection.Table<CarWashTable>().Where(x => x.Id == model.Id).FirstOrDefault();

                    result.Synced = model.Synced;
                    result.Images = model.Images;

                    connection.Update(result);
                    connection.Close();

                    response.Status = true;
                    return response;
                }
            }

            catch (Exception exp)
            {
                response.Message = exp.ToString();
                return response;
            }
        }

        /// <summary>
        /// Deletes the CarWashTable row whose Id equals id. Status is true whether one row or none
        /// matched, since the count returned into res does not affect the result.
        /// </summary>
        public DbResponse RemoveCarWashJobs(int id)
        {
            var response = new DbResponse { Status = false };
            try
            {
                using var connection = new SQLiteConnection(path);

                lock (databaseLock)
                {
                    if (IsTableExists(connection, "CarWashTable") == false)
                    {
                        connection.CreateTable<CarWashTable>();
                    }

                    var res = connection.Table<CarWashTable>().Delete(x => x.Id == id);


                    connection.Close();

                    response.Status = true;
                    return response;
                }
            }
            catch (Exception exp)
            {
                response.Message = exp.ToString();
                return response;
            }
        }

        /// <summary>
        /// Appends an ErrorTable row stamped with DateTime.UtcNow. If this write fails, the reason
        /// appears only in the returned Message and is not stored.
        /// </summary>
        public DbResponse AddError(string message)
        {
            var response = new DbResponse { Status = false };
            try
            {
                using var connection = new SQLiteConnection(path);

                lock (databaseLock)
                {
                    if (IsTableExists(connection, "ErrorTable") == false)
                    {
                        connection.CreateTable<ErrorTable>();
                    }

                    var model = new ErrorTable();
                    model.CreatedAt = DateTime.UtcNow;
                    model.Message = message;

                    connection.Insert(model);
                    connection.Close();

                    response.Status = true;
                    return response;
                }
            }

            catch (Exception exp)
            {
                response.Message = exp.ToString();
                return response;
            }
        }

        /// <summary>
        /// Returns all error rows with no filter and no ordering clause, so the order is whatever
        /// SQLite's table scan yields. Returns null on exception.
        /// </summary>
        public List<ErrorTable> GetErrors()
        {
            try
            {
                using var connection = new SQLiteConnection(path);

                lock (databaseLock)
                {
                    if (IsTableExists(connection, "ErrorTable") == false)
                    {
                        connection.CreateTable<ErrorTable>();
                    }

                    var res = connection.Table<ErrorTable>().ToList();

                    connection.Close();

                    return res;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Inserts the caller's CarWashHelper as given, with its Synced and Completed values.
        /// sqlite-net writes the generated key back into model.Id, the value that GetCarWash,
        /// UpdateCarWash and RemoveCarWash match on.
        /// </summary>
        public DbResponse AddNewCarWash(CarWashHelper model)
        {
            var response = new DbResponse { Status = false };
            try
            {
                using var connection = new SQLiteConnection(path);

                lock (databaseLock)
                {
                    if (IsTableExists(connection, "CarWashHelper") == false)
                    {
                        connection.CreateTable<CarWashHelper>();
                    }

                    connection.Insert(model);
                    connection.Close();

                    response.Status = true;
                    return response;
                }
            }

            catch (Exception exp)
            {
                response.Message = exp.ToString();
                return response;
            }
        }

        /// <summary>
        /// Returns pending records only, meaning rows whose Synced is false. Returns null on
        /// exception.
        /// </summary>
        public List<CarWashHelper> GetCarWashes()
        {
            try
            {
                using var connection = new SQLiteConnection(path);

                lock (databaseLock)
                {
                    if (IsTableExists(connection, "CarWashHelper") == false)
                    {
                        connection.CreateTable<CarWashHelper>();
                    }

                    var res = connection.Table<CarWashHelper>().Where(x => x.Synced == false).ToList();

                    connection.Close();

                    return res;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Reports whether an unsynced record exists with exactly this VehicleReg. The match is SQL
        /// string equality, so any difference in case or spacing counts as a different plate. It
        /// also returns false when any step throws, so false does not prove that no such record
        /// exists.
        /// </summary>
        public bool CheckCarWash(string carreg)
        {
            try
            {
                using var connection = new SQLiteConnection(path);

                lock (databaseLock)
                {
                    if (IsTableExists(connection, "CarWashHelper") == false)
                    {
                        connection.CreateTable<CarWashHelper>();
                    }



                    // For example, a record whose Synced is already true does not match. A new
                    // pending record for the same plate can still be added, and this query then
                    // finds it and the method returns true.
                    var res = connection.Table<CarWashHelper>().Where(x => x.VehicleReg == carreg && x.Synced == false).FirstOrDefault();
                    if (res == null)
                    {
                        connection.Close();
                        return false;
                    }
                    connection.Close();

                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the record with this Id. It returns null both when no such record exists and
        /// when an exception is caught.
        /// </summary>
        public CarWashHelper GetCarWash(int id)
        {
            try
            {
                using var connection = new SQLiteConnection(path);

                lock (databaseLock)
                {
                    if (IsTableExists(connection, "CarWashHelper") == false)
                    {
                        connection.CreateTable<CarWashHelper>();
                    }

                    var res = connection.Table<CarWashHelper>().Where(x => x.Id == id).FirstOrDefault();

                    connection.Close();

                    return res;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Deletes by Id whatever the row's Synced value is. It returns true even when no row
        /// matched, so false means only that an exception was caught.
        /// </summary>
        public bool RemoveCarWash(int id)
        {
            try
            {
                using var connection = new SQLiteConnection(path);

                lock (databaseLock)
                {
                    if (IsTableExists(connection, "CarWashHelper") == false)
                    {
                        connection.CreateTable<CarWashHelper>();
                    }

                    var res = connection.Table<CarWashHelper>().Delete(x => x.Id == id);

                    connection.Close();

                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Reads the stored record for model.Id and overwrites five fields: Synced, Images,
        /// SyncedCarWashId, Completed and ImagesSynced. Notes, VehicleReg, the id fields and the
        /// rest keep their stored values, whatever model holds. A missing Id makes result null and
        /// ends in Status false with the exception text.
        /// </summary>
        public DbResponse UpdateCarWash(CarWashHelper model)
        {
            var response = new DbResponse { Status = false };
            try
            {
                using var connection = new SQLiteConnection(path);

                lock (databaseLock)
                {
                    if (IsTableExists(connection, "CarWashHelper") == false)
                    {
                        connection.CreateTable<CarWashHelper>();
                    }

                    var result = connection.Table<CarWashHelper>().Where(x => x.Id == model.Id).FirstOrDefault();

                    result.Synced = model.Synced;
                    result.Images = model.Images;
                    result.SyncedCarWashId = model.SyncedCarWashId;
                    result.Completed = model.Completed;
                    result.ImagesSynced = model.ImagesSynced;

                    connection.Update(result);
                    connection.Close();

                    response.Status = true;
                    return response;
                }
            }

            catch (Exception exp)
            {
                response.Message = exp.ToString();
                return response;
            }
        }

        /// <summary>
        /// Returns records whose Synced is true, the complement of GetCarWashes. Returns null on
        /// exception.
        /// </summary>
        public List<CarWashHelper> GetSyncedCarWashes()
        {
            try
            {
                using var connection = new SQLiteConnection(path);

                lock (databaseLock)
                {
                    if (IsTableExists(connection, "CarWashHelper") == false)
                    {
                        connection.CreateTable<CarWashHelper>();
                    }

                    var res = connection.Table<CarWashHelper>().Where(x => x.Synced == true).ToList();

                    connection.Close();

                    return res;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Deletes one CarWashHelper row by Id. The Id is matched whatever the row's Synced value
        /// is, and Status is true even if nothing was deleted.
        /// </summary>
        public DbResponse RemoveSyncedCarWashes(int id)
        {
            var response = new DbResponse { Status = false };
            try
            {
                using var connection = new SQLiteConnection(path);

                lock (databaseLock)
                {
                    if (IsTableExists(connection, "CarWashHelper") == false)
                    {
                        connection.CreateTable<CarWashHelper>();
                    }

                    var res = connection.Table<CarWashHelper>().Delete(x => x.Id == id);


                    connection.Close();

                    response.Status = true;
                    return response;
                }
            }
            catch (Exception exp)
            {
                response.Message = exp.ToString();
                return response;
            }
        }

        /// <summary>
        /// Inserts the caller's DamageTable row unchanged, so its Synced value decides whether
        /// GetDamages returns it. The new key is written back into model.Id.
        /// </summary>
        public DbResponse AddDamageJob(DamageTable model)
        {
            var response = new DbResponse { Status = false };
            try
            {
                using var connection = new SQLiteConnection(path);

                lock (databaseLock)
                {
                    if (IsTableExists(connection, "DamageTable") == false)
                    {
                        connection.CreateTable<DamageTable>();
                    }

                    connection.Insert(model);
                    connection.Close();

                    response.Status = true;
                    return response;
                }
            }

            catch (Exception exp)
            {
                response.Message = exp.ToString();
                return response;
            }
        }

        /// <summary>
        /// Copies Images and Synced from model onto the stored row with the same Id, and keeps the
        /// stored JobId. If no row matches, the method returns Status false with the exception
        /// text.
        /// </summary>
        public DbResponse UpdateDamage(DamageTable model)
        {
            var response = new DbResponse { Status = false };
            try
            {
                using var connection = new SQLiteConnection(path);

                lock (databaseLock)
                {
                    if (IsTableExists(connection, "DamageTable") == false)
                    {
                        connection.CreateTable<DamageTable>();
                    }

                    var result = connection.Table<DamageTable>().Where(x => x.Id == model.Id).FirstOrDefault();

                    result.Images = model.Images;
                    result.Synced = model.Synced;

                    connection.Update(result);
                    connection.Close();

                    response.Status = true;
                    return response;
                }
            }

            catch (Exception exp)
            {
                response.Message = exp.ToString();
                return response;
            }
        }

        /// <summary>
        /// Returns damage rows whose Synced is false, or null on exception.
        /// </summary>
        public List<DamageTable> GetDamages()
        {

            try
            {
                using var connection = new SQLiteConnection(path);

                lock (databaseLock)
                {
                    if (IsTableExists(connection, "DamageTable") == false)
                    {
                        connection.CreateTable<DamageTable>();
                    }

                    var res = connection.Table<DamageTable>().Where(x => x.Synced == false).ToList();

                    connection.Close();

                    return res;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Deletes the damage row with this Id. Status is true even when no row matched.
        /// </summary>
        public DbResponse RemoveDamage(int id)
        {
            var response = new DbResponse { Status = false };
            try
            {
                using var connection = new SQLiteConnection(path);

                lock (databaseLock)
                {
                    if (IsTableExists(connection, "DamageTable") == false)
                    {
                        connection.CreateTable<DamageTable>();
                    }

                    var res = connection.Table<DamageTable>().Delete(x => x.Id == id);


                    connection.Close();

                    response.Status = true;
                    return response;
                }
            }
            catch (Exception exp)
            {
                response.Message = exp.ToString();
                return response;
            }
        }

        /// <summary>
        /// Inserts the caller's DiagramTable row as given, with EntryId, Diagram and Synced stored
        /// as passed.
        /// </summary>
        public DbResponse AddDiagramJob(DiagramTable model)
        {
            var response = new DbResponse { Status = false };
            try
            {
                using var connection = new SQLiteConnection(path);

                lock (databaseLock)
                {
                    if (IsTableExists(connection, "DiagramTable") == false)
                    {
                        connection.CreateTable<DiagramTable>();
                    }



                    connection.Insert(model);
                    connection.Close();

                    response.Status = true;
                    return response;
                }
            }

            catch (Exception exp)
            {
                response.Message = exp.ToString();
                return response;
            }
        }

        /// <summary>
        /// Copies only Synced onto the stored row, so a changed Diagram or EntryId in model is not
        /// written. If no row matches, the method returns Status false with the exception text.
        /// </summary>
        public DbResponse UpdateDiagramJob(DiagramTable model)
        {
            var response = new DbResponse { Status = false };
            try
            {
                using var connection = new SQLiteConnection(path);

                lock (databaseLock)
                {
                    if (IsTableExists(connection, "DiagramTable") == false)
                    {
                        connection.CreateTable<DiagramTable>();
                    }

                    var result = connection.Table<DiagramTable>().Where(x => x.Id == model.Id).FirstOrDefault();

                    result.Synced = model.Synced;

                    connection.Update(result);
                    connection.Close();

                    response.Status = true;
                    return response;
                }
            }

            catch (Exception exp)
            {
                response.Message = exp.ToString();
                return response;
            }
        }

        /// <summary>
        /// Returns diagram rows still waiting to sync, or null on exception.
        /// </summary>
        public List<DiagramTable> GetDiagramJobs()
        {
            try
            {
                using var connection = new SQLiteConnection(path);

                lock (databaseLock)
                {
                    if (IsTableExists(connection, "DiagramTable") == false)
                    {
                        connection.CreateTable<DiagramTable>();
                    }

                    var res = connection.Table<DiagramTable>().Where(x => x.Synced == false).ToList();

                    connection.Close();

                    return res;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }




        #region Create db

        /// <summary>
        /// Asks SQLite for the column list of tableName through GetTableInfo. A missing table gives
        /// an empty list, so a Count above zero means the table is present. Any exception is
        /// treated as absent, which makes callers run CreateTable. Callers pass the model class
        /// name, which is the table name sqlite-net gives these classes.
        /// </summary>
        public bool IsTableExists(SQLiteConnection connection, string tableName)
        {
            try
            {
                List<SQLiteConnection.ColumnInfo> result = connection.GetTableInfo(tableName);
                if (result.Count > 0)
                    return true;
                else
                    return false;
            }
            catch
            {
                return false;
            }

        }

        #endregion
    }
}
