namespace DrateFen.Utils
{
    /// <summary>
    /// Outcomes the business classes give back by name.
    /// </summary>
    public enum Result
    {
        SUCCESS,
        RECORD_EXIST,
        Success,
        Invalid_Login,
        Account_Blocked,
        Password_Not_Exist
    }
}
