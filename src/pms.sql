-- Schema of the parking database that the service reads and writes (SQLite).
-- Create it with: sqlite3 pms.db < src/pms.sql

-- ThirdService and parkCharges tables

-- Setting tables (businessSetting, sysSetting, areaSetting, hardwareSetting, monthlyMag)
CREATE TABLE MonCdBscInfo (
    cdId TEXT PRIMARY KEY,
    ParkID TEXT,
    cdCode TEXT,
    carNum TEXT,
    name TEXT,
    phone TEXT,
    uIdCdNum TEXT,
    uAddr TEXT,
    carType TEXT,
    carColor TEXT,
    kd_id INTEGER,
    st_tm DATETIME,
    ov_tm DATETIME,
    lastDoTm DATETIME,
    DownTime DATETIME,
    CTime DATETIME,
    MTime DATETIME,
    devTag INTEGER,
    isOpen INTEGER,
    cdTag INTEGER,
    inStatus TEXT,
    outStatus TEXT,
    addMsg2 TEXT,
    Spaces INTEGER
);
CREATE TABLE MonCdDevConn (
    cdId TEXT,
    areaKd2_id TEXT,
    tag INTEGER,
    PRIMARY KEY (cdId, areaKd2_id)
);
CREATE TABLE MonCdKdInfo (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    name TEXT,
    psbkSta INTEGER,
    shouldPay NUMERIC,
    months INTEGER,
    IntervalTm INTEGER,
    feteDaySta INTEGER,
    restDaySta INTEGER,
    ParkID TEXT
);
CREATE TABLE MonCdLimitTmInfo (
    kd_id INTEGER,
    Monday TEXT,
    Tuesday TEXT,
    Wednesday TEXT,
    Thursday TEXT,
    Friday TEXT,
    Saturday TEXT,
    Sunday TEXT,
    ParkID TEXT
);
CREATE TABLE MonCdAddMonInfoTemp (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    cdId TEXT,
    dealStyle INTEGER,
    cashierCode TEXT,
    doTm DATETIME,
    payPcAdr TEXT,
    shouldPay REAL,
    realPay REAL,
    PresentPay INTEGER,
    st_tm DATETIME,
    ov_tm DATETIME
);
CREATE TABLE LicensePlate (
    CarNo TEXT PRIMARY KEY,
    ParkID TEXT,
    Address TEXT,
    Agency TEXT,
    CardNo TEXT,
    CarNoPicUrl TEXT,
    CarPicUrl TEXT,
    CheckRecord TEXT,
    CheCode TEXT,
    City TEXT,
    CurbWeight TEXT,
    EngineNo TEXT,
    ExpireEnd DATETIME,
    ExpireStart DATETIME,
    IssueTime DATETIME,
    FileCode TEXT,
    Insurance TEXT,
    LimitDriveNum TEXT,
    MobilePhone TEXT,
    Name TEXT,
    PicUrl TEXT,
    Remark TEXT,
    Sex TEXT,
    Type TEXT
);
CREATE TABLE TempDealUserTypeInfo (
    serialNum TEXT PRIMARY KEY,
    cd_id TEXT,
    userType TEXT,
    value TEXT
);
CREATE TABLE RateInfoList1 (
    id INTEGER PRIMARY KEY,
    freeTm INTEGER
);
CREATE TABLE SpecialRateInfoOne (
    id INTEGER PRIMARY KEY,
    freeTm INTEGER
);
CREATE TABLE Park (
    PMSID TEXT PRIMARY KEY,
    name TEXT
);
CREATE TABLE InitTktInfo (
    ImageAdr TEXT
);
CREATE TABLE AreaKd1 (
    id INTEGER PRIMARY KEY,
    name TEXT,
    maxCarNum INTEGER
);
CREATE TABLE AreaKd2 (
    id INTEGER PRIMARY KEY,
    name TEXT,
    maxCarNum INTEGER,
    areaKd1_id INTEGER,
    leaveTm INTEGER
);
CREATE TABLE DevConnDevInfo (
    devAdr TEXT PRIMARY KEY,
    cdDevAdr TEXT,
    AlarmIP TEXT
);
CREATE TABLE PcPlateIdentify (
    devAdr TEXT,
    pcAdr TEXT
);
CREATE TABLE PcInfo (
    pcAdr TEXT PRIMARY KEY,
    devCom TEXT,
    videoModel INTEGER
);
