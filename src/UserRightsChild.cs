/*
 * Plain holder for one user's access flags on one module, keyed by record, application and user
 * ids, with no logic and no checks.
 */
namespace DrateFen.BLL
{
    /// <summary>
    /// One user's rights to one application module, the one ApplicationId names.
    /// </summary>
    public class UserRightsChild
    {
        private long _RecordId;
        private string _ApplicationId;
        private string _UserId;
        /// <summary>
        /// FullAccess and ReadOnly are kept as int rather than bool, and nothing here limits them
        /// to 0 or 1, so any value a caller stores is kept as it is.
        /// </summary>
        private int _FullAccess;
        private int _ReadOnly;

        public long RecordId
        {
            get { return _RecordId; }
            set { _RecordId = value; }
        }
        public string ApplicationId
        {
            get { return _ApplicationId; }
            set { _ApplicationId = value; }
        }
        public string UserId
        {
            get { return _UserId; }
            set { _UserId = value; }
        }
        public int FullAccess
        {
            get { return _FullAccess; }
            set { _FullAccess = value; }
        }
        public int ReadOnly
        {
            get { return _ReadOnly; }
            set { _ReadOnly = value; }
        }
    }
}
