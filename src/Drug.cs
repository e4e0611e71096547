/*
 * Builds stored-procedure calls for drug records and their related rows: compound headers,
 * ingredient cost rows, generic links, vendor items, price rows and education messages. It also
 * wraps read calls that return DataTables or DataSets. One Drug object is both the data carrier
 * and the caller. The write wrappers set Procedure and Function on the object passed in, then call
 * a *Process method on that same object, which copies its properties into SqlCommand parameters.
 * ProcessDrug and ProcessForCompoundDrug open their own connection and transaction, save the
 * master row, then reuse that one command for the detail calls, committing only when every step
 * succeeds. Most read methods set a procedure name, a function key and positional arguments on a
 * new DB object and return the first table handed back.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using DrateFen.DAL;
using DrateFen.Utils;


namespace DrateFen.BLL
{
	/// <summary>
	/// Each instance has two roles: a bag of drug fields, and the object whose methods send those
	/// fields. Many methods take a Drug argument even though they are instance methods. The shown
	/// wrappers always pass the same object they are called on, so any field read from this
	/// (genericdrug, _Intervention_Exception_Code) and any property read from the argument come
	/// from one object on those paths.
	/// </summary>
	public class Drug
	{
        #region Declaration for Drug
        Validate objvalidate = new Validate();

	    /// <summary>
	    /// Read by GenericDrugProcess and AddGenDrugBrand from the instance they run on, not from
	    /// the argument. It must be assigned before either runs, because a foreach over a null
	    /// array throws NullReferenceException; inside ProcessDrug that exception rolls the
	    /// transaction back. AddGenDrugBrand skips null elements, while GenericDrugProcess reads
	    /// GenericDrugName from each element and so throws on a null one.
	    /// </summary>
	    public GenericDrug[] genericdrug;
        #region Field
        private string _Proc;
        private string _Func;
        /// <summary>
        /// Both ids start at zero. For Drug.Add, ProcessDrug and ProcessForCompoundDrug take the
        /// new id from the first result cell rather than from RecordId. For any other function key
        /// they use RecordId, so an update needs RecordId set beforehand.
        /// </summary>
        private long _RecordID = 0;
        private long _RefRecordID = 0;        
        private string _DrugID;
        private string _Drug_Name;
        private string _Drug_Description;
        private string _NDC_ProductID;
        private string _Medicaid_No;
        private string _Medicare_No;
        private string _UPC;
        private string _ItemNo;
        private string _SigInfo;
        private string _Product_ID_Qualifier;
        private string _strBase;
        private string _ExternalDrug;
        private string _Intervention_Exception_Code;
        private string _Reference_Qualifier;
        private string _Pkg_Size;
        private string _Medicaid_Pkg_Size;
        private string _Unit_Of_Measure;
        private string _Drug_AWP;
        private string _ODBPrice;
        private string _Fed_Mec_Price;
        private string _Special_Dispense_Price;
        private string _Acquisition_Cost;
        private string _UnitCost;
        private string _RetailCashPrice;
        private string _RetailCashPrice30;
        private string _RetailCashPrice60;
        private string _RetailCashPrice90;
        private string _RetailCashPrice120;
        private string _Last_Price_Update;
        private string _Price_Code;
        private string _Default_Daw;
        private string _Default_Dispense_Qty;
        private string _Current_Qty_On_Hand;
        private string _Min_Qty_On_Hand;
        private string _Drug_Type;
        private string _Control_Class;
        private string _Quick_Code;
        private string _Manufacturer;
        private string _Maximum_Refills;
        private string _Refills_Expire_In;
        private string _Lot_Exp_Date;
        private string _TherapeuticClass;
        private string _Lot;
        private string _Others;
        private string _Generic_Drug;
        private string _Compound_Drug;
        private string _NY_DVS_Code;
        private string _Category_Of_Service;
        private string _GenericDrugNDC;
        private string _B_Drug;
        private string _ActiveDrug;
        private string _EDU_MSG;
        private string _DosageDescriptionCode;
        private string _DispenseUnit;
        private string _RoutOfAdmin;
        private string _EduMsg;
        private string _dpQuantity;
        private string _dpRetailPrice;
        
        private string _PricePerItem;
        private string _RetailQuantity;
        private string _Search_Drug;
        private string      _PSVendor;
        private string      _PSVendorRem;
        private string      _PSPacketSize;
        private string      _PSDefaultPck2Order;
        private string      _PSDfltUnit2Order;
        private string      _PSPckAckCost;
        private string      _PSPrimaryVendor;
        private string _DrugImage;
       
        private string      _Cost; 

        private string      _CompoundType;
        private string      _CompoundTime;
        private string      _ChargePerMinute;
        private string      _SubTotal;
        private string      _MarkUp;
        private string      _TotalMinute;
        private string      _TotalMixtureCost;
        
        private string      _LastRefillDate;

        private string      _Remark;
        private string      _SideEffect;

        private string      _Status;
        
        private string      _ModifierCode;
        private string      _ModifierCodeCount;

        private string       _ProductName;
        private string _CreatedBy;

        private string _LexiDrugId;
        private string _LexiGenProductId;
        /// <summary>
        /// Held as an int but bound to a VarChar parameter, so SqlClient sends its text form; the
        /// default 0 goes out as "0".
        /// </summary>
        private int _DrugSupply;

        /// <summary>
        /// Bound as SqlDbType.Int in both transactional saves, unlike the other int fields, which
        /// go out as VarChar.
        /// </summary>
        private int _PrintEducMsg;

        private string _MaxQtyOnHand;
        private string _isFormulaDrug;
        private string _FormulaName;
        private string _ParentDrugID;
        private string _AbbreviatedIngredient;
        /// <summary>
        /// Barcode and FSAType are public fields rather than properties and are sent only by the
        /// two transactional saves; the other write methods never read them.
        /// </summary>
        public string Barcode;
        public string FSAType;
        public string AbbreviatedIngredient
        {
            get { return _AbbreviatedIngredient; }
            set { _AbbreviatedIngredient = value; }
        }
        public string isFormulaDrug
        {
            get { return _isFormulaDrug; }
            set { _isFormulaDrug = value; }
        }
        public string FormulaName
        {
            get { return _FormulaName; }
            set { _FormulaName = value; }
        }
        public string ParentDrugID
        {
            get { return _ParentDrugID; }
            set { _ParentDrugID = value; }
        }

        public string MaxQtyOnHand
        {
            get { return _MaxQtyOnHand; }
            set { _MaxQtyOnHand = value; }
        }
        public int PrintEducMsg
        {
            get { return _PrintEducMsg; }
            set { _PrintEducMsg = value; }
        }

        public int DrugSupply
        {
            get { return _DrugSupply; }
            set { _DrugSupply = value; }
        }
        
        

        public string CreatedBy
        {
            get { return _CreatedBy; }
            set { _CreatedBy = value; }
        }

        public string LexiDrugId
        {
            get { return _LexiDrugId; }
            set { _LexiDrugId = value; }
        }

        public string LexiGenProductId
        {
            get { return _LexiGenProductId; }
            set { _LexiGenProductId = value; }
        }

        
        
         public string ProductName
        {
            get { return _ProductName;  }
            set { _ProductName = value; }
        }
        
        public string	GenericDrugNDC 
        {
             get { return _GenericDrugNDC;  }
             set { _GenericDrugNDC = value; }
         }
        
        public string TherapeuticClass
         {
             get { return _TherapeuticClass; }
             set { _TherapeuticClass = value; }
         }

        public string ModifierCode
        {
            get { return _ModifierCode; }
            set { _ModifierCode = value; }
        }
        public string ModifierCodeCount
        {
            get { return _ModifierCodeCount; }
            set { _ModifierCodeCount = value; }
        }

        public string CompoundType
        {
            get { return _CompoundType;}
            set {_CompoundType=value;}
        }
        public string CompoundTime
        {
            get { return _CompoundTime;}
            set {_CompoundTime=value;}
        }
        public string ChargePerMinute
        {
            get {return _ChargePerMinute;}
            set {_ChargePerMinute=value;}
        }
        public string SubTotal
        {
            get {return _SubTotal;}
            set {_SubTotal=value;}
        }
        public string MarkUp
        {
            get {return _MarkUp;}
            set {_MarkUp=value;}
        }
        public string TotalMinute
        {
            get {return _TotalMinute;}
            set {_TotalMinute=value;}
        }
        public string TotalMixtureCost
        {
            get {return _TotalMixtureCost;}
            set {_TotalMixtureCost=value;}
        }
        
        /// <summary>
        /// Name of the stored procedure each *Process method builds its command from. Wrappers
        /// overwrite it on the object they are given, so after a call the caller's object still
        /// holds the last name set, for example RXP_Drug after UpdateStatus.
        /// </summary>
        public string Procedure
        {
            get
            {
                return _Proc;
            }
            set
            {
                _Proc = value;
            }
        }
        public string LastRefillDate
        {
            get { return _LastRefillDate;}
            set {_LastRefillDate=value;}
        }
       
        public string PSVendor
        {
            get { return _PSVendor; }
            set { _PSVendor = value; }
        }
        public string PSVendorRem
        {
            get { return _PSVendorRem; }
            set { _PSVendorRem = value; }
        }

        public string PricePerItem
        {
            get { return _PricePerItem; }
            set { _PricePerItem = value; }
        }
         public string RetailQuantity
        {
            get { return _RetailQuantity;}
            set {_RetailQuantity=value;}
        }

        public string PSPacketSize
        {
            get { return _PSPacketSize; }
            set { _PSPacketSize = value; }
        }
        public string PSDefaultPck2Order
        {
            get { return _PSDefaultPck2Order; }
            set { _PSDefaultPck2Order = value; }
        }
        public string PSDfltUnit2Order
        {
            get { return _PSDfltUnit2Order; }
            set { _PSDfltUnit2Order = value; }
        }
        public string PSPckAcqCost
        {
            get { return _PSPckAckCost; }
            set { _PSPckAckCost = value; }
        }

        /// <summary>
        /// Backed by _EduMsg, which is a separate field from _EDU_MSG behind EDU_MSG.
        /// DrugEduMsgProcess sends this property, so setting EDU_MSG has no effect on an
        /// education-message save.
        /// </summary>
        public string EducationMsg
        {
            get { return _EduMsg; }
            set { _EduMsg = value; }
        }
      
        public string PSPrimaryVendor
        {
            get { return _PSPrimaryVendor; }
            set { _PSPrimaryVendor = value; }
        }
        public string Function
        {
            get
            {
                return _Func;
            }
            set
            {
                _Func = value;
            }
        }
        public long RecordId
        {
            get
            {

                return _RecordID;
            }
            set
            {
                _RecordID = value;
            }
        }
        /// <summary>
        /// Parent link for detail rows. The transactional saves overwrite it on the compound
        /// carrier with the master id before each header and ingredient call. DeleteDrug sends only
        /// this id and the function key.
        /// </summary>
        public long RefRecordId
        {
            get
            {

                return _RefRecordID;
            }
            set
            {
                _RefRecordID = value;
            }
        }
        public string DrugID
        {
            get
            {
                return _DrugID;
            }
            set
            {
                _DrugID = value;
            }
        }
        public string DrugName
        {
            get
            {
                return _Drug_Name;
            }
            set
            {
                _Drug_Name = value;
            }
        }
        public string DrugDescruption
        {
            get
            {
                return _Drug_Description;
            }
            set
            {
                _Drug_Description = value;
            }
        }
        public string NDCProductID
        {
            get
            {
                return _NDC_ProductID;
            }
            set
            {
                _NDC_ProductID = value;
            }
        }
        public string MedicaidNo
        {
            get
            {
                return _Medicaid_No;
            }
            set
            {
                _Medicaid_No = value;
            }
        }
        public string MedicareNo
        {
            get
            {
                return _Medicare_No;
            }
            set
            {
                _Medicare_No = value;
            }
        }
        public string UPC
        {
            get
            {
                return _UPC;
            }
            set
            {
                _UPC = value;
            }
        }
        public string ItemNO
        {
            get
            {
                return _ItemNo;
            }
            set
            {
                _ItemNo = value;
            }
        }
        public string SigInfo
        {
            get
            {
                return _SigInfo;
            }
            set
            {
                _SigInfo = value;
            }
        }
        public string ProductIDQualifier
        {
            get
            {
                return _Product_ID_Qualifier;
            }
            set
            {
                _Product_ID_Qualifier = value;
            }
        }

        public string strBase
        {
            get
            {
                return _strBase;
            }
            set
            {
                _strBase = value;
            }
        }
        
        public string ExternalDrug
        {
            get
            {
                return _ExternalDrug;
            }
            set
            {
                _ExternalDrug = value;
            }
        }

        /// <summary>
        /// ProcessDrug binds this property of its _Drug argument. Process(Drug, out string),
        /// Process(Drug) and ProcessForCompoundDrug bind the _Intervention_Exception_Code field of
        /// the instance they run on instead. Those agree when the instance is also the argument, as
        /// in the wrappers of this class.
        /// </summary>
        public string InterventionExceptionCode
        {
            get
            {
                return _Intervention_Exception_Code;
            }
            set
            {
                _Intervention_Exception_Code = value;
            }
        }
        public string Reference_Qualifier
        {
            get
            {
                return _Reference_Qualifier;
            }
            set
            {
                _Reference_Qualifier = value;
            }
        }
        public string PkgSize
        {
            get
            {
                return _Pkg_Size;
            }
            set
            {
                _Pkg_Size = value;
            }
        }
        public string MedicaidPkgSize
        {
            get
            {
                return _Medicaid_Pkg_Size;
            }
            set
            {
                _Medicaid_Pkg_Size = value;
            }
        }
        public string UnitOfMeasure
        {
            get
            {
                return _Unit_Of_Measure;
            }
            set
            {
                _Unit_Of_Measure = value;
            }
        }
        public string DrugAWP
        {
            get
            {
                return _Drug_AWP;
            }
            set
            {
                _Drug_AWP = value;
            }
        }
        public string ODBPrice
        {
            get
            {
                return _ODBPrice;
            }
            set
            {
                _ODBPrice = value;
            }
        }
        public string FedMecPrice
        {
            get
            {
                return _Fed_Mec_Price;
            }
            set
            {
                _Fed_Mec_Price = value;
            }
        }
        public string SpecialDispensePrice
        {
            get
            {
                return _Special_Dispense_Price;
            }
            set
            {
                _Special_Dispense_Price = value;
            }
        }
        public string AcquisitionCost
        {
            get
            {
                return _Acquisition_Cost;
            }
            set
            {
                _Acquisition_Cost = value;
            }
        }

        public string UnitCost
        {
            get { return _UnitCost; }
            set { _UnitCost = value; }
        }

        public string RetailCashPrice
        {
            get
            {
                return _RetailCashPrice;
            }
            set
            {
                _RetailCashPrice = value;
            }
        }

        public string RetailCashPrice30
        {
            get
            {
                return _RetailCashPrice30;
            }
            set
            {
                _RetailCashPrice30 = value;
            }
        }

        public string RetailCashPrice60
        {
            get
            {
                return _RetailCashPrice60;
            }
            set
            {
                _RetailCashPrice60 = value;
            }
        }

        public string RetailCashPrice90
        {
            get
            {
                return _RetailCashPrice90;
            }
            set
            {
                _RetailCashPrice90 = value;
            }
        }

        public string RetailCashPrice120
        {
            get
            {
                return _RetailCashPrice120;
            }
            set
            {
                _RetailCashPrice120 = value;
            }
        }

        /// <summary>
        /// A string bound to a DateTime parameter. SqlClient converts it when the command executes,
        /// so text that does not parse as a date makes the whole save fail. Inside a transactional
        /// save that failure rolls the transaction back.
        /// </summary>
        public string LastPriceUpdate
        {
            get
            {
                return _Last_Price_Update;
            }
            set
            {
                _Last_Price_Update = value;
            }
        }
        public string PriceCode
        {
            get
            {
                return _Price_Code;
            }
            set
            {
                _Price_Code = value;
            }
        }
        public string DefaultDaw
        {
            get
            {
                return _Default_Daw;
            }
            set
            {
                _Default_Daw = value;
            }
        }
        public string DefaultDispenseQty
        {
            get
            {
                return _Default_Dispense_Qty;
            }
            set
            {
                _Default_Dispense_Qty = value;
            }
        }
        public string CurrentQtyOnHand
        {
            get
            {
                return _Current_Qty_On_Hand;
            }
            set
            {
                _Current_Qty_On_Hand = value;
            }
        }
        public string DrugType
        {
            get
            {
                return _Drug_Type;
            }
            set
            {
                _Drug_Type = value;
            }
        }
        public string ControlClass
        {
            get
            {
                return _Control_Class;
            }
            set
            {
                _Control_Class = value;
            }
        }
        public string QuickCode
        {
            get
            {
                return _Quick_Code;
            }
            set
            {
                _Quick_Code = value;
            }
        }

        public string Manufacturer
        {
            get
            {
                return _Manufacturer;
            }
            set
            {
                _Manufacturer = value;
            }
        }
        public string MaximumRefills
        {
            get
            {
                return _Maximum_Refills;
            }
            set
            {
                _Maximum_Refills = value;
            }
        }
        public string RefillsExpireIn
        {
            get
            {
                return _Refills_Expire_In;
            }
            set
            {
                _Refills_Expire_In = value;
            }
        }
        public string LotExpDate
        {
            get
            {
                return _Lot_Exp_Date;
            }
            set
            {
                _Lot_Exp_Date = value;
            }
        }
        public string Lot
        {
            get
            {
                return _Lot;
            }
            set
            {
                _Lot = value;
            }
        }
        public string Others
        {
            get
            {
                return _Others;
            }
            set
            {
                _Others = value;
            }
        }
        public string GenericDrug
        {
            get
            {
                return _Generic_Drug;
            }
            set
            {
                _Generic_Drug = value;
            }
        }
        public string CompoundDrug
        {
            get
            {
                return _Compound_Drug;
            }
            set
            {
                _Compound_Drug = value;
            }
        }
        public string MinimumQtyOnHand
        {
            get
            {
                return _Min_Qty_On_Hand;
            }
            set
            {
                _Min_Qty_On_Hand = value;
            }
        }
        public string NYDVSCode
        {
            get
            {
                return _NY_DVS_Code;
            }
            set
            {
                _NY_DVS_Code = value;
            }
        }
        public string CategoryOfService
        {
            get
            {
                return _Category_Of_Service;
            }
            set
            {
                _Category_Of_Service = value;
            }
        }
        public string B_Drug
        {
            get
            {
                return _B_Drug;
            }
            set
            {
                _B_Drug = value;
            }
        }
        public string ActiveDrug
        {
            get
            {
                return _ActiveDrug;
            }
            set
            {
                _ActiveDrug = value;
            }
        }
        public string EDU_MSG
        {
            get
            {
                return _EDU_MSG;
            }
            set
            {
                _EDU_MSG = value;
            }
        }
        

        public string DosageDesriptionCode
        {
            get { return _DosageDescriptionCode;}
            set { _DosageDescriptionCode=value;}
        }

        public string DispenseUnit
        {
            get { return _DispenseUnit;}
            set { _DispenseUnit=value;}
        }
        public string RoutOfAdmin
        {
            get { return _RoutOfAdmin;}
            set { _RoutOfAdmin=value;}
        }
       
        public string Cost
        {
            get { return _Cost; }
            set { _Cost = value; }
        }
        public string Remark
        {
            get
            {
                return _Remark;
            }
            set
            {
                _Remark = value;
            }
        }
        public string SideEffect
        {
            get
            {
                return _SideEffect;
            }
            set
            {
                _SideEffect = value;
            }
        }
        public string SearchDrugName
        {
            get
            {
                return _Search_Drug;
            }
            set
            {
                _Search_Drug = value;
            }
        }
        public string Status
        {
            get
            {
                return _Status;
            }
            set
            {
                _Status = value;
            }
        }

        /// <summary>
        /// CreatedDate and ModifiedDate are sent with every write. Their backing fields are
        /// initialised once, when the object is built, so a reused object keeps sending its
        /// construction time until a caller assigns new values.
        /// </summary>
        public DateTime CreatedDate
        {
            get
            {
                return _CreatedDate;
            }
            set
            {
                _CreatedDate = value;
            }
        }
        public DateTime ModifiedDate
        {
            get
            {
                return _ModifiedDate;
            }
            set
            {
                _ModifiedDate = value;
            }
        }

        public string DPquantity
        {
            get { return _dpQuantity; }
            set { _dpQuantity = value; }
        }

        public string DPRetailPrice
        {
            get { return _dpRetailPrice; }
            set { _dpRetailPrice = value; }
        }

        public string DrugImage
        {
            get { return _DrugImage; }
            set { _DrugImage = value; }
        }

        /// <summary>
        /// Initialisers run at construction, so both dates hold the ClsGeneral.CurrentDateTime
        /// value read then, not the time of a later save.
        /// </summary>
        private DateTime _CreatedDate = ClsGeneral.CurrentDateTime;
        private DateTime _ModifiedDate = ClsGeneral.CurrentDateTime;

        /// <summary>
        /// Starting values sent by cmDdTlCostProcess and AddCompDtlCost when nobody assigns them.
        /// The transactional loops overwrite all three from the parallel arrays for every non-empty
        /// ingredient.
        /// </summary>
        public string AcqCost = "0.00";
        public string CompoundLotNo = "";
        public string CompoundLotExpDate = "";

        public string DrugDosageForm;
        public string DrugStrength;
        /// <summary>
        /// PriceUpdate, DrugUpdate, zeromarkup and the PriceFor* int fields are bound to VarChar
        /// parameters, so their text form is sent; 1 goes out as "1".
        /// </summary>
        public int PriceUpdate;
        public int DrugUpdate;
        public string IsFormulary;
        public string UnlistedCompound;
        public string CompoundingCharge;
        public string CompoundingTime;
        public int zeromarkup;

        public int PriceForCash;
        public int PriceForCash1;
        public int PriceForODB;
        public int PriceForODB1;
        public int PriceForOther;
        public int PriceForOther1;
        /// <summary>
        /// The *2 price fields are strings, unlike the int PriceForCash, PriceForODB and
        /// PriceForOther fields of the same family; all are sent as VarChar.
        /// </summary>
        public string PriceForCash2;
        public string PriceForODB2;
        public string PriceForOther2;
        public string Inteven;
        public string Inteven1;
        public string Coating;
        public string DrugRoute;
        public string QuickSearchDrug;
        public string Schedule;
        public string DrugShape;
        public string DrugColour;
        public string DrugBColour;
        public string DrugImprint;
        public string MonographImage;
        public string DrugBackID;
        public string PotUnitCode;
        
        #endregion
        #region Process
        /// <summary>
        /// Sends the master drug row on one command without a transaction and returns the first
        /// cell of the resulting table as the record id. The same string is also assigned to the
        /// out parameter. Only the first result row and column matter. An empty table makes Rows[0]
        /// throw, and that exception reaches the caller after the inner finally runs.
        /// </summary>
        public string Process(Drug _Drug, out string iDrugId)
        {
            // Pre-set so the out parameter is assigned even when an exception leaves the method
            // early.
            iDrugId = "0";
            string iErrCode = "";
            try
            {
                // The command comes from DBAccess.GetCommand using the object's Procedure. That
                // means Procedure must name a stored procedure before this call, because
                // CommandType is set to StoredProcedure next.
                SqlCommand cmd = DBAccess.GetCommand(_Drug.Procedure);
                cmd.CommandType = CommandType.StoredProcedure;
                // Each property is bound as is. A property left null gives its parameter a null
                // Value, which SqlClient treats as not supplied, so the procedure must default
                // that parameter or the call fails. Stored-procedure parameters are matched by
                // name, so the order of these Add calls does not matter.
                cmd.Parameters.Add("@RecordID", SqlDbType.BigInt).Value = _Drug.RecordId;
                cmd.Parameters.Add("@Drug_Name", SqlDbType.VarChar).Value = _Drug.DrugDescruption;
                cmd.Parameters.Add("@NDC_ProductID", SqlDbType.VarChar).Value = _Drug.NDCProductID;
                cmd.Parameters.Add("@Product_ID_Qualifier", SqlDbType.VarChar).Value = _Drug.ProductIDQualifier;
                cmd.Parameters.Add("@ExternalDrug", SqlDbType.VarChar).Value = _Drug.ExternalDrug;
                cmd.Parameters.Add("@Reference_Qualifier", SqlDbType.VarChar).Value = _Drug.Reference_Qualifier;
                cmd.Parameters.Add("@Pkg_Size", SqlDbType.VarChar).Value = _Drug.PkgSize;
                cmd.Parameters.Add("@Unit_Of_Measure", SqlDbType.VarChar).Value = _Drug.UnitOfMeasure;
                cmd.Parameters.Add("@Drug_AWP", SqlDbType.VarChar).Value = _Drug.DrugAWP;
                cmd.Parameters.Add("@Direct_Price", SqlDbType.VarChar).Value = _Drug.ODBPrice;
                cmd.Parameters.Add("@ODBPrice", SqlDbType.VarChar).Value = _Drug.ODBPrice;
                cmd.Parameters.Add("@Fed_Mec_Price", SqlDbType.VarChar).Value = _Drug.FedMecPrice;
                cmd.Parameters.Add("@Acquisition_Cost", SqlDbType.VarChar).Value = _Drug.AcquisitionCost;
                cmd.Parameters.Add("@RetailCashPrice", SqlDbType.VarChar).Value = _Drug.RetailCashPrice;

                cmd.Parameters.Add("@RetailPrice", SqlDbType.VarChar).Value = _Drug.PricePerItem;
                cmd.Parameters.Add("@Last_Price_Update", SqlDbType.DateTime).Value = _Drug.LastPriceUpdate;
                cmd.Parameters.Add("@Price_Code", SqlDbType.VarChar).Value = _Drug.PriceCode;
                cmd.Parameters.Add("@Default_Daw", SqlDbType.VarChar).Value = _Drug.DefaultDaw;

                cmd.Parameters.Add("@Current_Qty_On_Hand", SqlDbType.VarChar).Value = _Drug.CurrentQtyOnHand;
                cmd.Parameters.Add("@Min_Qty_On_Hand", SqlDbType.VarChar).Value = _Drug.MinimumQtyOnHand;
                cmd.Parameters.Add("@Drug_Type", SqlDbType.VarChar).Value = _Drug.DrugType;
                cmd.Parameters.Add("@Control_Class", SqlDbType.VarChar).Value = _Drug.ControlClass;
                cmd.Parameters.Add("@Quick_Code", SqlDbType.VarChar).Value = _Drug.QuickCode;
                cmd.Parameters.Add("@Manufacturer", SqlDbType.VarChar).Value = _Drug.Manufacturer;
                cmd.Parameters.Add("@Maximum_Refills", SqlDbType.VarChar).Value = _Drug.MaximumRefills;
                cmd.Parameters.Add("@Refills_Expire_In", SqlDbType.VarChar).Value = _Drug.RefillsExpireIn;
                cmd.Parameters.Add("@Lot_Exp_Date", SqlDbType.DateTime).Value = _Drug.LotExpDate;
                cmd.Parameters.Add("@Lot", SqlDbType.VarChar).Value = _Drug.Lot;
                cmd.Parameters.Add("@TherapeuticClass", SqlDbType.VarChar).Value = _Drug.TherapeuticClass;

                //Generic drug details
                cmd.Parameters.Add("@DrugDosageForm", SqlDbType.VarChar).Value = _Drug.DrugDosageForm;
                cmd.Parameters.Add("@DrugStrength", SqlDbType.VarChar).Value = _Drug.DrugStrength;
                cmd.Parameters.Add("@DrugRoute", SqlDbType.VarChar).Value = _Drug.DrugRoute;
                cmd.Parameters.Add("@Coating", SqlDbType.VarChar).Value = _Drug.Coating;                         

                //Compound drug details
                cmd.Parameters.Add("@UnlistedCompound", SqlDbType.VarChar).Value = _Drug.UnlistedCompound;
                // zeromarkup and the PriceFor* values are ints bound as VarChar, so the procedure
                // receives their text form.
                cmd.Parameters.Add("@zeromarkup", SqlDbType.VarChar).Value = _Drug.zeromarkup;                       

                cmd.Parameters.Add("@PriceForCash", SqlDbType.VarChar).Value = _Drug.PriceForCash;
                cmd.Parameters.Add("@PriceForCash1", SqlDbType.VarChar).Value = _Drug.PriceForCash1;
                cmd.Parameters.Add("@PriceForODB", SqlDbType.VarChar).Value = _Drug.PriceForODB;
                cmd.Parameters.Add("@PriceForODB1", SqlDbType.VarChar).Value = _Drug.PriceForODB1;
                cmd.Parameters.Add("@PriceForOther", SqlDbType.VarChar).Value = _Drug.PriceForOther;
                cmd.Parameters.Add("@PriceForOther1", SqlDbType.VarChar).Value = _Drug.PriceForOther1;              

                cmd.Parameters.Add("@PriceForCash2", SqlDbType.VarChar).Value = _Drug.PriceForCash2;
                cmd.Parameters.Add("@PriceForODB2", SqlDbType.VarChar).Value = _Drug.PriceForODB2;
                cmd.Parameters.Add("@PriceForOther2", SqlDbType.VarChar).Value = _Drug.PriceForOther2;               
                cmd.Parameters.Add("@Inteven", SqlDbType.VarChar).Value = _Drug.Inteven;
                cmd.Parameters.Add("@Inteven1", SqlDbType.VarChar).Value = _Drug.Inteven1;
               
                cmd.Parameters.Add("@QuickSearchDrug", SqlDbType.VarChar).Value = _Drug.QuickSearchDrug;
                cmd.Parameters.Add("@Schedule", SqlDbType.VarChar).Value = _Drug.Schedule;
                cmd.Parameters.Add("@DrugUpdate", SqlDbType.VarChar ).Value = _Drug.DrugUpdate;
                cmd.Parameters.Add("@PriceUpdate", SqlDbType.VarChar).Value = _Drug.PriceUpdate;

                //Drug image details
                cmd.Parameters.Add("@DrugShape", SqlDbType.VarChar).Value = _Drug.DrugShape;
                cmd.Parameters.Add("@DrugColour", SqlDbType.VarChar).Value = _Drug.DrugColour;
                cmd.Parameters.Add("@DrugBColor", SqlDbType.VarChar).Value = _Drug.DrugBColour;
                cmd.Parameters.Add("@DrugImprint", SqlDbType.VarChar).Value = _Drug.DrugImprint;
                cmd.Parameters.Add("@DrugBackID", SqlDbType.VarChar).Value = _Drug.DrugBackID;
                cmd.Parameters.Add("@MonographImage", SqlDbType.VarChar).Value = _Drug.MonographImage;
                cmd.Parameters.Add("@DrugImage", SqlDbType.VarChar).Value = _Drug.DrugImage;
                
                cmd.Parameters.Add("@Others", SqlDbType.VarChar).Value = _Drug.Others;
                cmd.Parameters.Add("Generic_Drug", SqlDbType.VarChar).Value = _Drug.GenericDrug;
                cmd.Parameters.Add("@Compound_Drug", SqlDbType.VarChar).Value = _Drug.CompoundDrug;

                cmd.Parameters.Add("@NY_DVS_Code", SqlDbType.VarChar).Value = _Drug.NYDVSCode;
                cmd.Parameters.Add("@Category_Of_Service", SqlDbType.VarChar).Value = _Drug.CategoryOfService;
                cmd.Parameters.Add("@340B_Drug", SqlDbType.VarChar).Value = _Drug.B_Drug;

                cmd.Parameters.Add("@Remark", SqlDbType.VarChar).Value = _Drug.Remark;
                cmd.Parameters.Add("@SideEffect", SqlDbType.VarChar).Value = _Drug.SideEffect;

                cmd.Parameters.Add("@Active_Drug", SqlDbType.VarChar).Value = _Drug.ActiveDrug;
                cmd.Parameters.Add("@Status", SqlDbType.VarChar).Value = _Drug.Status;
                cmd.Parameters.Add("@Created_Date", SqlDbType.DateTime).Value = _Drug.CreatedDate;
                cmd.Parameters.Add("@Modified_Date", SqlDbType.DateTime).Value = _Drug.ModifiedDate;
                // Reads this instance's own field rather than _Drug.InterventionExceptionCode; the
                // value sent depends on which object the method is called on.
                cmd.Parameters.Add("@Intervention_Exception_Code", SqlDbType.VarChar).Value = _Intervention_Exception_Code;
                cmd.Parameters.Add("@CreatedBy", SqlDbType.VarChar).Value = _Drug.CreatedBy;
                // @func carries the branch key inside the procedure; this method sends whatever
                // Function the caller left on _Drug.
                cmd.Parameters.Add("@func", SqlDbType.VarChar).Value = _Drug.Function;
                // Output parameter that the procedure can set; it is read back in the finally
                // block after the result is taken.
                cmd.Parameters.Add("@ErrorCode", SqlDbType.BigInt).Value = 0;
                cmd.Parameters["@ErrorCode"].Direction = ParameterDirection.Output;
                // Everything bound above goes out in one call; no transaction wraps it, so partial
                // effects inside the procedure are not undone by this method.
                DataTable dtValue = DB.GetData(cmd);

                try
                {
                    // The new or affected id is read as text from row 0, column 0; a result of
                    // 1024 gives "1024".
                    iDrugId = dtValue.Rows[0][0].ToString();
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    if (cmd.Parameters["@ErrorCode"].Value.ToString() == "12345")
                        iErrCode = Result.Success.ToString();
                }
                // Returns the same id string already placed in iDrugId.
                return iDrugId;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        #endregion

        #region ProcessDrug
        /// <summary>
        /// Saves a master drug row and its dependants in one transaction. First the master call,
        /// then a compound header, then one cost row per non-empty ingredient, then the generic
        /// links are deleted and re-added. All detail calls reuse this one command, so they share
        /// its connection and transaction. Every ingredient array must be at least as long as
        /// productId; a shorter one throws IndexOutOfRangeException inside the inner try, which
        /// rolls back. Returns true only after Commit.
        /// </summary>
        public bool ProcessDrug(Drug _Drug, Drug _DrugCompund, string[] productId, string[] ProdectName, string[] CostArr, string[] AcqCostArr, string[] LotNoArr, string[] LotExpArr, string[] strBase, string[] strQuantity, string[] strCost, string[] strModifierCOde, Drug _DrugGeneric, out string iDrugId)
        {
            iDrugId = "0";
            // The command is built here rather than through DBAccess.GetCommand, because this
            // method owns the connection and must bind a transaction to the command before running
            // it.
            SqlCommand cmd = new SqlCommand();
            cmd.CommandType = CommandType.StoredProcedure;
            SqlTransaction Transaction = null;
            ConnManager cManager = new ConnManager();
            // The connection comes from ConnManager.OpenDBConnection and is closed in the finally
            // block. BeginTransaction below needs it open.
            cmd.Connection = cManager.OpenDBConnection;
            try
            {
                // Procedure is set by the wrapper, RXP_Drug for both AddDrugDetail and
                // UpdateDrugDescription. The detail helpers later overwrite CommandText on this
                // same command.
                cmd.CommandText = _Drug.Procedure;
                cmd.Parameters.Add("@RecordID", SqlDbType.BigInt).Value = _Drug.RecordId;
                cmd.Parameters.Add("@Drug_Name", SqlDbType.VarChar).Value = _Drug.DrugDescruption;
                cmd.Parameters.Add("@NDC_ProductID", SqlDbType.VarChar).Value = _Drug.NDCProductID;
                cmd.Parameters.Add("@Product_ID_Qualifier", SqlDbType.VarChar).Value = _Drug.ProductIDQualifier;
                cmd.Parameters.Add("@Reference_Qualifier", SqlDbType.VarChar).Value = _Drug.Reference_Qualifier;
                cmd.Parameters.Add("@ExternalDrug", SqlDbType.VarChar).Value = _Drug.ExternalDrug;
                cmd.Parameters.Add("@Pkg_Size", SqlDbType.VarChar).Value = _Drug.PkgSize;
                cmd.Parameters.Add("@Unit_Of_Measure", SqlDbType.VarChar).Value = _Drug.UnitOfMeasure;
                cmd.Parameters.Add("@Drug_AWP", SqlDbType.VarChar).Value = _Drug.DrugAWP;
                cmd.Parameters.Add("@Direct_Price", SqlDbType.VarChar).Value = _Drug.ODBPrice;
                cmd.Parameters.Add("@ODBPrice", SqlDbType.VarChar).Value = _Drug.ODBPrice;
                cmd.Parameters.Add("@Fed_Mec_Price", SqlDbType.VarChar).Value = _Drug.FedMecPrice;
                cmd.Parameters.Add("@Acquisition_Cost", SqlDbType.VarChar).Value = _Drug.AcquisitionCost;
                // Unlike the single-command Process overloads, this save also binds UnitCost, the
                // Medicare and Medicaid numbers, UPC, ItemNO, SigInfo and the 30/60/90/120-day
                // cash prices.
                cmd.Parameters.Add("@UnitCost", SqlDbType.VarChar).Value = _Drug.UnitCost;
                cmd.Parameters.Add("@MedicareNo", SqlDbType.VarChar).Value = _Drug.MedicareNo;
                cmd.Parameters.Add("@MedicaidNo", SqlDbType.VarChar).Value = _Drug.MedicaidNo;
                cmd.Parameters.Add("@UPC", SqlDbType.VarChar).Value = _Drug.UPC;
                cmd.Parameters.Add("@ItemNO", SqlDbType.VarChar).Value = _Drug.ItemNO;
                cmd.Parameters.Add("@SigInfo", SqlDbType.VarChar).Value = _Drug.SigInfo;
                cmd.Parameters.Add("@RetailCashPrice", SqlDbType.VarChar).Value = _Drug.RetailCashPrice;
                cmd.Parameters.Add("@RetailCashPrice30", SqlDbType.VarChar).Value = _Drug.RetailCashPrice30;
                cmd.Parameters.Add("@RetailCashPrice60", SqlDbType.VarChar).Value = _Drug.RetailCashPrice60;
                cmd.Parameters.Add("@RetailCashPrice90", SqlDbType.VarChar).Value = _Drug.RetailCashPrice90;
                cmd.Parameters.Add("@RetailCashPrice120", SqlDbType.VarChar).Value = _Drug.RetailCashPrice120;

                cmd.Parameters.Add("@RetailPrice", SqlDbType.VarChar).Value = _Drug.PricePerItem;
                cmd.Parameters.Add("@Last_Price_Update", SqlDbType.DateTime).Value = _Drug.LastPriceUpdate;
                cmd.Parameters.Add("@Price_Code", SqlDbType.VarChar).Value = _Drug.PriceCode;
                cmd.Parameters.Add("@Default_Daw", SqlDbType.VarChar).Value = _Drug.DefaultDaw;
                cmd.Parameters.Add("@Min_Qty_On_Hand", SqlDbType.VarChar).Value = _Drug.MinimumQtyOnHand;
                cmd.Parameters.Add("@MaxQtyOnHand", SqlDbType.VarChar).Value = _Drug.MaxQtyOnHand;
                cmd.Parameters.Add("@Drug_Type", SqlDbType.VarChar).Value = _Drug.DrugType;
                cmd.Parameters.Add("@Control_Class", SqlDbType.VarChar).Value = _Drug.ControlClass;
                cmd.Parameters.Add("@Quick_Code", SqlDbType.VarChar).Value = _Drug.QuickCode;
                cmd.Parameters.Add("@Manufacturer", SqlDbType.VarChar).Value = _Drug.Manufacturer;
                cmd.Parameters.Add("@Maximum_Refills", SqlDbType.VarChar).Value = _Drug.MaximumRefills;
                cmd.Parameters.Add("@Refills_Expire_In", SqlDbType.VarChar).Value = _Drug.RefillsExpireIn;
                cmd.Parameters.Add("@Lot_Exp_Date", SqlDbType.DateTime).Value = _Drug.LotExpDate;
                cmd.Parameters.Add("@Lot", SqlDbType.VarChar).Value = _Drug.Lot;
                cmd.Parameters.Add("@TherapeuticClass", SqlDbType.VarChar).Value = _Drug.TherapeuticClass;

                //Generic drug details
                cmd.Parameters.Add("@DrugDosageForm", SqlDbType.VarChar).Value = _Drug.DrugDosageForm;
                cmd.Parameters.Add("@DrugStrength", SqlDbType.VarChar).Value = _Drug.DrugStrength;
                cmd.Parameters.Add("@DrugRoute", SqlDbType.VarChar).Value = _Drug.DrugRoute;
                cmd.Parameters.Add("@Coating", SqlDbType.VarChar).Value = _Drug.Coating;                         
                //Compound drug details
                cmd.Parameters.Add("@UnlistedCompound", SqlDbType.VarChar).Value = _Drug.UnlistedCompound;
                cmd.Parameters.Add("@zeromarkup", SqlDbType.VarChar).Value = _Drug.zeromarkup;                       
                cmd.Parameters.Add("@PriceForCash", SqlDbType.VarChar).Value = _Drug.PriceForCash;
                cmd.Parameters.Add("@PriceForCash1", SqlDbType.VarChar).Value = _Drug.PriceForCash1;
                cmd.Parameters.Add("@PriceForODB", SqlDbType.VarChar).Value = _Drug.PriceForODB;
                cmd.Parameters.Add("@PriceForODB1", SqlDbType.VarChar).Value = _Drug.PriceForODB1;
                cmd.Parameters.Add("@PriceForOther", SqlDbType.VarChar).Value = _Drug.PriceForOther;
                cmd.Parameters.Add("@PriceForOther1", SqlDbType.VarChar).Value = _Drug.PriceForOther1;

                cmd.Parameters.Add("@PriceForCash2", SqlDbType.VarChar).Value = _Drug.PriceForCash2;
                cmd.Parameters.Add("@PriceForODB2", SqlDbType.VarChar).Value = _Drug.PriceForODB2;
                cmd.Parameters.Add("@PriceForOther2", SqlDbType.VarChar).Value = _Drug.PriceForOther2;              
                cmd.Parameters.Add("@Inteven", SqlDbType.VarChar).Value = _Drug.Inteven;
                cmd.Parameters.Add("@Inteven1", SqlDbType.VarChar).Value = _Drug.Inteven1;
                cmd.Parameters.Add("@DrugUpdate", SqlDbType.VarChar).Value = _Drug.DrugUpdate;
                cmd.Parameters.Add("@PriceUpdate", SqlDbType.VarChar).Value = _Drug.PriceUpdate;
                cmd.Parameters.Add("@Schedule", SqlDbType.VarChar).Value = _Drug.Schedule;
                // DrugSupply is an int bound as VarChar, so 0 is sent as "0".
                cmd.Parameters.Add("@DrugSupply", SqlDbType.VarChar).Value = _Drug.DrugSupply;
                
                
                cmd.Parameters.Add("@QuickSearchDrug", SqlDbType.VarChar).Value = _Drug.QuickSearchDrug;
                //Drug image details
                cmd.Parameters.Add("@DrugShape", SqlDbType.VarChar).Value = _Drug.DrugShape;
                cmd.Parameters.Add("@DrugColour", SqlDbType.VarChar).Value = _Drug.DrugColour;
                cmd.Parameters.Add("@DrugBColor", SqlDbType.VarChar).Value = _Drug.DrugBColour;
                cmd.Parameters.Add("@DrugImprint", SqlDbType.VarChar).Value = _Drug.DrugImprint;
                cmd.Parameters.Add("@DrugBackID", SqlDbType.VarChar).Value = _Drug.DrugBackID;
                cmd.Parameters.Add("@PotUnitCode", SqlDbType.VarChar).Value = _Drug.PotUnitCode;
                cmd.Parameters.Add("@MonographImage", SqlDbType.VarChar).Value = _Drug.MonographImage;
                cmd.Parameters.Add("@DrugImage", SqlDbType.VarChar).Value = _Drug.DrugImage;
                cmd.Parameters.Add("@LexiDrugId", SqlDbType.VarChar).Value = _Drug.LexiDrugId;
                cmd.Parameters.Add("@LexiGenProductId", SqlDbType.VarChar).Value = _Drug.LexiGenProductId;
                cmd.Parameters.Add("@Barcode", SqlDbType.VarChar).Value = _Drug.Barcode;
                cmd.Parameters.Add("@FSAType", SqlDbType.VarChar).Value = _Drug.FSAType;
                cmd.Parameters.Add("@Others", SqlDbType.VarChar).Value = _Drug.Others;
                cmd.Parameters.Add("Generic_Drug", SqlDbType.VarChar).Value = _Drug.GenericDrug;
                cmd.Parameters.Add("@Compound_Drug", SqlDbType.VarChar).Value = _Drug.CompoundDrug;

                cmd.Parameters.Add("@NY_DVS_Code", SqlDbType.VarChar).Value = _Drug.NYDVSCode;
                cmd.Parameters.Add("@Category_Of_Service", SqlDbType.VarChar).Value = _Drug.CategoryOfService;
                cmd.Parameters.Add("@340B_Drug", SqlDbType.VarChar).Value = _Drug.B_Drug;

                cmd.Parameters.Add("@Remark", SqlDbType.VarChar).Value = _Drug.Remark;
                cmd.Parameters.Add("@SideEffect", SqlDbType.VarChar).Value = _Drug.SideEffect;

                cmd.Parameters.Add("@Active_Drug", SqlDbType.VarChar).Value = _Drug.ActiveDrug;
                cmd.Parameters.Add("@Status", SqlDbType.VarChar).Value = _Drug.Status;
                cmd.Parameters.Add("@Created_Date", SqlDbType.DateTime).Value = _Drug.CreatedDate;
                cmd.Parameters.Add("@Modified_Date", SqlDbType.DateTime).Value = _Drug.ModifiedDate;
                cmd.Parameters.Add("@CreatedBy", SqlDbType.VarChar).Value = _Drug.CreatedBy;

                cmd.Parameters.Add("@PrintEducMsg", SqlDbType.Int).Value = _Drug.PrintEducMsg;
                // Always sends an empty string here, whatever _Drug.AbbreviatedIngredient holds;
                // only ProcessForCompoundDrug sends the property.
                cmd.Parameters.Add("@AbbreviatedIngredient", SqlDbType.VarChar).Value = "";

                // Takes the property from _Drug, not the instance field that the other master
                // saves read.
                cmd.Parameters.Add("@Intervention_Exception_Code", SqlDbType.VarChar).Value = _Drug.InterventionExceptionCode;
                cmd.Parameters.Add("@IsFormulary", SqlDbType.VarChar).Value = _Drug.IsFormulary;
                // These six values come from the compound carrier, so the caller must fill them on
                // _DrugCompund, not on _Drug.
                cmd.Parameters.Add("@CompoundTime", SqlDbType.VarChar).Value = _DrugCompund.CompoundTime;
                cmd.Parameters.Add("@PerMinCharge", SqlDbType.VarChar).Value = _DrugCompund.ChargePerMinute;
                cmd.Parameters.Add("@CompoundSubTotal", SqlDbType.VarChar).Value = _DrugCompund.SubTotal;
                cmd.Parameters.Add("@CompoundMarkUp", SqlDbType.VarChar).Value = _DrugCompund.MarkUp;
                cmd.Parameters.Add("@CompoundTotalMin", SqlDbType.VarChar).Value = _DrugCompund.TotalMinute;
                cmd.Parameters.Add("@TotalMixCost", SqlDbType.VarChar).Value = _DrugCompund.TotalMixtureCost;
                cmd.Parameters.Add("@func", SqlDbType.VarChar).Value = _Drug.Function;
                cmd.Parameters.Add("@ErrorCode", SqlDbType.BigInt).Value = 0;
                cmd.Parameters["@ErrorCode"].Direction = ParameterDirection.Output;

                // The transaction starts only after every parameter is bound, just before the
                // first execution. SqlClient requires a command on a connection with a pending
                // local transaction to have that transaction assigned, which is why
                // cmd.Transaction is set next.
                Transaction = cmd.Connection.BeginTransaction();
                cmd.Transaction = Transaction;

                // If this master call throws, control goes straight to the outer catch and never
                // reaches the Rollback below. The finally still closes the connection, and SQL
                // Server rolls back a local transaction still open when its connection closes.
                DataTable dtValue = DB.GetData(cmd);

                try
                {
                    // Add takes the id from the first result cell, so a result of 1024 gives
                    // "1024". Any other function key, such as Drug.Update, reuses RecordId, so
                    // RecordId 57 gives "57". The comparison is exact and case-sensitive.
                    if (_Drug.Function == "Drug.Add")
                        iDrugId = dtValue.Rows[0][0].ToString();
                    else
                        iDrugId = _Drug.RecordId.ToString();

                    // The header row is written before any ingredient row and gets the new master
                    // id as its parent. Convert.ToInt64 throws FormatException if the id text is
                    // not a whole number, and that rolls back the master row as well.
                    _DrugCompund.Status = "1";
                    _DrugCompund.RefRecordId = Convert.ToInt64(iDrugId);
                    // Passed by ref, the helper clears and repurposes this same command, so from
                    // here on cmd no longer holds the master parameters.
                    _DrugCompund.AddCompDtl(_DrugCompund, ref cmd);

                    // Index positions line up across all the parallel arrays: element i of each
                    // array describes ingredient i, so callers must keep them aligned.
                    for (int counter = 0; counter < productId.Length; counter++)
                    {
                        // Slots with a null or empty product id are skipped entirely, so callers
                        // can pass fixed-size arrays with blank trailing rows.
                        if (!string.IsNullOrEmpty(productId[counter]))
                        {
                            // The one carrier object is reused for every ingredient. Each pass
                            // overwrites the fields below, but ProductIDQualifier is not assigned
                            // here, so its value carries over from before the loop.
                            _DrugCompund.RefRecordId = Convert.ToInt64(iDrugId);
                            _DrugCompund.strBase = strBase[counter];
                            _DrugCompund.NDCProductID = productId[counter];
                            _DrugCompund.ProductName = ProdectName[counter];
                            _DrugCompund.Cost = CostArr[counter];
                            _DrugCompund.AcqCost = AcqCostArr[counter];
                            _DrugCompund.CompoundLotNo = LotNoArr[counter];
                            _DrugCompund.CompoundLotExpDate = LotExpArr[counter];
                            _DrugCompund.DPquantity = strQuantity[counter];
                            _DrugCompund.DPRetailPrice = strCost[counter];
                            _DrugCompund.ModifierCode = strModifierCOde[counter];
                            _DrugCompund.Status = "1";
                            // AddCompDtlCost also sets the carrier's Function to its own add key,
                            // so after this loop _DrugCompund.Function no longer holds what the
                            // caller gave it.
                            _DrugCompund.AddCompDtlCost(_DrugCompund, ref cmd);
                        }
                    }
                    // AddGenDrugBrand and the delete procedure both take the drug id from
                    // RecordId, so it must be set to the master id before either call.
                    _DrugGeneric.RecordId = Convert.ToInt64(iDrugId);
                    // Runs before the inserts, so whatever the delete procedure removes for this
                    // drug id is gone before the new links from genericdrug are added, on creates
                    // as well as updates.
                    _DrugGeneric.DeleteGenricDrug(_DrugGeneric, ref cmd);

                    _DrugGeneric.Status = "1";
                    // Reads the genericdrug array of _DrugGeneric; if that array is null, the
                    // foreach throws and everything above is rolled back.
                    _DrugGeneric.AddGenDrugBrand(_DrugGeneric, ref cmd);
                    // Commit is reached only when the master row, header, every ingredient row and
                    // every generic link succeeded.
                    Transaction.Commit();
                    return true;
                }
                catch (Exception ex)
                {
                    // Rolls back on any failure after the master call, including array length
                    // mismatches and id conversion errors, then rethrows to the caller.
                    Transaction.Rollback();
                    throw ex;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs on success and on failure, so the connection opened at the start is closed
                // once the transaction has been committed or rolled back.
                cmd.Connection.Close();
            }
        }
        #endregion

        #region ProcessForCompoundDrug  //adds or updates a compound drug using product qualifier id, quantity and cost of each ingredient
        /// <summary>
        /// Follows the same transaction pattern as ProcessDrug, with these differences. It binds
        /// formula fields and AbbreviatedIngredient from _Drug. It fills ProductIDQualifier per
        /// ingredient instead of strBase. It leaves out UnitCost, ExternalDrug, IsFormulary and the
        /// compound time and cost parameters. It performs no generic-link delete or insert. The
        /// parallel arrays must be at least as long as productId, or the inner try rolls back.
        /// </summary>
        public bool ProcessForCompoundDrug(Drug _Drug, Drug _DrugCompund, string[] productId, string[] ProdectName, string[] CostArr, string[] AcqCostArr, string[] LotNoArr, string[] LotExpArr, string[] strProductQualId, string[] strQuantity, string[] strCost, string[] strModifierCOde, out string iDrugId)
        {
            iDrugId = "0";
            SqlCommand cmd = new SqlCommand();
            cmd.CommandType = CommandType.StoredProcedure;
            SqlTransaction Transaction = null;
            ConnManager cManager = new ConnManager();
            cmd.Connection = cManager.OpenDBConnection;
            try
            {
                // Procedure is set to RXP_Drug by both wrappers that call this method,
                // AddDrugCompoundDetail and UpdateDrugCompoundDescription.
                cmd.CommandText = _Drug.Procedure;
                cmd.Parameters.Add("@RecordID", SqlDbType.BigInt).Value = _Drug.RecordId;
                cmd.Parameters.Add("@Drug_Name", SqlDbType.VarChar).Value = _Drug.DrugDescruption;
                cmd.Parameters.Add("@NDC_ProductID", SqlDbType.VarChar).Value = _Drug.NDCProductID;
                cmd.Parameters.Add("@Product_ID_Qualifier", SqlDbType.VarChar).Value = _Drug.ProductIDQualifier;
                cmd.Parameters.Add("@Reference_Qualifier", SqlDbType.VarChar).Value = _Drug.Reference_Qualifier;
                cmd.Parameters.Add("@Pkg_Size", SqlDbType.VarChar).Value = _Drug.PkgSize;
                cmd.Parameters.Add("@Unit_Of_Measure", SqlDbType.VarChar).Value = _Drug.UnitOfMeasure;
                cmd.Parameters.Add("@Drug_AWP", SqlDbType.VarChar).Value = _Drug.DrugAWP;
                cmd.Parameters.Add("@Direct_Price", SqlDbType.VarChar).Value = _Drug.ODBPrice;
                cmd.Parameters.Add("@ODBPrice", SqlDbType.VarChar).Value = _Drug.ODBPrice;
                cmd.Parameters.Add("@Fed_Mec_Price", SqlDbType.VarChar).Value = _Drug.FedMecPrice;
                cmd.Parameters.Add("@Acquisition_Cost", SqlDbType.VarChar).Value = _Drug.AcquisitionCost;
                cmd.Parameters.Add("@MedicareNo", SqlDbType.VarChar).Value = _Drug.MedicareNo;
                cmd.Parameters.Add("@MedicaidNo", SqlDbType.VarChar).Value = _Drug.MedicaidNo;
                cmd.Parameters.Add("@UPC", SqlDbType.VarChar).Value = _Drug.UPC;
                cmd.Parameters.Add("@ItemNO", SqlDbType.VarChar).Value = _Drug.ItemNO;
                cmd.Parameters.Add("@SigInfo", SqlDbType.VarChar).Value = _Drug.SigInfo;
                cmd.Parameters.Add("@RetailCashPrice", SqlDbType.VarChar).Value = _Drug.RetailCashPrice;
                cmd.Parameters.Add("@RetailCashPrice30", SqlDbType.VarChar).Value = _Drug.RetailCashPrice30;
                cmd.Parameters.Add("@RetailCashPrice60", SqlDbType.VarChar).Value = _Drug.RetailCashPrice60;
                cmd.Parameters.Add("@RetailCashPrice90", SqlDbType.VarChar).Value = _Drug.RetailCashPrice90;
                cmd.Parameters.Add("@RetailCashPrice120", SqlDbType.VarChar).Value = _Drug.RetailCashPrice120;

                cmd.Parameters.Add("@RetailPrice", SqlDbType.VarChar).Value = _Drug.PricePerItem;
                cmd.Parameters.Add("@Last_Price_Update", SqlDbType.DateTime).Value = _Drug.LastPriceUpdate;
                cmd.Parameters.Add("@Price_Code", SqlDbType.VarChar).Value = _Drug.PriceCode;
                cmd.Parameters.Add("@Default_Daw", SqlDbType.VarChar).Value = _Drug.DefaultDaw;
                cmd.Parameters.Add("@Min_Qty_On_Hand", SqlDbType.VarChar).Value = _Drug.MinimumQtyOnHand;
                cmd.Parameters.Add("@MaxQtyOnHand", SqlDbType.VarChar).Value = _Drug.MaxQtyOnHand;
                cmd.Parameters.Add("@Drug_Type", SqlDbType.VarChar).Value = _Drug.DrugType;
                cmd.Parameters.Add("@Control_Class", SqlDbType.VarChar).Value = _Drug.ControlClass;
                cmd.Parameters.Add("@Quick_Code", SqlDbType.VarChar).Value = _Drug.QuickCode;
                cmd.Parameters.Add("@Manufacturer", SqlDbType.VarChar).Value = _Drug.Manufacturer;
                cmd.Parameters.Add("@Maximum_Refills", SqlDbType.VarChar).Value = _Drug.MaximumRefills;
                cmd.Parameters.Add("@Refills_Expire_In", SqlDbType.VarChar).Value = _Drug.RefillsExpireIn;
                cmd.Parameters.Add("@Lot_Exp_Date", SqlDbType.DateTime).Value = _Drug.LotExpDate;
                cmd.Parameters.Add("@Lot", SqlDbType.VarChar).Value = _Drug.Lot;
                cmd.Parameters.Add("@TherapeuticClass", SqlDbType.VarChar).Value = _Drug.TherapeuticClass;

                //Generic drug details
                cmd.Parameters.Add("@DrugDosageForm", SqlDbType.VarChar).Value = _Drug.DrugDosageForm;
                cmd.Parameters.Add("@DrugStrength", SqlDbType.VarChar).Value = _Drug.DrugStrength;
                cmd.Parameters.Add("@DrugRoute", SqlDbType.VarChar).Value = _Drug.DrugRoute;
                cmd.Parameters.Add("@Coating", SqlDbType.VarChar).Value = _Drug.Coating;
                //Compound drug details
                cmd.Parameters.Add("@UnlistedCompound", SqlDbType.VarChar).Value = _Drug.UnlistedCompound;
                cmd.Parameters.Add("@zeromarkup", SqlDbType.VarChar).Value = _Drug.zeromarkup;
                cmd.Parameters.Add("@PriceForCash", SqlDbType.VarChar).Value = _Drug.PriceForCash;
                cmd.Parameters.Add("@PriceForCash1", SqlDbType.VarChar).Value = _Drug.PriceForCash1;
                cmd.Parameters.Add("@PriceForODB", SqlDbType.VarChar).Value = _Drug.PriceForODB;
                cmd.Parameters.Add("@PriceForODB1", SqlDbType.VarChar).Value = _Drug.PriceForODB1;
                cmd.Parameters.Add("@PriceForOther", SqlDbType.VarChar).Value = _Drug.PriceForOther;
                cmd.Parameters.Add("@PriceForOther1", SqlDbType.VarChar).Value = _Drug.PriceForOther1;

                cmd.Parameters.Add("@PriceForCash2", SqlDbType.VarChar).Value = _Drug.PriceForCash2;
                cmd.Parameters.Add("@PriceForODB2", SqlDbType.VarChar).Value = _Drug.PriceForODB2;
                cmd.Parameters.Add("@PriceForOther2", SqlDbType.VarChar).Value = _Drug.PriceForOther2;
                cmd.Parameters.Add("@Inteven", SqlDbType.VarChar).Value = _Drug.Inteven;
                cmd.Parameters.Add("@Inteven1", SqlDbType.VarChar).Value = _Drug.Inteven1;

                cmd.Parameters.Add("@DrugUpdate", SqlDbType.VarChar).Value = _Drug.DrugUpdate;
                cmd.Parameters.Add("@PriceUpdate", SqlDbType.VarChar).Value = _Drug.PriceUpdate;
                cmd.Parameters.Add("@Schedule", SqlDbType.VarChar).Value = _Drug.Schedule;
                cmd.Parameters.Add("@DrugSupply", SqlDbType.VarChar).Value = _Drug.DrugSupply;


                cmd.Parameters.Add("@QuickSearchDrug", SqlDbType.VarChar).Value = _Drug.QuickSearchDrug;
                //Drug image details
                cmd.Parameters.Add("@DrugShape", SqlDbType.VarChar).Value = _Drug.DrugShape;
                cmd.Parameters.Add("@DrugColour", SqlDbType.VarChar).Value = _Drug.DrugColour;
                cmd.Parameters.Add("@DrugBColor", SqlDbType.VarChar).Value = _Drug.DrugBColour;
                cmd.Parameters.Add("@DrugImprint", SqlDbType.VarChar).Value = _Drug.DrugImprint;
                cmd.Parameters.Add("@DrugBackID", SqlDbType.VarChar).Value = _Drug.DrugBackID;
                cmd.Parameters.Add("@PotUnitCode", SqlDbType.VarChar).Value = _Drug.PotUnitCode;
                cmd.Parameters.Add("@MonographImage", SqlDbType.VarChar).Value = _Drug.MonographImage;
                cmd.Parameters.Add("@DrugImage", SqlDbType.VarChar).Value = _Drug.DrugImage;
                cmd.Parameters.Add("@LexiDrugId", SqlDbType.VarChar).Value = _Drug.LexiDrugId;
                cmd.Parameters.Add("@LexiGenProductId", SqlDbType.VarChar).Value = _Drug.LexiGenProductId;
                cmd.Parameters.Add("@Barcode", SqlDbType.VarChar).Value = _Drug.Barcode;
                cmd.Parameters.Add("@FSAType", SqlDbType.VarChar).Value = _Drug.FSAType;
                cmd.Parameters.Add("@Others", SqlDbType.VarChar).Value = _Drug.Others;
                cmd.Parameters.Add("Generic_Drug", SqlDbType.VarChar).Value = _Drug.GenericDrug;
                cmd.Parameters.Add("@Compound_Drug", SqlDbType.VarChar).Value = _Drug.CompoundDrug;

                cmd.Parameters.Add("@NY_DVS_Code", SqlDbType.VarChar).Value = _Drug.NYDVSCode;
                cmd.Parameters.Add("@Category_Of_Service", SqlDbType.VarChar).Value = _Drug.CategoryOfService;
                cmd.Parameters.Add("@340B_Drug", SqlDbType.VarChar).Value = _Drug.B_Drug;

                cmd.Parameters.Add("@Remark", SqlDbType.VarChar).Value = _Drug.Remark;
                cmd.Parameters.Add("@SideEffect", SqlDbType.VarChar).Value = _Drug.SideEffect;

                cmd.Parameters.Add("@Active_Drug", SqlDbType.VarChar).Value = _Drug.ActiveDrug;
                cmd.Parameters.Add("@Status", SqlDbType.VarChar).Value = _Drug.Status;
                cmd.Parameters.Add("@Created_Date", SqlDbType.DateTime).Value = _Drug.CreatedDate;
                cmd.Parameters.Add("@Modified_Date", SqlDbType.DateTime).Value = _Drug.ModifiedDate;
                cmd.Parameters.Add("@CreatedBy", SqlDbType.VarChar).Value = _Drug.CreatedBy;

                cmd.Parameters.Add("@PrintEducMsg", SqlDbType.Int).Value = _Drug.PrintEducMsg;

                // These four values are sent only on this path. The property-backed formula fields
                // stay null unless the caller sets them, which leaves their parameters unsupplied.
                cmd.Parameters.Add("@isFormulaDrug", SqlDbType.VarChar).Value = _Drug.isFormulaDrug;
                cmd.Parameters.Add("@FormulaName", SqlDbType.VarChar).Value = _Drug.FormulaName;
                cmd.Parameters.Add("@ParentDrugID", SqlDbType.VarChar).Value = _Drug.ParentDrugID;
                cmd.Parameters.Add("@AbbreviatedIngredient", SqlDbType.VarChar).Value = _Drug.AbbreviatedIngredient;


                // Uses this instance's field; the wrappers call this method on the same object
                // they pass, so it matches _Drug there.
                cmd.Parameters.Add("@Intervention_Exception_Code", SqlDbType.VarChar).Value = _Intervention_Exception_Code;
                cmd.Parameters.Add("@func", SqlDbType.VarChar).Value = _Drug.Function;
                cmd.Parameters.Add("@ErrorCode", SqlDbType.BigInt).Value = 0;
                cmd.Parameters["@ErrorCode"].Direction = ParameterDirection.Output;

                // As in ProcessDrug, the transaction starts just before the first execution and
                // must be set on the command before the command runs.
                Transaction = cmd.Connection.BeginTransaction();
                cmd.Transaction = Transaction;

                DataTable dtValue = DB.GetData(cmd);

                try
                {
                    // Same id rule as ProcessDrug: first result cell for Drug.Add, otherwise
                    // RecordId converted to text.
                    if (_Drug.Function == "Drug.Add")
                        iDrugId = dtValue.Rows[0][0].ToString();
                    else
                        iDrugId = _Drug.RecordId.ToString();


                    // The compound header is written first under the new parent id; it uses the
                    // fixed add key inside AddCompDtl whether the master call was an add or an
                    // update.
                    _DrugCompund.Status = "1";
                    _DrugCompund.RefRecordId = Convert.ToInt64(iDrugId);
                    _DrugCompund.AddCompDtl(_DrugCompund, ref cmd);

                    //each ingredient is saved with its product qualifier id, quantity and cost
                    for (int counter = 0; counter < productId.Length; counter++)
                    {
                        if (!string.IsNullOrEmpty(productId[counter]))
                        {
                            _DrugCompund.RefRecordId = Convert.ToInt64(iDrugId);
                            // strProductQualId must be at least as long as productId. Here the
                            // qualifier changes per row, while strBase on the carrier keeps its
                            // previous value and is still sent by AddCompDtlCost.
                            _DrugCompund.ProductIDQualifier = strProductQualId[counter];
                            _DrugCompund.NDCProductID = productId[counter];
                            _DrugCompund.ProductName = ProdectName[counter];
                            _DrugCompund.Cost = CostArr[counter];
                            _DrugCompund.AcqCost = AcqCostArr[counter];
                            _DrugCompund.CompoundLotNo = LotNoArr[counter];
                            _DrugCompund.CompoundLotExpDate = LotExpArr[counter];
                            _DrugCompund.DPquantity = strQuantity[counter];
                            _DrugCompund.DPRetailPrice = strCost[counter];
                            _DrugCompund.ModifierCode = strModifierCOde[counter];
                            _DrugCompund.Status = "1";
                            _DrugCompund.AddCompDtlCost(_DrugCompund, ref cmd);
                        }
                    }

                    // Committing here ends the save without touching generic links, so any
                    // existing links for this drug stay as they were.
                    Transaction.Commit();
                    return true;
                }
                catch (Exception ex)
                {
                    Transaction.Rollback();
                    throw ex;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                cmd.Connection.Close();
            }
        }
        
        #endregion
        
        #region Process1

        /// <summary>
        /// Single-command save of the master row with no transaction. It returns whatever string
        /// DB.Process gives back for the command. UpdateStatus, UpdateDrugCurrentQOH and
        /// UpdateDrugAllPrice all route here with Procedure RXP_Drug and different function keys,
        /// so one parameter set serves all three branches.
        /// </summary>
        public string Process(Drug _Drug)
        {
            try
            {
                SqlCommand cmd = DBAccess.GetCommand(_Drug.Procedure);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add("@RecordID", SqlDbType.BigInt).Value = _Drug.RecordId;
                // @DrugID is bound here and by the detail processes, but not by the transactional
                // master saves.
                cmd.Parameters.Add("@DrugID", SqlDbType.VarChar).Value = _Drug.DrugID;
                cmd.Parameters.Add("@Drug_Name", SqlDbType.VarChar).Value = _Drug.DrugDescruption;

                cmd.Parameters.Add("@NDC_ProductID", SqlDbType.VarChar).Value = _Drug.NDCProductID;
                cmd.Parameters.Add("@ExternalDrug", SqlDbType.VarChar).Value = _Drug.ExternalDrug;
                cmd.Parameters.Add("@Product_ID_Qualifier", SqlDbType.VarChar).Value = _Drug.ProductIDQualifier;
                cmd.Parameters.Add("@Reference_Qualifier", SqlDbType.VarChar).Value = _Drug.Reference_Qualifier;
                cmd.Parameters.Add("@Pkg_Size", SqlDbType.VarChar).Value = _Drug.PkgSize;
                cmd.Parameters.Add("@Unit_Of_Measure", SqlDbType.VarChar).Value = _Drug.UnitOfMeasure;
                cmd.Parameters.Add("@Drug_AWP", SqlDbType.VarChar).Value = _Drug.DrugAWP;
                cmd.Parameters.Add("@Direct_Price", SqlDbType.VarChar).Value = _Drug.ODBPrice;
                cmd.Parameters.Add("@ODBPrice", SqlDbType.VarChar).Value = _Drug.ODBPrice;
                cmd.Parameters.Add("@Fed_Mec_Price", SqlDbType.VarChar).Value = _Drug.FedMecPrice;
                cmd.Parameters.Add("@Acquisition_Cost", SqlDbType.VarChar).Value = _Drug.AcquisitionCost;
                cmd.Parameters.Add("@RetailCashPrice", SqlDbType.VarChar).Value = _Drug.RetailCashPrice;

                cmd.Parameters.Add("@RetailPrice", SqlDbType.VarChar).Value = _Drug.PricePerItem;                
                cmd.Parameters.Add("@Last_Price_Update", SqlDbType.DateTime).Value = _Drug.LastPriceUpdate;
                cmd.Parameters.Add("@Price_Code", SqlDbType.VarChar).Value = _Drug.PriceCode;
                cmd.Parameters.Add("@Default_Daw", SqlDbType.VarChar).Value = _Drug.DefaultDaw;
                cmd.Parameters.Add("@Current_Qty_On_Hand", SqlDbType.VarChar).Value = _Drug.CurrentQtyOnHand;
                cmd.Parameters.Add("@Min_Qty_On_Hand", SqlDbType.VarChar).Value = _Drug.MinimumQtyOnHand;
                cmd.Parameters.Add("@Drug_Type", SqlDbType.VarChar).Value = _Drug.DrugType;
                cmd.Parameters.Add("@TherapeuticClass", SqlDbType.VarChar).Value = _Drug.TherapeuticClass; 
                cmd.Parameters.Add("@Control_Class", SqlDbType.VarChar).Value = _Drug.ControlClass;
                cmd.Parameters.Add("@Quick_Code", SqlDbType.VarChar).Value = _Drug.QuickCode;
                cmd.Parameters.Add("@Manufacturer", SqlDbType.VarChar).Value = _Drug.Manufacturer;
                cmd.Parameters.Add("@Maximum_Refills", SqlDbType.VarChar).Value = _Drug.MaximumRefills;
                cmd.Parameters.Add("@Refills_Expire_In", SqlDbType.VarChar).Value = _Drug.RefillsExpireIn;
                cmd.Parameters.Add("@Lot_Exp_Date", SqlDbType.DateTime).Value = _Drug.LotExpDate;
                cmd.Parameters.Add("@Lot", SqlDbType.VarChar).Value = _Drug.Lot;
                cmd.Parameters.Add("@Others", SqlDbType.VarChar).Value = _Drug.Others;
                cmd.Parameters.Add("Generic_Drug", SqlDbType.VarChar).Value = _Drug.GenericDrug;
                cmd.Parameters.Add("@Compound_Drug", SqlDbType.VarChar).Value = _Drug.CompoundDrug;

                cmd.Parameters.Add("@NY_DVS_Code", SqlDbType.VarChar).Value = _Drug.NYDVSCode;
                cmd.Parameters.Add("@Category_Of_Service", SqlDbType.VarChar).Value = _Drug.CategoryOfService;
                cmd.Parameters.Add("@340B_Drug", SqlDbType.VarChar).Value = _Drug.B_Drug;

                cmd.Parameters.Add("@Remark", SqlDbType.VarChar).Value = _Drug.Remark;
                cmd.Parameters.Add("@Active_Drug", SqlDbType.VarChar).Value = _Drug.ActiveDrug;
                cmd.Parameters.Add("@Status", SqlDbType.VarChar).Value = _Drug.Status;
                cmd.Parameters.Add("@CreatedBy", SqlDbType.VarChar).Value = _Drug.CreatedBy;
                cmd.Parameters.Add("@Created_Date", SqlDbType.DateTime).Value = _Drug.CreatedDate;
                cmd.Parameters.Add("@Modified_Date", SqlDbType.DateTime).Value = _Drug.ModifiedDate;
                // Reads the instance field; the wrappers call objDrug.Process(objDrug), so the
                // field and the argument belong to the same object there.
                cmd.Parameters.Add("@Intervention_Exception_Code", SqlDbType.VarChar).Value = _Intervention_Exception_Code;

                cmd.Parameters.Add("@func", SqlDbType.VarChar).Value = _Drug.Function;
                cmd.Parameters.Add("@ErrorCode", SqlDbType.BigInt).Value = 0;
                cmd.Parameters["@ErrorCode"].Direction = ParameterDirection.Output;
                // The output @ErrorCode is bound but not read in this method; whatever result
                // DB.Process produces is passed straight back.
                return DB.Process(cmd);
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        #endregion

        #region cmdDdTl Process
        /// <summary>
        /// Sends one compound header row with no transaction, using whatever Procedure and Function
        /// the caller set. UpdateDrugCompDetail is the wrapper that uses it, with the
        /// Drugcmddtl.Update key.
        /// </summary>
        public string cmDdTlProcess(Drug _Drug)
        {
            try
            {
                SqlCommand cmd = DBAccess.GetCommand(_Drug.Procedure);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add("@RecordID", SqlDbType.BigInt).Value = _Drug.RecordId;
                cmd.Parameters.Add("@RefRecordID", SqlDbType.BigInt).Value = _Drug.RefRecordId;
                cmd.Parameters.Add("@DrugID", SqlDbType.VarChar).Value = _Drug.DrugID;
                cmd.Parameters.Add("@Dos_fr_des_code", SqlDbType.VarChar).Value = _Drug.DosageDesriptionCode;
                cmd.Parameters.Add("@Dis_unit_form", SqlDbType.VarChar).Value = _Drug.DispenseUnit;
                cmd.Parameters.Add("@Route_admin", SqlDbType.VarChar).Value = _Drug.RoutOfAdmin;
                cmd.Parameters.Add("@Status", SqlDbType.VarChar).Value = _Drug.Status;
                cmd.Parameters.Add("@CompoundType", SqlDbType.VarChar).Value = _Drug.CompoundType;
                cmd.Parameters.Add("@CreatedDate", SqlDbType.DateTime).Value = _Drug.CreatedDate;
                cmd.Parameters.Add("@ModifiedDate", SqlDbType.DateTime).Value = _Drug.ModifiedDate;
                cmd.Parameters.Add("@func", SqlDbType.VarChar).Value = _Drug.Function;
                cmd.Parameters.Add("@ErrorCode", SqlDbType.BigInt).Value = 0;
                cmd.Parameters["@ErrorCode"].Direction = ParameterDirection.Output;
                // @Currentdate is added only when the procedure name matches RXP_Drugcmddtl
                // exactly, including case. Any other procedure name gets the command without that
                // parameter.
                if (_Drug.Procedure == "RXP_Drugcmddtl")
                {
                    cmd.Parameters.Add("@Currentdate", SqlDbType.DateTime).Value = ClsGeneral.CurrentDateTime;
                }
                return DB.Process(cmd);
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        #endregion

        #region cmdDdTlCostProcess
        public string cmDdTlCostProcess(Drug _Drug)
        {
            try
            {
                SqlCommand cmd = DBAccess.GetCommand(_Drug.Procedure);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add("@RecordID", SqlDbType.BigInt).Value = _Drug.RecordId;
                cmd.Parameters.Add("@RefRecordID", SqlDbType.BigInt).Value = _Drug.RefRecordId;
                cmd.Parameters.Add("@ProductIDQualif", SqlDbType.VarChar).Value = _Drug.ProductIDQualifier;
                cmd.Parameters.Add("@ProductName", SqlDbType.VarChar).Value = _Drug.ProductName;
                cmd.Parameters.Add("@Cost", SqlDbType.VarChar).Value = _Drug.Cost;
                cmd.Parameters.Add("@AcqCost", SqlDbType.VarChar).Value = _Drug.AcqCost;
                cmd.Parameters.Add("@LotNo", SqlDbType.VarChar).Value = _Drug.CompoundLotNo;
                cmd.Parameters.Add("@LotExpDate", SqlDbType.VarChar).Value = _Drug.CompoundLotExpDate;
                cmd.Parameters.Add("@Quantity", SqlDbType.VarChar).Value = _Drug.DPquantity;
                // Sent as typed, with hyphens kept, unlike the insert path in AddCompDtlCost which
                // strips them.
                cmd.Parameters.Add("@ProductID", SqlDbType.VarChar).Value = _Drug.NDCProductID;
                cmd.Parameters.Add("@BasisOfCost", SqlDbType.VarChar).Value = _Drug.DPRetailPrice;
                cmd.Parameters.Add("@ModifierCode", SqlDbType.VarChar).Value = _Drug.ModifierCode;
                cmd.Parameters.Add("@Status", SqlDbType.VarChar).Value = _Drug.Status;
                cmd.Parameters.Add("@CreatedDate", SqlDbType.DateTime).Value = _Drug.CreatedDate;
                cmd.Parameters.Add("@ModifiedDate", SqlDbType.DateTime).Value = _Drug.ModifiedDate;
                cmd.Parameters.Add("@func", SqlDbType.VarChar).Value = _Drug.Function;
                cmd.Parameters.Add("@ErrorCode", SqlDbType.BigInt).Value = 0;
                cmd.Parameters["@ErrorCode"].Direction = ParameterDirection.Output;
                if (_Drug.Procedure == "RXP_Drugcmddtl")
                {
                    cmd.Parameters.Add("@Currentdate", SqlDbType.DateTime).Value = ClsGeneral.CurrentDateTime;
                }
                return DB.Process(cmd);
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        #endregion

        #region Generic Drug Process
		/// <summary>
		/// Sends one row per element of this instance's genericdrug array, using a single command
		/// whose parameters are rebuilt each time. Every row gets the same RecordId, RefRecordId,
		/// Status and dates from _Drug; only the generic name and NDC vary. With an empty array the
		/// loop does nothing and the initial empty string is returned.
		/// </summary>
		public string GenericDrugProcess(Drug _Drug)
		{
			string iErrCode = "";
			try
			{
				SqlCommand cmd = DBAccess.GetCommand(_Drug.Procedure);
				cmd.CommandType = CommandType.StoredProcedure;
                // Iterates the instance field, not _Drug.genericdrug; a null element throws on its
                // first member access.
                foreach (GenericDrug gDrug in genericdrug)
                {
                    // Clearing is needed because the same parameter names are added on every pass;
                    // adding @RecordID again to a collection that still holds it would leave two
                    // entries of that name.
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add("@RecordID", SqlDbType.BigInt).Value = _Drug.RecordId;
                    cmd.Parameters.Add("@RefRecordID", SqlDbType.BigInt).Value = _Drug.RefRecordId;
                    cmd.Parameters.Add("@GenericDrug", SqlDbType.VarChar).Value = gDrug.GenericDrugName;
                    cmd.Parameters.Add("@NDC", SqlDbType.VarChar).Value = gDrug.GenericNdcNo;
                    cmd.Parameters.Add("@Status", SqlDbType.VarChar).Value = _Drug.Status;
                    cmd.Parameters.Add("@CreatedDate", SqlDbType.DateTime).Value = _Drug.CreatedDate;
                    cmd.Parameters.Add("@ModifiedDate", SqlDbType.DateTime).Value = _Drug.ModifiedDate;
                    cmd.Parameters.Add("@func", SqlDbType.VarChar).Value = _Drug.Function;
                    cmd.Parameters.Add("@ErrorCode", SqlDbType.BigInt).Value = 0;
                    cmd.Parameters["@ErrorCode"].Direction = ParameterDirection.Output;
                    // Each pass overwrites iErrCode, so for three elements only the result of the
                    // third call is returned.
                    iErrCode = DB.Process(cmd);

                }
                return iErrCode;
			}
			catch (Exception ex)
			{
				throw ex;
			}

		
		}
		#endregion

        #region Delete Drug
        /// <summary>
        /// Sends only the parent id and function key to the caller's procedure. It has no try
        /// block, so exceptions reach the caller directly, exactly as the rethrowing methods
        /// deliver them.
        /// </summary>
        public string DeleteDrug(Drug objDrug)
        {
            SqlCommand cmd = DBAccess.GetCommand(objDrug.Procedure);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add("@RefRecordID", SqlDbType.BigInt).Value = objDrug.RefRecordId;
            cmd.Parameters.Add("@func", SqlDbType.VarChar).Value = objDrug.Function;
            cmd.Parameters.Add("@ErrorCode", SqlDbType.BigInt).Value = 0;
            cmd.Parameters["@ErrorCode"].Direction = ParameterDirection.Output;
            return DB.Process(cmd);
        }
        #endregion Delete Drug

        #region VendorProcess

        /// <summary>
        /// Sends one vendor item row built from the PS* properties. AddVendorDetail,
        /// VendorUpdateStatus and UpdateVendorDetail use it with Procedure RXP_VendorItem and the
        /// add, status and update keys.
        /// </summary>
        public string VendorProcess(Drug _Drug)
        {
            try
            {
                SqlCommand cmd = DBAccess.GetCommand(_Drug.Procedure);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add("@RecordID", SqlDbType.BigInt).Value = _Drug.RecordId;
                cmd.Parameters.Add("@RefRecordID", SqlDbType.BigInt).Value = _Drug.RefRecordId;
                cmd.Parameters.Add("@DrugID", SqlDbType.VarChar).Value = _Drug.DrugID;
                cmd.Parameters.Add("@Vendor", SqlDbType.VarChar).Value = _Drug.PSVendor;               
                cmd.Parameters.Add("@Vendor_Rem", SqlDbType.VarChar).Value = _Drug.PSVendorRem;

                cmd.Parameters.Add("@Package_Size", SqlDbType.VarChar).Value = _Drug.PSPacketSize;
                cmd.Parameters.Add("@Default_package", SqlDbType.VarChar).Value = _Drug.PSDefaultPck2Order;
                cmd.Parameters.Add("@Default_Unit", SqlDbType.VarChar).Value = _Drug.PSDfltUnit2Order;
                cmd.Parameters.Add("@Package_Acq_Cost", SqlDbType.VarChar).Value = _Drug.PSPckAcqCost;
                cmd.Parameters.Add("Primary_Vendor", SqlDbType.VarChar).Value = _Drug.PSPrimaryVendor;
              
                cmd.Parameters.Add("@Status", SqlDbType.VarChar).Value = _Drug.Status;
                cmd.Parameters.Add("@Created_Date", SqlDbType.DateTime).Value = _Drug.CreatedDate;
                cmd.Parameters.Add("@Modified_Date", SqlDbType.DateTime).Value = _Drug.ModifiedDate;
                cmd.Parameters.Add("@func", SqlDbType.VarChar).Value = _Drug.Function;
                cmd.Parameters.Add("@ErrorCode", SqlDbType.BigInt).Value = 0;
                cmd.Parameters["@ErrorCode"].Direction = ParameterDirection.Output;
                return DB.Process(cmd);
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        #endregion VendorProcess

        #region DrugPriceProcess

        public string DrugPriceProcess(Drug _Drug)
        {
            try
            {
                SqlCommand cmd = DBAccess.GetCommand(_Drug.Procedure);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add("@RecordID", SqlDbType.BigInt).Value = _Drug.RecordId;
                cmd.Parameters.Add("@RefRecordID", SqlDbType.BigInt).Value = _Drug.RefRecordId;
                cmd.Parameters.Add("@DrugID", SqlDbType.VarChar).Value = _Drug.DrugID;
                cmd.Parameters.Add("@RetailCashPrice", SqlDbType.VarChar).Value = _Drug.PricePerItem;
                cmd.Parameters.Add("@Quantity", SqlDbType.VarChar).Value = _Drug.DPquantity;
                cmd.Parameters.Add("@Price", SqlDbType.VarChar).Value = _Drug.DPRetailPrice;
                cmd.Parameters.Add("@Status", SqlDbType.VarChar).Value = _Drug.Status;
                cmd.Parameters.Add("@CreatedBy", SqlDbType.VarChar).Value = _Drug.CreatedBy;
                cmd.Parameters.Add("@Created_Date", SqlDbType.DateTime).Value = _Drug.CreatedDate;
                cmd.Parameters.Add("@Modified_Date", SqlDbType.DateTime).Value = _Drug.ModifiedDate;
                cmd.Parameters.Add("@func", SqlDbType.VarChar).Value = _Drug.Function;
                cmd.Parameters.Add("@ErrorCode", SqlDbType.BigInt).Value = 0;
                cmd.Parameters["@ErrorCode"].Direction = ParameterDirection.Output;                
                return DB.Process(cmd);
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        #endregion DrugPriceProcess

        #region DrugEduMsgProcess

        /// <summary>
        /// Sends one education message row from EducationMsg, not EDU_MSG. AddDrugEduMsg and
        /// UpdateDrugEduMsg route here with Procedure RXP_EducationMsg.
        /// </summary>
        public string DrugEduMsgProcess(Drug _Drug)
        {
            try
            {
                SqlCommand cmd = DBAccess.GetCommand(_Drug.Procedure);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add("@RecordID", SqlDbType.BigInt).Value = _Drug.RecordId;
                cmd.Parameters.Add("@RefRecordID", SqlDbType.BigInt).Value = _Drug.RefRecordId;
                cmd.Parameters.Add("@DrugID", SqlDbType.VarChar).Value = _Drug.DrugID;
                cmd.Parameters.Add("@EducationMsg", SqlDbType.VarChar).Value = _Drug.EducationMsg;
                cmd.Parameters.Add("@Status", SqlDbType.VarChar).Value = _Drug.Status;                
                cmd.Parameters.Add("@CreatedDate", SqlDbType.DateTime).Value = _Drug.CreatedDate;
                cmd.Parameters.Add("@ModifiedDate", SqlDbType.DateTime).Value = _Drug.ModifiedDate;
                cmd.Parameters.Add("@func", SqlDbType.VarChar).Value = _Drug.Function;
                cmd.Parameters.Add("@ErrorCode", SqlDbType.BigInt).Value = 0;
                cmd.Parameters["@ErrorCode"].Direction = ParameterDirection.Output;               
                
                return DB.Process(cmd);
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        #endregion DrugEduMsgProcess
        
        #endregion

        #region AddDrugDetail
        /// <summary>
        /// Entry point for creating a drug with compound and generic details. It fixes the
        /// procedure and the Drug.Add key on objDrug, then hands every array through to ProcessDrug
        /// unchanged. The new id comes back through iDrugId, and the return is true after commit;
        /// failures arrive as exceptions, not as false.
        /// </summary>
        public bool AddDrugDetail(Drug objDrug, Drug _DrugCompund, string[] productId, string[] ProdectName, string[] CostArr, string[] AcqCostArr, string[] LotNoArr, string[] LotExpArr, string[] strBase, string[] strQuantity, string[] strCost, string[] strModifierCOde, Drug _DrugGeneric, out string iDrugId)
        {
            iDrugId = "0";
            try
            {
                // Setting these on objDrug changes the caller's object; they stay set after the
                // call returns.
                objDrug.Procedure = "RXP_Drug";
                objDrug.Function = "Drug.Add";


                return objDrug.ProcessDrug(objDrug, _DrugCompund, productId, ProdectName, CostArr, AcqCostArr, LotNoArr, LotExpArr, strBase, strQuantity, strCost, strModifierCOde, _DrugGeneric, out iDrugId);

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region AddDrugDetail For CompoundDrugs //uses product qualifier, cost and quantity to calculate the drug cost
        /// <summary>
        /// Create entry for the compound-specific save. It sets the same procedure and add key as
        /// AddDrugDetail, but calls ProcessForCompoundDrug, so ingredients are keyed by qualifier
        /// ids and no generic links are written.
        /// </summary>
        public bool AddDrugCompoundDetail(Drug objDrug, Drug _DrugCompund, string[] productId, string[] ProdectName, string[] CostArr, string[] AcqCostArr, string[] LotNoArr, string[] LotExpArr, string[] strProductQualId, string[] strQuantity, string[] strCost, string[] strModifierCOde, out string iDrugId)
        {
            iDrugId = "0";
            try
            {
                objDrug.Procedure = "RXP_Drug";
                objDrug.Function = "Drug.Add";


                return objDrug.ProcessForCompoundDrug(objDrug, _DrugCompund, productId, ProdectName, CostArr, AcqCostArr, LotNoArr, LotExpArr, strProductQualId, strQuantity, strCost, strModifierCOde, out iDrugId);

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
        #region Add Compound Drug Detail (Register Drug)
        /// <summary>
        /// Writes the compound header row on the transaction's command. The function key is fixed
        /// to the add branch regardless of _Drug.Function, so an update save also goes through this
        /// add call. It clears the command first, because the master parameters are still attached
        /// when ProcessDrug calls it.
        /// </summary>
        public bool AddCompDtl(Drug _Drug, ref SqlCommand cmd)
        {
            try
            {
                // Clearing drops the master call's parameters; the command keeps its connection
                // and Transaction, so the header row stays inside the caller's transaction.
                cmd.Parameters.Clear();
                cmd.CommandText = "RXP_Drugcmddtl";
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add("@RecordID", SqlDbType.BigInt).Value = _Drug.RecordId;
                cmd.Parameters.Add("@RefRecordID", SqlDbType.BigInt).Value = _Drug.RefRecordId;
                cmd.Parameters.Add("@DrugID", SqlDbType.VarChar).Value = _Drug.DrugID;
                cmd.Parameters.Add("@Dos_fr_des_code", SqlDbType.VarChar).Value = _Drug.DosageDesriptionCode;
                cmd.Parameters.Add("@Dis_unit_form", SqlDbType.VarChar).Value = _Drug.DispenseUnit;
                cmd.Parameters.Add("@Route_admin", SqlDbType.VarChar).Value = _Drug.RoutOfAdmin;
                cmd.Parameters.Add("@Status", SqlDbType.VarChar).Value = _Drug.Status;
                cmd.Parameters.Add("@CompoundType", SqlDbType.VarChar).Value = _Drug.CompoundType;
                cmd.Parameters.Add("@CreatedDate", SqlDbType.DateTime).Value = _Drug.CreatedDate;
                cmd.Parameters.Add("@ModifiedDate", SqlDbType.DateTime).Value = _Drug.ModifiedDate;
                // A literal key, so the caller's Function is neither used nor changed here.
                cmd.Parameters.Add("@func", SqlDbType.VarChar).Value = "Drugcmddtl.Add";
                cmd.Parameters.Add("@ErrorCode", SqlDbType.BigInt).Value = 0;
                cmd.Parameters["@ErrorCode"].Direction = ParameterDirection.Output;
                // Always added here, because this method always targets RXP_Drugcmddtl.
                cmd.Parameters.Add("@Currentdate", SqlDbType.DateTime).Value = ClsGeneral.CurrentDateTime;
                // Runs on the command the caller passed by ref, under its transaction; nothing is
                // committed here.
                DB.SetData(cmd); 
                return true;
            }
            catch (Exception ex)
            {
                // Failures are rethrown, so a failed detail row rolls the whole save back.
                throw ex;
            }
        }
        #endregion

        #region Add CompoundDrug Compound Cost Detail

        public bool AddCompDtlCost(Drug _Drug, ref SqlCommand cmd)
        {
            try
            {
                cmd.Parameters.Clear();
                cmd.CommandText = "RXP_Drugcmddtl";
                cmd.CommandType = CommandType.StoredProcedure;
                // Overwrites the carrier's Function as a side effect; the parameter below uses the
                // same literal key, so this assignment only changes what the caller sees
                // afterwards.
                _Drug.Function = "DrugcmddtlCost.Add";
                cmd.Parameters.Add("@RecordID", SqlDbType.BigInt).Value = _Drug.RecordId;
                cmd.Parameters.Add("@RefRecordID", SqlDbType.BigInt).Value = _Drug.RefRecordId;
                cmd.Parameters.Add("@ProductIDQualif", SqlDbType.VarChar).Value = _Drug.ProductIDQualifier;
                cmd.Parameters.Add("@strBase", SqlDbType.VarChar).Value = _Drug.strBase;
                cmd.Parameters.Add("@ProductName", SqlDbType.VarChar).Value = _Drug.ProductName;
                cmd.Parameters.Add("@Cost", SqlDbType.VarChar).Value = _Drug.Cost;
                cmd.Parameters.Add("@AcqCost", SqlDbType.VarChar).Value = _Drug.AcqCost;
                cmd.Parameters.Add("@LotNo", SqlDbType.VarChar).Value = _Drug.CompoundLotNo;
                cmd.Parameters.Add("@LotExpDate", SqlDbType.VarChar).Value = _Drug.CompoundLotExpDate;
                cmd.Parameters.Add("@Quantity", SqlDbType.VarChar).Value = _Drug.DPquantity;
                // Hyphens are removed before the id is stored, so "12345-678-90" becomes
                // "1234567890". A null NDCProductID throws here and rolls the transaction back.
                cmd.Parameters.Add("@ProductID", SqlDbType.VarChar).Value = _Drug.NDCProductID.Replace("-", "");
                cmd.Parameters.Add("@BasisOfCost", SqlDbType.VarChar).Value = _Drug.DPRetailPrice;
                cmd.Parameters.Add("@ModifierCode", SqlDbType.VarChar).Value = _Drug.ModifierCode;
                cmd.Parameters.Add("@Status", SqlDbType.VarChar).Value = _Drug.Status;
                cmd.Parameters.Add("@CreatedDate", SqlDbType.DateTime).Value = _Drug.CreatedDate;
                cmd.Parameters.Add("@ModifiedDate", SqlDbType.DateTime).Value = _Drug.ModifiedDate;
                cmd.Parameters.Add("@func", SqlDbType.VarChar).Value = "DrugcmddtlCost.Add";
                cmd.Parameters.Add("@ErrorCode", SqlDbType.BigInt).Value = 0;
                cmd.Parameters["@ErrorCode"].Direction = ParameterDirection.Output;
                cmd.Parameters.Add("@Currentdate", SqlDbType.DateTime).Value = ClsGeneral.CurrentDateTime;             
                // The returned table is discarded; the call matters only for its effect within the
                // transaction.
                DB.GetData(cmd);
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region Add General Drug Brand
        public bool AddGenDrugBrand(Drug objDrug, ref SqlCommand cmd)
        {
            try
            {
                foreach (GenericDrug gRecord in genericdrug)
                {
                    // Null elements are skipped without error, so callers can pass sparse arrays.
                    if (gRecord == null)
                    { }
                    else
                    {
                        // Cleared on every pass because the same four parameter names are added
                        // for each link.
                        cmd.Parameters.Clear();
                        cmd.CommandText = "RXP_InsertGenDrug";
                        cmd.CommandType = CommandType.StoredProcedure;
                        // A long bound to a VarChar parameter, so the id goes out as text, for
                        // example 1024 as "1024".
                        cmd.Parameters.Add("@DrugID", SqlDbType.VarChar).Value = objDrug.RecordId;
                        cmd.Parameters.Add("@RefRecordID", SqlDbType.BigInt).Value = gRecord.GenericDrugID;
                        cmd.Parameters.Add("@Status", SqlDbType.VarChar).Value = objDrug.Status;	
                        cmd.Parameters.Add("@Currentdate", SqlDbType.DateTime).Value = ClsGeneral.CurrentDateTime;
                        DB.SetData(cmd); 
                    }
                }
                
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion Add to the General Drug Brand

        #region Add DrugEduMsg
        /// <summary>
        /// Sets the add key and the education-message procedure on objDrug and delegates to
        /// DrugEduMsgProcess; objDrug keeps these settings afterwards.
        /// </summary>
        public string AddDrugEduMsg(Drug objDrug)
        {
            try
            {
                objDrug.Procedure = "RXP_EducationMsg";
                objDrug.Function = "EduMsg.Add";                
                return objDrug.DrugEduMsgProcess(objDrug);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion Add DrugEduMsg to the Drug Education Msg table

        #region UpdateStatus
        /// <summary>
        /// Routes a status change through the full single-command master save. Every master
        /// property is bound, so the properties that the status branch does not read still need
        /// values the procedure accepts.
        /// </summary>
        public string UpdateStatus(Drug objDrug)
        {
            try
            {
                objDrug.Procedure = "RXP_Drug";
                objDrug.Function = "Drug.Updatestatus";
                return objDrug.Process(objDrug);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region List
        /// <summary>
        /// Reads the full list with no argument, using the Drug.List key of RXP_GetDrugData and
        /// returning only the first table.
        /// </summary>
        public DataTable List()
        {
            try
            {
                DB db = new DB();
                db.Procedure = "RXP_GetDrugData";
                db.Function = "Drug.List";
                return db.ProcessValue0().Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Same procedure and key as List, with the caller's text passed as the first argument
        /// unchanged; any filtering it causes is decided by the procedure.
        /// </summary>
        public DataTable ListAddedFilter(string dynamicquery)
        {
            try
            {
                DB db = new DB();
                db.Procedure = "RXP_GetDrugData";
                db.Function = "Drug.List";
                db.argument1 = dynamicquery;
                return db.ProcessValue0().Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Compound counterpart of ListAddedFilter, selected by the DrugCompound.List key.
        /// </summary>
        public DataTable ListAddedCompoundFilter(string dynamicquery)
        {
            try
            {
                DB db = new DB();
                db.Procedure = "RXP_GetDrugData";
                db.Function = "DrugCompound.List";
                db.argument1 = dynamicquery;
                return db.ProcessValue0().Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Same procedure as List with the Drug.ListBlank key and no argument.
        /// </summary>
        public DataTable ListBlank() 
        {
            try
            {
                DB db = new DB();
                db.Procedure = "RXP_GetDrugData";
                db.Function = "Drug.ListBlank";
                return db.ProcessValue0().Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region SearchDrug
        /// <summary>
        /// Name search through RXP_GetdataDrug with one argument; the second argument is left
        /// unset.
        /// </summary>
        public DataTable SearchDrug(string drugName)
        {
            try 
            {
                DB db = new DB();

                db.Procedure = "RXP_GetdataDrug";
                db.Function = "Drug.Search";
                db.argument1 = drugName;
                return db.ProcessValue1().Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Compound search: same procedure as SearchDrug, with the DrugCompound.Search key and the
        /// caller's extra text as the second argument.
        /// </summary>
        public DataTable SearchDrugCompoundFilter(string drugName, string dynamicQuery)
        {
            try
            {
                DB db = new DB();

                db.Procedure = "RXP_GetdataDrug";
                db.Function = "DrugCompound.Search";
                db.argument1 = drugName;
                db.argument2 = dynamicQuery;
                return db.ProcessValue1().Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Same key as SearchDrug, but it also passes the caller's extra text as the second
        /// argument.
        /// </summary>
        public DataTable SearchDrugAddedFilter(string drugName, string dynamicQuery)
        {
            try
            {
                DB db = new DB();

                db.Procedure = "RXP_GetdataDrug";
                db.Function = "Drug.Search";
                db.argument1 = drugName;
                db.argument2 = dynamicQuery;
                return db.ProcessValue1().Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Uses the SearchByNameOrNdc key, so the one argument may hold either a name or an NDC, as
        /// the procedure decides.
        /// </summary>
        public DataTable SearchDrugByName(string drugName)
        {
            try
            {
                DB db = new DB();

                db.Procedure = "RXP_GetdataDrug";
                db.Function = "Drug.SearchByNameOrNdc";
                db.argument1 = drugName;
                return db.ProcessValue1().Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Compound variant of SearchDrugByName, with an extra second argument.
        /// </summary>
        public DataTable SearchDrugByCompoundFilters(string drugName, string DynamicQuery)
        {
            try
            {
                DB db = new DB();

                db.Procedure = "RXP_GetdataDrug";
                db.Function = "DrugCompound.SearchByNameOrNdc";
                db.argument1 = drugName;
                db.argument2 = DynamicQuery;
                return db.ProcessValue1().Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        
        /// <summary>
        /// Same key as SearchDrugByName, with the caller's extra text as the second argument.
        /// </summary>
        public DataTable SearchDrugByNameAddedFilters(string drugName, string DynamicQuery)
        {
            try
            {
                DB db = new DB();

                db.Procedure = "RXP_GetdataDrug";
                db.Function = "Drug.SearchByNameOrNdc";
                db.argument1 = drugName;
                db.argument2 = DynamicQuery;
                return db.ProcessValue1().Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        

        /// <summary>
        /// Writes one price history row directly, with no transaction and no result. DrugRecordID
        /// arrives as a string but is bound to a BigInt parameter, so it must parse as a whole
        /// number when the command runs, or the call throws.
        /// </summary>
        public void DrugPriceHistory(string DrugRecordID, string NDC, string AcqCost,string AWP, string CreatedBy, string PriceChangedMode)
        {
            try
            {
                SqlCommand cmd = DBAccess.GetCommand("RXP_DrugPriceHistory");
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add("@DrugRecordID", SqlDbType.BigInt).Value = DrugRecordID;
                cmd.Parameters.Add("@NDC", SqlDbType.VarChar).Value = NDC;
                cmd.Parameters.Add("@AcqCost", SqlDbType.VarChar).Value = AcqCost;
                cmd.Parameters.Add("@AWP", SqlDbType.VarChar).Value = AWP;
                cmd.Parameters.Add("@CreatedBy", SqlDbType.VarChar).Value = CreatedBy;
                cmd.Parameters.Add("@PriceChangedMode", SqlDbType.VarChar).Value = PriceChangedMode;
                // The timestamp is taken when the command is built, not when the price changed.
                cmd.Parameters.Add("@Currentdate", SqlDbType.DateTime).Value = ClsGeneral.CurrentDateTime;
                DB.SetData(cmd);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Same procedure as SearchDrug with the AllDrugSearch key and a single argument.
        /// </summary>
        public DataTable SearchAllDrug(string drugName)
        {
            try
            {
                DB db = new DB();

                db.Procedure = "RXP_GetdataDrug";
                db.Function = "Drug.AllDrugSearch";
                db.argument1 = drugName;
                return db.ProcessValue1().Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region SearchInventory
        /// <summary>
        /// Convenience overload that fixes the second argument to Purchased; the other overload
        /// lets the caller choose it.
        /// </summary>
        public DataTable SearchInventory(string drugName)
        {
            try
            {
                DB db = new DB();

                db.Procedure = "RXP_Getdata";
                db.Function = "Drug.Search";
                db.argument1 = drugName;
                db.argument2 = "Purchased";
                return db.ProcessValue1().Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Same procedure and key as the one-argument overload, with the caller's Type as the
        /// second argument.
        /// </summary>
        public DataTable SearchInventory(string drugName,string Type)
        {
            try
            {
                DB db = new DB();

                db.Procedure = "RXP_Getdata";
                db.Function = "Drug.Search";
                db.argument1 = drugName;
                db.argument2 = Type;
                return db.ProcessValue1().Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region GetPriceList
        /// <summary>
        /// String overload that looks up price data by the caller's text with the PriceCheck key;
        /// the long overload further down uses a different key.
        /// </summary>
        public DataTable SearchDrugPrice(string drugName)
        {
            try
            {
                DB db = new DB();

                db.Procedure = "RXP_Getdata";
                db.Function = "DrugPrice.PriceCheck";
                db.argument1 = drugName;
                return db.ProcessValue1().Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Looks up by record id with the DrugPrice.GetID key; GetID further down uses Drug.GetID
        /// on the same procedure.
        /// </summary>
        public DataTable GetDrugID(long RecordId)
        {
            try
            {
                DB db = new DB();

                db.Procedure = "RXP_Getdata";
                db.Function = "DrugPrice.GetID";
                db.argument1 = RecordId;
                return db.ProcessValue1().Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Fetches price rows for the given DrugID string using the Drug.Price key.
        /// </summary>
        public DataTable GetPriceList(string DrugID)
        {
            try
            {
                DB db = new DB();

                db.Procedure = "RXP_Getdata";
                db.Function = "Drug.Price";
                db.argument1 = DrugID;
                return db.ProcessValue1().Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
        //generic drug search filtered by NDC number
		public DataTable SearchDrugForInventory(string drugName)
		{
			// Passes the caller's text unchanged as the only argument, under the
			// DrugForInventory.Search key.
			try 
			{
                DB db = new DB();
                db.Procedure = "RXP_Getdata";
                db.Function = "DrugForInventory.Search";
                db.argument1 = drugName;				
				return db.ProcessValue1().Tables[0];
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		#region Search Warning Code
        #region Search WarningCode1
        /// <summary>
        /// The three warning-code searches differ only in the function key (DrugWarningCode1, 2 or
        /// 3), so each returns the first table for its own key.
        /// </summary>
        public DataTable SearchDrugWarningCode1(string drugName)
        {
            try 
            {
                DB db = new DB();

                db.Procedure = "RXP_GetData";
                db.Function = "DrugWarningCode1.Search";
                db.argument1 = drugName;
                return db.ProcessValue1().Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region Search WarningCode2
        public DataTable SearchDrugWarningCode2(string drugName)
        {
            try 
            {
                DB db = new DB();

                db.Procedure = "RXP_GetData";
                db.Function = "DrugWarningCode2.Search";
                db.argument1 = drugName;
                return db.ProcessValue1().Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region Search WarningCode3
        public DataTable SearchDrugWarningCode3(string drugName)
        {
            try 
            {
                DB db = new DB();

                db.Procedure = "RXP_GetData";
                db.Function = "DrugWarningCode3.Search";
                db.argument1 = drugName;
                return db.ProcessValue1().Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
        #endregion

        #region Search SignCode
        #region Search SignCode1
        /// <summary>
        /// The three sign-code searches differ only in the function key (DrugSignCode1, 2 or 3)
        /// sent with the same single argument.
        /// </summary>
        public DataTable SearchDrugSignCode1(string drugName)
        {
            try 
            {
                DB db = new DB();

                db.Procedure = "RXP_GetData";
                db.Function = "DrugSignCode1.Search";
                db.argument1 = drugName;
                return db.ProcessValue1().Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region Search SignCode2
        public DataTable SearchDrugSignCode2(string drugName)
        {
            try 
            {
                DB db = new DB();

                db.Procedure = "RXP_GetData";
                db.Function = "DrugSignCode2.Search";
                db.argument1 = drugName;
                return db.ProcessValue1().Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region Search SignCode3
        public DataTable SearchDrugsignCode3(string drugName)
        {
            try 
            {
                DB db = new DB();

                db.Procedure = "RXP_GetData";
                db.Function = "DrugSignCode3.Search";
                db.argument1 = drugName;
                return db.ProcessValue1().Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
        #endregion

        #region Search DrugPrice
        /// <summary>
        /// Record-id overload of SearchDrugPrice, using the DrugPrice.Search key rather than
        /// PriceCheck.
        /// </summary>
        public DataTable SearchDrugPrice(long iRecordID)
        {
            try 
            {
                DB db = new DB();

                db.Procedure = "RXP_GetData";
                db.Function = "DrugPrice.Search";
                db.argument1 = iRecordID;
                return db.ProcessValue1().Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region Search DrugEduMsg
        /// <summary>
        /// Reads education messages for one record id through the EduMsg.Search key.
        /// </summary>
        public DataTable SearchEduMsg(long iRecordID)
        {
            try 
            {
                DB db = new DB();

                db.Procedure = "RXP_GetData";
                db.Function = "EduMsg.Search";
                db.argument1 = iRecordID;
                return db.ProcessValue1().Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region DrugCompDetail
        /// <summary>
        /// Reads compound header rows for a record id under the CmpDtl.Search key;
        /// SearchDrugCompDetailCost reads the matching cost rows.
        /// </summary>
        public DataTable SearchDrugCompDetail(long iRecordID)
        {
            try 
            {
                DB db = new DB();

                db.Procedure = "RXP_GetData";
                db.Function = "CmpDtl.Search";
                db.argument1 = iRecordID;
                return db.ProcessValue1().Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region DrugCompDetailCost
        /// <summary>
        /// Gets the generic drug details through a stored procedure
        /// </summary>
        /// <param name="BrandID"></param>
        /// <returns>DataTable</returns>
        public DataTable GetGenDrugBrand(long BrandID)
        {
            // Passes the brand id as the only argument under the GetDrugBrand.Search key.
            try
            {
                DB db = new DB();
                db.Procedure = "RXP_GetData";
                db.Function = "GetDrugBrand.Search";
                db.argument1 = BrandID;
                return db.ProcessValue1().Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        public bool DeleteGenricDrug(Drug objDrug, ref SqlCommand cmd)
        {
            try
            {
                cmd.Parameters.Clear();
                cmd.CommandText = "RXP_DeleteGenDrug";
                cmd.CommandType = CommandType.StoredProcedure;
                // Clearing above removes the header and ingredient parameters left by earlier
                // steps; this procedure takes only this one.
                cmd.Parameters.Add("@drugid", SqlDbType.VarChar).Value = objDrug.RecordId;            
                DB.SetData(cmd);             
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }


        /// <summary>
        /// Opens its own connection, runs RXP_GetTempDrug with one id and returns the filled table.
        /// The connection is closed in the finally block whether the call succeeds or fails.
        /// </summary>
        public DataTable GetTempDrug(string DrugId)
        {
            SqlCommand cmd = new SqlCommand();
            ConnManager cManager = new ConnManager();
            cmd.Connection = cManager.OpenDBConnection;
            try
            {
                cmd.CommandText = "RXP_GetTempDrug";
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add("@recordId", SqlDbType.VarChar).Value = DrugId;
                cmd.ExecuteNonQuery();
                SqlDataAdapter objData = new SqlDataAdapter(cmd);
                DataTable objDt = new DataTable();
                // Fill uses the connection already open on the command, so the adapter leaves it
                // open and the finally block closes it.
                objData.Fill(objDt);
                return objDt;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                cmd.Connection.Close();
            }

        }

        /// <summary>
        /// Reads ingredient cost rows for a record id under the CmpDtlCost.Search key.
        /// </summary>
        public DataTable SearchDrugCompDetailCost(long iRecordID)
        {
            try 
            {
                DB db = new DB();

                db.Procedure = "RXP_GetData";
                db.Function = "CmpDtlCost.Search";
                db.argument1 = iRecordID;
                return db.ProcessValue1().Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion  

        #region Update Drug Description
        /// <summary>
        /// Update entry for the full save: the same procedure as AddDrugDetail with the Drug.Update
        /// key, so ProcessDrug takes the id from RecordId. The header and ingredient rows still go
        /// through the fixed add keys, and the generic links are deleted and re-added.
        /// </summary>
        public bool UpdateDrugDescription(Drug objDrug, Drug _DrugCompund, string[] productId, string[] ProdectName, string[] CostArr, string[] AcqCostArr, string[] LotNoArr, string[] LotExpArr, string[] strBase, string[] strQuantity, string[] strCost, string[] strModifierCOde, Drug _DrugGeneric)
        {
            try
            {
                objDrug.Procedure = "RXP_Drug";
                objDrug.Function = "Drug.Update";
                // The id from the out parameter is not returned; callers already hold it in
                // objDrug.RecordId.
                string iDrugId = "";
                return objDrug.ProcessDrug(objDrug, _DrugCompund, productId, ProdectName, CostArr, AcqCostArr, LotNoArr, LotExpArr, strBase, strQuantity, strCost, strModifierCOde, _DrugGeneric, out iDrugId);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region Update Drug Description  For Compound Drugs
        /// <summary>
        /// Update entry for the compound save; ProcessForCompoundDrug uses RecordId as the parent
        /// id and writes no generic links.
        /// </summary>
        public bool UpdateDrugCompoundDescription(Drug objDrug, Drug _DrugCompund, string[] productId, string[] ProdectName, string[] CostArr, string[] AcqCostArr, string[] LotNoArr, string[] LotExpArr, string[] strProductQualId, string[] strQuantity, string[] strCost, string[] strModifierCOde)
        {
            try
            {
                objDrug.Procedure = "RXP_Drug";
                objDrug.Function = "Drug.Update";
                string iDrugId = "";
                return objDrug.ProcessForCompoundDrug(objDrug, _DrugCompund, productId, ProdectName, CostArr, AcqCostArr, LotNoArr, LotExpArr, strProductQualId, strQuantity, strCost, strModifierCOde, out iDrugId);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
        #region UpdateCurrentQOH
        public string UpdateDrugCurrentQOH(Drug objDrug)
        {
            try
            {
                objDrug.Procedure = "RXP_Drug";
                objDrug.Function = "CurrentQuantity.Update";
                return objDrug.Process(objDrug);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region Update Price
        /// <summary>
        /// Sets the price procedure and update key on objDrug and delegates to DrugPriceProcess.
        /// </summary>
        public string UpdateDrugPrice(Drug objDrug)
        {
            try
            {
                objDrug.Procedure = "RXP_DrugPrice";
                objDrug.Function = "DrugPrice.Update";
                return objDrug.DrugPriceProcess(objDrug);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region Update Education Msg
        /// <summary>
        /// Sets the education-message procedure and update key on objDrug and delegates to
        /// DrugEduMsgProcess.
        /// </summary>
        public string UpdateDrugEduMsg(Drug objDrug)
        {
            try
            {
                objDrug.Procedure = "RXP_EducationMsg";
                objDrug.Function = "EduMsg.Update";
                return objDrug.DrugEduMsgProcess(objDrug);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
        #region Update Drug CompDetai
        public string UpdateDrugCompDetail(Drug objDrug)
        {
            try
            {
                objDrug.Procedure = "RXP_Drugcmddtl";
                objDrug.Function = "Drugcmddtl.Update";
                return objDrug.cmDdTlProcess(objDrug);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region Update Drug CompDetaiCost
        public string UpdateDrugCompDetailCost(Drug objDrug)
        {
            try
            {
                objDrug.Procedure = "RXP_Drugcmddtl";
                objDrug.Function = "DrugcmddtlCost.Update";
                return objDrug.cmDdTlCostProcess(objDrug);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
        #region Update Drug CompDetaiCost Status
        /// <summary>
        /// Same procedure and method as UpdateDrugCompDetailCost; only the function key differs, so
        /// the whole cost row is still bound.
        /// </summary>
        public string UpdateDrugCompDetailStatus(Drug objDrug)
        {
            try
            {
                objDrug.Procedure = "RXP_Drugcmddtl";
                objDrug.Function = "DrugcmddtlCost.Updatestatus";
                return objDrug.cmDdTlCostProcess(objDrug);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
        #region Get DocInfo
        /// <summary>
        /// /To get doctor details
        /// </summary>
        /// <param name="recordid">doctor recordid</param>
        /// <returns>datatable</returns>
        public DataTable GetDocInfo(string recordid)
        {
            // Reads through RXP_GetDataPatient, not one of the drug read procedures, with the
            // record id text as the one argument.
            try
            {
                DB db = new DB();
                db.Procedure = "RXP_GetDataPatient";
                db.Function = "Drug.DocInfo";
                db.argument1 = recordid;
                return db.ProcessValue1().Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
        #region Price Operations

        /// <summary>
        /// AddDrugPrice
        /// </summary>
        /// <param name="objDrug">DrugId</param>
        /// <returns>Drug Single Record</returns>
        public string AddDrugPrice(Drug objDrug) 
        {
            // Sets the price add key on objDrug and delegates to DrugPriceProcess; the caller gets
            // back that method's result string.
            try
            {
                objDrug.Procedure = "RXP_DrugPrice";
                objDrug.Function = "DrugPrice.Add";
                return objDrug.DrugPriceProcess(objDrug);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Status change for a price row; every price parameter is still bound by DrugPriceProcess.
        /// </summary>
        public string UpdateStatusDrugPrice(Drug objDrug)
        {
            try
            {
                objDrug.Procedure = "RXP_DrugPrice";
                objDrug.Function = "DrugPrice.Updatestatus";
                return objDrug.DrugPriceProcess(objDrug);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region Name list
        /// <summary>
        /// Reads the drug name list with no argument under the DrugName.List key.
        /// </summary>
        public DataTable DrugNameList()
        {
            try
            {
                DB db = new DB();
                db.Procedure = "RXP_GetData";
                db.Function = "DrugName.List";
                return db.ProcessValue0().Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region ListItem Purchased from Vendor
        /// <summary>
        /// Sets the vendor procedure and add key on objDrug and delegates to VendorProcess.
        /// </summary>
        public string AddVendorDetail(Drug objDrug)
        {
            try
            {
                objDrug.Procedure = "RXP_VendorItem";
                objDrug.Function = "Vendor.Add";      
                return objDrug.VendorProcess(objDrug);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Looks up by record id with the Drug.GetID key.
        /// </summary>
        public DataTable GetID(long RecordId)
        {
            try
            {
                DB db = new DB();

                db.Procedure = "RXP_Getdata";
                db.Function = "Drug.GetID";
                db.argument1 = RecordId;
                return db.ProcessValue1().Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Compound counterpart of GetID, using the DrugCompound.GetID key.
        /// </summary>
        public DataTable GetCompoundID(long RecordId)
        {
            try
            {
                DB db = new DB();

                db.Procedure = "RXP_Getdata";
                db.Function = "DrugCompound.GetID";
                db.argument1 = RecordId;
                return db.ProcessValue1().Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Reads all vendor items with no argument under the VendorItem.List key.
        /// </summary>
        public DataTable VendorItemList()
        {
            try
            {
                DB db = new DB();
                db.Procedure = "RXP_GetData";
                db.Function = "VendorItem.List";
                return db.ProcessValue0().Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Vendor status change through VendorProcess; every vendor parameter is still bound.
        /// </summary>
        public string VendorUpdateStatus(Drug objDrug)
        {
            try
            {
                objDrug.Procedure = "RXP_VendorItem";
                objDrug.Function = "Vendor.Updatestatus";
                return objDrug.VendorProcess(objDrug);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Vendor row update through VendorProcess with the Vendor.Update key.
        /// </summary>
        public string UpdateVendorDetail(Drug objDrug)
        {
            try
            {
                objDrug.Procedure = "RXP_VendorItem";
                objDrug.Function = "Vendor.Update";
                return objDrug.VendorProcess(objDrug);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region All Price Recalculate
        /// <summary>
        /// Runs the DrugAllPrice.Update branch through the full single-command master save, so the
        /// same master properties must be populated as for UpdateStatus.
        /// </summary>
        public string UpdateDrugAllPrice(Drug objDrug)
        {
            try
            {
                objDrug.Procedure = "RXP_Drug";
                objDrug.Function = "DrugAllPrice.Update";
                return objDrug.Process(objDrug);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
        #region  SearchVendorDetail
        /// <summary>
        /// Reads vendor items for one record id under the VendorItem.Search key.
        /// </summary>
        public DataTable SearchVendorDetail(long iRecordID)
        {
            try
            {
                DB db = new DB();

                db.Procedure = "RXP_GetData";
                db.Function = "VendorItem.Search";
                db.argument1 = iRecordID;
                return db.ProcessValue1().Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
        #region Report
        /// <summary>
        /// Passes six positional strings to RXP_DrugReport with no function key and returns the
        /// whole DataSet rather than one table, so callers pick the tables they need.
        /// </summary>
        public DataSet InventoryReportList(string str, string str1, string str2,string str3, string str4, string str5)
        {
            try
            {
                DB db = new DB();
                db.Procedure = "RXP_DrugReport";               
                db.argument1 = str;
                db.argument2 = str1;
                db.argument3 = str2;
                db.argument4 = str3;
                db.argument5 = str4;
                db.argument6 = str5;
                return db.ProcessValue6();
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// Sends the from date, to date and drug id as three positional strings and returns the
        /// whole DataSet. The dates stay text here, so their format is whatever the procedure
        /// accepts.
        /// </summary>
        public DataSet ReOrderInventoryReport(string FromDate, string ToDate, string DrugId)
        {
            try
            {
                DB db = new DB();
                db.Procedure = "RXP_InventoryReport";
                db.argument1 = FromDate;
                db.argument2 = ToDate;
                db.argument3 = DrugId;
                return db.ProcessValue5();
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        #endregion
        #region GetDrugName
        /// <summary>
        /// Reads the name for one drug id under the Drug.GetName key.
        /// </summary>
        public DataTable GetDrugName(string drugid)
        {
            try
            {
                DB db = new DB();
                db.Procedure = "RXP_GetData";
                db.Function = "Drug.GetName";
                db.argument1 = drugid;
                return db.ProcessValue1().Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        /// <summary>
        /// Reads every drug under the Drug.ListAll key with no argument.
        /// </summary>
        public DataTable ListAll()
        {
            try
            {
                DB db = new DB();
                db.Procedure = "RXP_GetData";
                db.Function = "Drug.ListAll";
                return db.ProcessValue0().Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region NarcoticProduct
        /// <summary>
        /// Trim is called on QOH before anything is sent, so a null QOH throws
        /// NullReferenceException and no call is made.
        /// </summary>
        public DataTable NarcoticDrugList(string QOH)
        {
            try
            {
                DB db = new DB();
                db.Procedure = "RXP_GetdataDrug";
                db.Function = "NarcoticDrug.List";
                db.argument1 = QOH.Trim();
                return db.ProcessValue0().Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Passes the NDC text unchanged under the NarcoticDrug.CommonList key.
        /// </summary>
        public DataTable NarcoticDrugNameList(string ndc)
        {
            try
            {
                DB db = new DB();
                db.Procedure = "RXP_GetdataDrug";
                db.Function = "NarcoticDrug.CommonList";
                db.argument1 = ndc;
                return db.ProcessValue0().Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region Regular Product
        /// <summary>
        /// Regular-drug counterpart of NarcoticDrugList: same trimming, with the RegularDrug.List
        /// key, so a null QOH also throws before any call.
        /// </summary>
        public DataTable RegularDrugList(string QOH)
        {
            try
            {
                DB db = new DB();
                db.Procedure = "RXP_GetdataDrug";
                db.Function = "RegularDrug.List";
                db.argument1 = QOH.Trim();
                return db.ProcessValue0().Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Seven-argument report read through RXP_GetDrugDispenseReport. RxType is the only int
        /// argument; the dates and filters stay as strings.
        /// </summary>
        public DataTable DrugDispenseReport(string DrugID,string DrugClass,string FromDate,string ToDate,string DrugType,string InsPan,int RxType)
        {
            try
            {
                DB db = new DB();
                db.Procedure = "RXP_GetDrugDispenseReport";
                db.Function = "DrugDispenseReport";
                db.argument1 = DrugID;
                db.argument2 = DrugClass;
                db.argument3 = FromDate;
                db.argument4 = ToDate;
                db.argument5 = DrugType;
                db.argument6 = InsPan;
                db.argument7 = RxType;
                return db.ProcessDrugDispenseReport().Tables[0];

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Regular-drug counterpart of NarcoticDrugNameList, passing the NDC text unchanged.
        /// </summary>
        public DataTable RegularDrugNameList(string ndc)
        {
            try
            {
                DB db = new DB();
                db.Procedure = "RXP_GetdataDrug";
                db.Function = "RegularDrug.CommonList";
                db.argument1 = ndc;
                return db.ProcessValue0().Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
        
        #region Check QOH
        /// <summary>
        /// Sends the decimal quantity and NDC text as two arguments under the Drug.CheckQOH key and
        /// returns the first table of the reply.
        /// </summary>
        public DataTable checkQty(decimal qty,string NDCNo)
        {
            try
            {
                DB db = new DB();
                db.Procedure = "RXP_GetDrugData";
                db.Function = "Drug.CheckQOH";
                db.argument1 = qty;
                db.argument2 = NDCNo;
                return db.ProcessValue2().Tables[0];
                
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Four-argument overload. It uses RXP_GetdataDrug rather than RXP_GetDrugDispenseReport,
        /// with the same function key, and leaves the type, plan and Rx-type arguments unset.
        /// </summary>
        public DataTable DrugDispenseReport(string DrugID, string DrugClass, string FromDate, string ToDate)
        {
            try
            {
                DB db = new DB();
                db.Procedure = "RXP_GetdataDrug";
                db.Function = "DrugDispenseReport";
                db.argument1 = DrugID;
                db.argument2 = DrugClass;
                db.argument3 = FromDate;
                db.argument4 = ToDate;
                return db.ProcessDrugDispenseReport().Tables[0];
               
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //OTC drug dropdown data for the product page
        public DataTable OTCDrugNameList(string ndc)
        {
            // Passes the NDC text unchanged under the OTCDrug.CommonList key.
            try
            {
                DB db = new DB();
                db.Procedure = "RXP_GetdataDrug";
                db.Function = "OTCDrug.CommonList";
                db.argument1 = ndc;
                return db.ProcessValue0().Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// OTC counterpart of NarcoticDrugList and RegularDrugList; the same Trim makes a null QOH
        /// throw before any call.
        /// </summary>
        public DataTable OTCDrugList(string QOH)
        {
            try
            {
                DB db = new DB();
                db.Procedure = "RXP_GetdataDrug";
                db.Function = "OTCDrug.List";
                db.argument1 = QOH.Trim();
                return db.ProcessValue0().Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion
	}
}
