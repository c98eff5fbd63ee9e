-- Back end database for PostgreSQL: the tables behind the business layer (mCourier_BAL).
-- It stands in for the SQL Server database whose stored procedures the service called.

-- Masters (kept by other programs of the company; here rows a script or a test inserts)

CREATE TABLE StateMaster (StateId serial PRIMARY KEY, StateName varchar(100) NOT NULL, StateCode varchar(10));

CREATE TABLE CityMaster (CityId serial PRIMARY KEY, CityCode varchar(10), CityName varchar(100) NOT NULL,
    StateId int, Status boolean NOT NULL DEFAULT true);

CREATE TABLE AreaMaster (AreaId serial PRIMARY KEY, AreaName varchar(100) NOT NULL, CityId int, PinCode varchar(10));

-- BranchTypeId: 1, 2, 4 are branches, 3 sub-branches; SubBranchId: the branch a sub-branch belongs to (0: none).
CREATE TABLE BranchMaster (BranchId serial PRIMARY KEY, BranchName varchar(100) NOT NULL, BranchCode varchar(10),
    BranchTypeId int NOT NULL, CityId int, StateId int, SubBranchId int NOT NULL DEFAULT 0, ReNewDate timestamp, UserName varchar(50),
    IsBAGForwardCmpl boolean NOT NULL DEFAULT false, IsOGMInward boolean NOT NULL DEFAULT false,
    Address varchar(250), MobileNo varchar(15));

-- DocId: the user's branch (or delivery boy, client, ... by RoleID).
CREATE TABLE UserMaster (UserId serial PRIMARY KEY, U_Name varchar(50) NOT NULL, RoleID int NOT NULL, DocId int,
    CUG varchar(15));

CREATE TABLE DeliveryBoyMaster (DBId serial PRIMARY KEY, DBName varchar(100) NOT NULL, MobileNo varchar(15), BranchId int);

CREATE TABLE ClientMaster (ClientID serial PRIMARY KEY, CompanyName varchar(150) NOT NULL, BranchID int,
    ContactPerson varchar(100), MobileNo varchar(15), Address varchar(250), CityId int);

CREATE TABLE ProductMaster (ProductID serial PRIMARY KEY, ProductName varchar(50) NOT NULL, Prefix varchar(10),
    IsBookingCompulsory boolean NOT NULL DEFAULT false);

CREATE TABLE Settings (SettingId serial PRIMARY KEY, SCode varchar(50) NOT NULL, SValue varchar(250), Description varchar(250));

CREATE TABLE CoLoader (CLId serial PRIMARY KEY, CoLoaderName varchar(100) NOT NULL, BranchId int, MobileNo varchar(15));

CREATE TABLE NoDeliveryReason (NDRId serial PRIMARY KEY, Reason varchar(150) NOT NULL);

-- The branches a branch forwards to.
CREATE TABLE BranchForwardTo (BFTId serial PRIMARY KEY, BranchId int NOT NULL, ForwardTo int NOT NULL);

-- The branches a branch takes inward from, for an activity ("Bag Inward", "Local Inward").
CREATE TABLE InwardBranchMaster (IBMId serial PRIMARY KEY, BranchId int NOT NULL, InwardBranchId int NOT NULL,
    ActName varchar(50) NOT NULL, IsOutBase varchar(1) NOT NULL DEFAULT 'N');

-- C.Note series: stock coming in, allotted to a branch or a party, blocked

CREATE TABLE CNoteIncoming (IncomingId serial PRIMARY KEY, Prefix varchar(10) NOT NULL DEFAULT '', ProductId int NOT NULL,
    FromNo bigint NOT NULL, ToNo bigint NOT NULL, IncomingDate timestamp NOT NULL DEFAULT now());

CREATE TABLE CNoteAlloteBranch (AllotId serial PRIMARY KEY, Prefix varchar(10) NOT NULL DEFAULT '', ProductId int NOT NULL,
    BranchId int NOT NULL, FromNo bigint NOT NULL, ToNo bigint NOT NULL);

-- AlloteType 'Party': ClientId is a client; any other type: ClientId is a branch.
CREATE TABLE CNoteAlloteParty (AllotId serial PRIMARY KEY, Prefix varchar(10) NOT NULL DEFAULT '', ProductId int NOT NULL,
    AlloteType varchar(20) NOT NULL, ClientId int NOT NULL, PaymentMode varchar(20), FromNo bigint NOT NULL, ToNo bigint NOT NULL);

CREATE TABLE BlockSeries (BlockId serial PRIMARY KEY, Prefix varchar(10) NOT NULL DEFAULT '', ProductId int,
    BranchId int, FromNo bigint NOT NULL, ToNo bigint NOT NULL);

CREATE TABLE Notification (NotificationId serial PRIMARY KEY, UserName varchar(50), CNoteNo varchar(30), BranchName varchar(100),
    Module varchar(30), DocNo varchar(30), OtherBranch varchar(100), Category varchar(50), Message varchar(250),
    CreatedBy int, CreatedDate timestamp NOT NULL DEFAULT now());

