-- Schema of the parking database that the service reads and writes (SQLite).
-- Create it with: sqlite3 pms.db < src/pms.sql

-- ThirdService and parkCharges tables

-- Setting tables (businessSetting, sysSetting, areaSetting, hardwareSetting, monthlyMag)
