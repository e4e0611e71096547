namespace DrateFen.DAL
{
    /// <summary>
    /// Input checks for the business classes. They construct it and call no member yet.
    /// </summary>
    public class Validate
    {
        public Validate() { }
    }
}