-- Booking

-- A branch's cash rates for a booking type: DestinationType 'CITY' (DestId a city) or 'STATE' (DestId a state, -99 any other state);
-- QType 'Minimum' (Rate is the least amount) or a slab (Rate per SlabWt from StartWt to EndWt, in grams for RateType 'GRAM', else kg).
CREATE TABLE CashQuotation (CQId serial PRIMARY KEY, BranchId int NOT NULL, TypeId varchar(20) NOT NULL, DestinationType varchar(20) NOT NULL,
    DestId int NOT NULL, QType varchar(10) NOT NULL, RateType varchar(20) NOT NULL, Rate numeric(12,2),
    StartWt numeric(12,3), EndWt numeric(12,3), SlabWt numeric(12,3));

-- TypeId: the booking type ('CANCEL' for a cancelled booking); BookingImage: as the app sends it ('Cash' marks a cash booking).
-- BranchId: the sub-branch booked for, else the booking branch; SBBranchId: the booking branch when a sub-branch was given, else 0.
CREATE TABLE BookingMaster (BookingId serial PRIMARY KEY, BookingDate timestamp NOT NULL, ProductId int NOT NULL,
    Prefix varchar(10), FullCNoteNo varchar(30) NOT NULL, CNoteNo varchar(20) NOT NULL, ClientID int, BranchId int,
    BookingMode varchar(20), TypeId varchar(20), BookingImage varchar(250), IsCopyLoad varchar(10),
    ConsignorName varchar(150), ConsignorAddress varchar(250), ConsignorMobile varchar(15),
    ConsigneeName varchar(150), ConsigneeAddress varchar(250), ConsigneeMobile varchar(15),
    Destination int, WeightKgs int, WeightGms int, NoOfPcs int, BookingAmount numeric(12,2), GSTAmount numeric(12,2),
    NetAmount numeric(12,2), GSTPercent numeric(5,2), Remarks varchar(250), StateId int, ChWtKg int, ChWtGrm int,
    Source varchar(20), RefNo varchar(50), SBBranchId int, AreaId int, Pincode varchar(10),
    CreatedBy int, CreatedDate timestamp NOT NULL DEFAULT now(), UpdatedBy int, UpdatedDate timestamp);

-- One row per piece C.Note of a multi-piece booking.
CREATE TABLE BookingDetails (BDId serial PRIMARY KEY, BookingId int NOT NULL, PCNote varchar(30) NOT NULL,
    WtKg int, WtGrm int, ChWt numeric(12,3), BookingIdText varchar(30));

-- OGM outward: a manifest from a branch to a forwarded-to branch, C.Notes in bags

CREATE TABLE OGMOutwardMaster (OGMOutwardMId serial PRIMARY KEY, BranchId int, OutwardTypeId varchar(20), OGMNo varchar(30) NOT NULL,
    OutwardDate timestamp NOT NULL, OutwardModeId varchar(20), ForwardedTo int, OTC varchar(30), IsPrime boolean NOT NULL DEFAULT false,
    Remarks varchar(250), StateId int, TotalWtKg numeric(12,3), TotalPcs int, DoxType varchar(20),
    IsConfirm boolean NOT NULL DEFAULT false, CreatedBy int, CreatedDate timestamp NOT NULL DEFAULT now(), UpdatedBy int, UpdatedDate timestamp);

CREATE TABLE OGMOutwardDetails (OGMOutwardDId serial PRIMARY KEY, OGMOutwardMId int NOT NULL, PId int, Prefix varchar(10),
    FullCNoteNo varchar(30) NOT NULL, CNoteNo varchar(20) NOT NULL, BagNo varchar(30), BagType varchar(20),
    WtKgs int, WtGms int, Pcs int, Remarks varchar(250), IsReceived boolean NOT NULL DEFAULT false, Destination int,
    CreatedBy int, CreatedDate timestamp NOT NULL DEFAULT now());

-- OGM inward at the receiving branch (ReceivedBy)

CREATE TABLE OGMInwardMaster (OGMInwardMId serial PRIMARY KEY, OGMINo varchar(30), OGMIDate timestamp NOT NULL,
    ReceivedBy int NOT NULL, Remarks varchar(250), CreatedBy int, CreatedDate timestamp NOT NULL DEFAULT now());

CREATE TABLE OGMInwardDetails (OGMInwardDId serial PRIMARY KEY, OGMInwardMId int NOT NULL, PId int, Prefix varchar(10),
    FullCNoteNo varchar(30) NOT NULL, CNoteNo varchar(20) NOT NULL, WtKgs int, WtGms int, Pcs int, DestinationCityId int,
    Remarks varchar(250), CreatedBy int, CreatedDate timestamp NOT NULL DEFAULT now());

-- Bags forwarded by a branch (to ForwardTo) and bags taken in, with the C.Notes they hold

