// Makes the two default SQLite databases that 001 ships as resources (Res/_DB/*.dat) from the
// contexts' own model and seed rows. Run from the repository root:
//   dotnet run tools/make-default-dbs.cs
#:property PublishAot=false
#:project ../020_EVRINOBelsatixDatabase/EVRINO.Belsatix.Database.csproj

using EVRINO.Belsatix.Common;

var dir = Path.GetFullPath("001_EVRINOBelsatixAppMain/src/Res/_DB");
Directory.CreateDirectory(dir);

var file = Path.Combine(dir, "EntityDatas.dat");
File.Delete(file);
AppConfig.ConnectionString = $"Data Source={file};Pooling=false";
using (var db = new EVRINO.Belsatix.Database.DBContext()) db.Database.EnsureCreated();

var file_logs = Path.Combine(dir, "DatasWork.dat");
File.Delete(file_logs);
AppConfig.ConnectionString_Logs = $"Data Source={file_logs};Pooling=false";
using (var db = new EVRINO.Belsatix.Database_Logs.DBContext_Logs()) db.Database.EnsureCreated();
