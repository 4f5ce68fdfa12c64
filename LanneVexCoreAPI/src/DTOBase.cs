namespace LanneVex.Core.API
{
    /// <summary>
    /// Base of the objects exchanged with the API; the errors the server reported are kept in
    /// ErrorContainer and read through Extension.HasErrors / GetErrors.
    /// </summary>
    public abstract class DTOBase
    {
        public Error ErrorContainer { get; set; }
    }
}