CREATE TABLE OGMBagForward (BagForwardId serial PRIMARY KEY, BranchId int NOT NULL, ForwardTo int, BagNo varchar(30) NOT NULL,
    CNoteNo varchar(20) NOT NULL, ForwardDate timestamp NOT NULL DEFAULT now(), CreatedBy int);

CREATE TABLE BagInward (BagInwardId serial PRIMARY KEY, BranchId int NOT NULL, BagNo varchar(30) NOT NULL,
    CNoteNo varchar(20) NOT NULL, InwardDate timestamp NOT NULL DEFAULT now(), CreatedBy int);

-- Special parcel in: a parcel taken in without an OGM

CREATE TABLE ParcelInDetail (PIDId serial PRIMARY KEY, InwardDate timestamp NOT NULL, PId int, CNoteNo varchar(20) NOT NULL,
    Prefix varchar(10), FullCNoteNo varchar(30) NOT NULL, BranchId int NOT NULL, OriginId int, WtKgs int, WtGms int, Pcs int,
    DestinationId int, BagNo varchar(30), Remarks varchar(250), CreatedBy int, CreatedDate timestamp NOT NULL DEFAULT now());

-- Local outward and inward: manifests between a branch and its sub-branches

CREATE TABLE LocalOutwardMaster (LOMId serial PRIMARY KEY, BranchId int NOT NULL, OutwardType varchar(20), ManifestNo varchar(30) NOT NULL,
    ForwardTo int, DeliveryBoyName varchar(100), OutwardDate timestamp NOT NULL, TotWtKgs int, TotWtGms int, TotPcs int,
    Remarks varchar(250), IsPrint boolean NOT NULL DEFAULT false, IsConfirm boolean NOT NULL DEFAULT false, StateId int,
    CreatedBy int, CreatedDate timestamp NOT NULL DEFAULT now(), UpdatedBy int, UpdatedDate timestamp);

CREATE TABLE LocalOutwardDetails (LODId serial PRIMARY KEY, LOMId int NOT NULL, PId int, Prefix varchar(10),
    FullCNoteNo varchar(30) NOT NULL, AWBNo varchar(20), MasterCNoteNo varchar(30), WtKgs int, WtGms int, Pcs int,
    Remarks varchar(250), IsReceived boolean NOT NULL DEFAULT false, DestinationId int, CreatedBy int,
    CreatedDate timestamp NOT NULL DEFAULT now(), UpdatedBy int, UpdatedDate timestamp);

CREATE TABLE LocalInwardMaster (LIMId serial PRIMARY KEY, InwardType varchar(20), InwardNo varchar(30) NOT NULL,
    InwardDate timestamp NOT NULL, ReceivedBy int NOT NULL, ReceivedFromId int, TotWtKgs int, TotWtGms int, TotPcs int,
    Remarks varchar(250), IsOutBase boolean NOT NULL DEFAULT false, IsConfirm boolean NOT NULL DEFAULT false,
    CreatedBy int, CreatedDate timestamp NOT NULL DEFAULT now(), UpdatedBy int, UpdatedDate timestamp);

CREATE TABLE LocalInwardDetails (LIDId serial PRIMARY KEY, LIMId int NOT NULL, PId int, Prefix varchar(10),
    FullCNoteNo varchar(30) NOT NULL, AWBNo varchar(20), MasterCNoteNo varchar(30), WtKgs int, WtGms int, Pcs int,
    DestinationId int, Remarks varchar(250), RecFromBranchId int, CreatedBy int, CreatedDate timestamp NOT NULL DEFAULT now(),
    UpdatedBy int, UpdatedDate timestamp);

-- Out for delivery: delivery run sheets (DRS) and their scanned pages

CREATE TABLE OutForDeliveryMaster (ODID serial PRIMARY KEY, BranchId int NOT NULL, ODDate timestamp NOT NULL, DBId int, AreaId int,
    DRSNo varchar(30) NOT NULL, PrintDRSNo varchar(30), Remarks varchar(250), IsDRSUpdate boolean NOT NULL DEFAULT false,
    CreatedBy int, CreatedDate timestamp NOT NULL DEFAULT now());

CREATE TABLE OutForDeliveryDetails (ODDId serial PRIMARY KEY, ODID int NOT NULL, OriginId int, PId int, Prefix varchar(10),
    CNoteNo varchar(20) NOT NULL, FullCNoteNo varchar(30) NOT NULL, MasterCNoteNo varchar(30), WtKgs int, WtGms int, Pcs int,
    RecName varchar(150), OTPMobileNo varchar(15), Remarks varchar(250), DelStatus varchar(50), ActReceiverName varchar(150),
    RecContactNo varchar(15), DeliveryDate timestamp, CreatedBy int, UpdatedBy int);

CREATE TABLE RunsheetFiles (RSFId serial PRIMARY KEY, ODID int NOT NULL, PageNo int NOT NULL, FileName varchar(250) NOT NULL,
    CreatedBy int, CreatedDate timestamp NOT NULL DEFAULT now());
