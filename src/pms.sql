-- Schema of the parking database that the service reads and writes (SQLite).
-- Create it with: sqlite3 pms.db < src/pms.sql

-- ThirdService and parkCharges tables
-- Push queue: rows waiting to be pushed to the platform ServerID, oldest first (PushID).
-- PushTableName/PushKey name the record (serialNum, id or TradingInfoID); PushType 1 in, 2 out, 3 payment.
CREATE TABLE PushInfoDetail (
    PushID INTEGER PRIMARY KEY AUTOINCREMENT,
    PushTableName TEXT,
    PushType INTEGER,
    PushKey TEXT,
    ParkID TEXT,
    ServerID TEXT
);

-- Platforms: SR1 ZTE, SR2 SPT, SR3 BC, SR4 BlackCat, SR5 SHLZJ, QF (DataStatus 1 = in use)
CREATE TABLE PushServerInfo (
    ServerID TEXT PRIMARY KEY,
    IPAddress TEXT,
    Port TEXT,
    DataStatus INTEGER,
    AddMessage1 TEXT,
    AddMessage2 TEXT,
    AddMessage3 TEXT
);

-- The platform's id (ParkinglotId) and token for a local park on one platform
CREATE TABLE PushParkInfo (
    ParkID TEXT,
    ServerID TEXT,
    ParkinglotId TEXT,
    Token TEXT,
    PRIMARY KEY (ParkID, ServerID)
);

-- The car park (remaining spaces are read as TotalSpace - SurplusSpace)
CREATE TABLE T_PAK_Parkinglot (
    ParkinglotID TEXT PRIMARY KEY,
    ParkinglotName TEXT,
    Address TEXT,
    TEL TEXT,
    Mobile TEXT,
    URL TEXT,
    Longitude DECIMAL,
    Latitude DECIMAL,
    Status INTEGER,
    Grade INTEGER,
    CTime DATETIME,
    MTime DATETIME,
    LastCommTime DATETIME,
    TotalSpace INTEGER,
    SurplusSpace INTEGER,
    Account TEXT,
    Redpackets INTEGER,
    Extend1 TEXT,
    Extend2 TEXT,
    Extend3 TEXT,
    Extend4 TEXT,
    Extend5 TEXT,
    LocalServerIP TEXT,
    LocalServerPort TEXT,
    HeartbeatInterval INTEGER,
    FeteDayID TEXT,
    RestDayID TEXT,
    ProvinceName TEXT,
    CityName TEXT,
    DistrictName TEXT,
    InNum INTEGER,
    OutNum INTEGER,
    StartTm TEXT,
    EndTm TEXT
);

-- Temporary-car in/out records (dealTag 0 in the park, 1 left; leaveTm and other in minutes)
CREATE TABLE TmpCdInOutInfoTemp (
    serialNum TEXT PRIMARY KEY,
    cd_id TEXT,
    inCarNo TEXT,
    outCarNo TEXT,
    inTm DATETIME,
    outTm DATETIME,
    inPic TEXT,
    outPic TEXT,
    inDevAdr TEXT,
    outDevAdr TEXT,
    outUserCode TEXT,
    dealTag INTEGER DEFAULT 0,
    leaveTm INTEGER,
    shouldPay DECIMAL DEFAULT 0,
    realPay DECIMAL DEFAULT 0,
    ptickets DECIMAL DEFAULT 0,
    other DECIMAL DEFAULT 0,
    payTm DATETIME,
    payTag INTEGER,
    payPcAdr TEXT,
    remarks TEXT,
    deadline DATETIME,
    inPR2 INTEGER DEFAULT 0,
    outPR2 INTEGER DEFAULT 0
);

-- Monthly-car in/out records (also holds temporary records paid after leaving)
CREATE TABLE MonCdInOutInfoTemp (
    serialNum TEXT PRIMARY KEY,
    cdId TEXT,
    inCarNo TEXT,
    outCarNo TEXT,
    inTm DATETIME,
    outTm DATETIME,
    inPic TEXT,
    outPic TEXT,
    inDevAdr TEXT,
    outDevAdr TEXT,
    outUserCode TEXT,
    dealTag INTEGER DEFAULT 0,
    leaveTm INTEGER,
    shouldPay DECIMAL DEFAULT 0,
    realPay DECIMAL DEFAULT 0,
    ptickets DECIMAL DEFAULT 0,
    other DECIMAL DEFAULT 0,
    payTm DATETIME,
    payTag INTEGER,
    payPcAdr TEXT,
    remarks TEXT,
    deadline DATETIME,
    inPR2 INTEGER DEFAULT 0,
    outPR2 INTEGER DEFAULT 0
);

-- Payments on a record (addMonLater receivable, addMonReal paid, ptickets discount,
-- Remark payment mode, 8 = online; addmsg3 payment time)
CREATE TABLE AddMonToTmpDealTemp (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    serialNum TEXT,
    cd_id TEXT,
    addMonLater DECIMAL,
    addMonReal DECIMAL,
    ptickets DECIMAL,
    Remark TEXT,
    addMonUserCode TEXT,
    addmsg3 DATETIME
);

-- Coupons used on a record
CREATE TABLE CouponBargainInfoTemp (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    serialNum TEXT,
    name TEXT
);

-- Parking-lock trading records
CREATE TABLE TempTradingInfo (
    TradingInfoID TEXT PRIMARY KEY,
    ParkID TEXT,
    ParkLockNum TEXT,
    InTm DATETIME,
    PayTm DATETIME,
    OutTm DATETIME,
    LeaveTm INTEGER,
    ShouldPay DECIMAL,
    RealPay DECIMAL,
    OddChange DECIMAL,
    PayAddress TEXT,
    PayMode TEXT,
    PayUser TEXT,
    PayState INTEGER,
    DealTag INTEGER,
    StatTag INTEGER,
    Remark TEXT,
    AddMsg1 TEXT,
    AddMsg2 TEXT,
    DiscountID TEXT,
    Allpay DECIMAL,
    IsChecked INTEGER
);

-- Forced barrier openings (devTag '出票机' = entry)
CREATE TABLE ForceOpenBanister (
    id INTEGER PRIMARY KEY AUTOINCREMENT,
    devTag TEXT,
    devAdr TEXT,
    doTm DATETIME,
    devPic TEXT
);

-- Plate type of each plate (1 whitelist, -1 removed)
CREATE TABLE AllCdInfo (
    cdId TEXT PRIMARY KEY,
    cdType TEXT
);

-- Loop sensors, one row each (loopType 1 entry, 2 exit) with its lane device and last state
CREATE TABLE PressInfo (
    loopType INTEGER PRIMARY KEY,
    devAdr TEXT,
    state INTEGER,
    doTm DATETIME
);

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
