/*
 * Holds one item's name, its X, Y, Top and Left values and a form type, all as strings with plain
 * get and set accessors and no logic, so there is no call order or shared state to manage.
 */
namespace DrateFen.BLL
{
    public class ChildPRNSetting
    {
        private string _ItemName;
        #region Constracturs
        #endregion
        public string ItemName
        {
            get
            {
                return _ItemName;
            }
            set
            {
                _ItemName = value;
            }
        }
        /// <summary>
        /// X, Y, Top and Left are stored as strings with no parsing or range check, so a
        /// non-numeric or empty value is kept exactly as set and any conversion falls to whoever
        /// reads them.
        /// </summary>
        public string X
        {
            get
            {
                return _X;
            }
            set
            {
                _X = value;
            }
        }
        public string Y
        {
            get
            {
                return _Y;
            }
            set
            {
                _Y = value;
            }
        }
        public string Top
        {
            get
            {
                return _Top;
            }
            set
            {
                _Top = value;
            }
        }
        public string Left
        {
            get
            {
                return _Left;
            }
            set
            {
                _Left = value;
            }
        }
        public string FormType
        {
            get
            {
                return _FormType;
            }
            set
            {
                _FormType = value;
            }
        }
       
        #region Private
        private string _X;
        private string _Y;
        private string _Top;
        private string _Left;
        private string _FormType;
        #endregion

    }
}
