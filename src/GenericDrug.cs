/*
 * Plain holder for a generic drug's id, name and NDC number, with no logic and no checks on any
 * value.
 */
namespace DrateFen.BLL
{
    /// <summary>
    /// One generic drug linked to a brand drug.
    /// </summary>
    public class GenericDrug
    {
        /// <summary>
        /// Stays zero until a caller sets it, because nothing here assigns or validates it.
        /// </summary>
        private long _GenericDrugID;
        private string _GenericDrugName;
        private string _GenericNdcNo;

        public long GenericDrugID
        {
            get { return _GenericDrugID; }
            set { _GenericDrugID = value; }
        }
        public string GenericDrugName
        {
            get { return _GenericDrugName; }
            set { _GenericDrugName = value; }
        }
        public string GenericNdcNo
        {
            get { return _GenericNdcNo; }
            set { _GenericNdcNo = value; }
        }
    }
}
